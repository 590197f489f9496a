using System;


namespace Norvedex.Common
{
    /// <summary>
    /// Summary of a completed web booking.
    /// </summary>
    [Serializable]
    public class WebReservationConfirmation
    {
        /// <summary>
        /// Creates an instance of a confirmation for a web site reservation.
        /// </summary>
        /// <param name="pRoomCharges">Just the room charges, not including any taxes or additional fees.</param>
        /// <param name="pTaxesAndFees">All taxes and fees lumped into one amount that will be added to the room charges.</param>
        public WebReservationConfirmation(string pConfirmationNumber, decimal pRoomCharges, decimal pTaxesAndFees)
        {
            ConfirmationNumber = pConfirmationNumber;
            RoomCharges = pRoomCharges;
            Taxes = pTaxesAndFees;
            // Computed once here. Later changes to RoomCharges or Taxes do not update it: 200.00 +
            // 24.50 gives 224.50 until reassigned.
            TotalCharges = pRoomCharges + pTaxesAndFees;
        }

        /// <summary>
        /// -1 until the booking's property and room are assigned.
        /// </summary>
        public int PropertyId = -1;
        public double RoomId = -1;
        public int Nights = 1;
        /// <summary>
        /// Defaults describe one night for two adults when the caller sets nothing.
        /// </summary>
        public int Adults = 2;
        public string FirstName = "";
        public string LastName = "";
        public string Phone = "";
        public string Email = "";
        public decimal RoomCharges;
        public decimal Taxes;
        public decimal TotalCharges;
        public string CreditCard = "";
        public string Expires = "";
        public string ConfirmationNumber;



    }
}
