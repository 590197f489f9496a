using System;

namespace Norvedex.Pms.Business.Intuit
{
  /// <summary>
  /// Class to hold information on visa transactions.
  /// </summary>
  /// <remarks>
  /// All information is intrinsic to a visa transaction.
  /// </remarks>
  [Serializable]
  public class QBMSLodgingInfo
  {
    string _folioID = String.Empty;
    private ChargeType _chargeType = ChargeType.Hotel;
    private DateTime _checkInDate;
    private DateTime _checkOutDate;
    private decimal _roomRate;
    private SpecialProgram _specialProgram = SpecialProgram.NormalCharge;
    private decimal _totalAuthAmount;
    private bool _extraChargeOtherYn = false;

    #region Constructors

    private int _lengthOfStay = -1;

    #endregion

    #region Properties

    /// <summary>The folio id</summary>
    /// <remarks>
    /// The Restaurant - The Receipt serial number printed on the order receipt.
    /// The Golf - Workstation ID,Next Day Sale Date and Next Day Sale Number, separated with dashes. Example 001-05102005-006
    /// Other - Property Code and Folio Number
    /// </remarks>
    public string FolioID
    {
      get { return _folioID; }
      set { _folioID = value; }
    }

    public ChargeType ChargeType
    {
      get { return _chargeType; }
      set { _chargeType = value; }
    }

    /// <summary>The visits arrival date.</summary>
    public DateTime CheckInDate
    {
      get { return _checkInDate; }
      set { _checkInDate = value; }
    }

    /// <summary>The visits departure date.</summary>
    public DateTime CheckOutDate
    {
      get { return _checkOutDate; }
      set { _checkOutDate = value; }
    }

    /// <summary>The room rate.</summary>
    public decimal RoomRate
    {
      get { return _roomRate; }
      set { _roomRate = value; }
    }

    public SpecialProgram SpecialProgram
    {
      get { return _specialProgram; }
      set { _specialProgram = value; }
    }

    public decimal TotalAuthAmount
    {
      get { return _totalAuthAmount; }
      set { _totalAuthAmount = value; }
    }

    /// <summary>Is the extra other charge present.</summary>
    public bool ExtraChargeOtherYn
    {
      get { return _extraChargeOtherYn; }
      set { _extraChargeOtherYn = value; }
    }

    /// <summary>
    /// Returns the calculated length of stay of the visit.
    /// </summary>
    /// <remarks>
    /// If the calculated number of nights is above 99, return 99; if it is negative, return 0.
    /// </remarks>
    public int LengthOfStay
    {
      get
      {
        if (_lengthOfStay < 0)
        {
          // Length of stay is derived from the dates only while the stored value is unset (-1); an
          // explicit value wins. Example: in Jan 1, out Jan 4 gives 3 nights.
          int numberOfNights = CheckOutDate.Subtract(CheckInDate).Days;

          if (numberOfNights > 99)
            return 99;

          if (numberOfNights >= 0)
            return numberOfNights;

          return 0;
        }

        return _lengthOfStay;
      }
      // Setting 100 or more stores 99; a negative value set here switches back to the derived
      // length.
      set { _lengthOfStay = value >= 100 ? 99 : value; }
    }

    #endregion

    #region Methods
    public QBMSLodgingInfo(Invoice pInvoice, Transaction transaction)
    {
      // A null invoice leaves every default in place, including the Hotel charge type and
      // NormalCharge program.
      if (pInvoice == null) return;

      if (!String.IsNullOrEmpty(pInvoice.ConfirmationNumber))
        _folioID = pInvoice.ConfirmationNumber;

      DateTime? cid = pInvoice.CheckInDate;

      if (cid.HasValue)
        _checkInDate = pInvoice.CheckInDate.Value;

      DateTime? cod = pInvoice.CheckOutDate;
      if (cod.HasValue)
        _checkOutDate = pInvoice.CheckOutDate.Value;

      // Check-in more than one day after now marks the charge as an advance deposit. Example: now
      // Mar 1 noon, check-in Mar 3 gives Mar 2 > Mar 1 noon.
      if (cid.HasValue && pInvoice.CheckInDate.Value.AddDays(-1) > DateTime.Now)
      {
        SpecialProgram = SpecialProgram.AdvanceDeposit;
      }

      _roomRate = pInvoice.AverageDailyRate;
      // When the invoice yields no authorised total, the transaction amount is used as a positive
      // value, so refunds still report a non-negative amount.
      _totalAuthAmount = pInvoice.GetTotalAuthAmount(transaction);
      if (_totalAuthAmount == 0)
      {
        _totalAuthAmount = Math.Abs(transaction.Amount);
      }
    }


    #endregion
  }

}
