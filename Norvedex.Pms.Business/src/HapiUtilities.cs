/*
 * Builds the identifiers sent to the card-payment service and fills its payment and refund request
 * objects. Account, gateway and user names are made by placing fixed letters around numeric IDs,
 * and GetPaymentGateWayNumber reads a gateway name back to its number. PaymentFill and ReturnFill
 * both load the invoice behind a transaction, turn its ID into a folio string and default any
 * missing stay dates. They then copy money, stay and account data onto the request; PaymentFill
 * also copies the card holder's name, billing address and card details.
 */
using System;
using Norvedex.Common.HAPI;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// All Hapi for interaction with credit card gateway should be managed in here
    /// </summary>
    public class HapiUtilities
    {

        public static string GetAccount(int accountId)
        {
            return GetAccount(accountId.ToString());
        }
        /// <summary>
        /// Uses only the digits after the decimal point of the ID's text, so 12.5 gives "5" and
        /// then "C5". With no point, IndexOf returns -1 and Substring(0) keeps the whole text, so 7
        /// gives "C7".
        /// </summary>
        public static string GetAccount(double id)
        {
            var idString = id.ToString();
            var decimalIndex = idString.IndexOf('.');
            return GetAccount(idString.Substring(decimalIndex + 1));
        }
        public static string GetAccount(String accountId)
        {
            return "C" + accountId;
        }

        public static string GetPassword(int accountId)
        {
            return "P" + accountId + "wd!";
        }

        public static string GetPaymentGateWay( int gatewayNumber)
        {
            return "G" + gatewayNumber;
        }
        /// <summary>
        /// Reverses GetPaymentGateWay by dropping the first character, so "G3" gives 3. Text that
        /// is not one character followed by an integer makes Convert.ToInt32 throw.
        /// </summary>
        public static int GetPaymentGateWayNumber(string paymentGateWay)
        {
            return Convert.ToInt32(paymentGateWay.Substring(1));
        }

        /// <summary>
        /// The cast drops any fractional part, so 12.9 gives "P12".
        /// </summary>
        public static string GetPanName(double id)
        {
            return GetPanName((int)id); 
        }
        public static string GetPanName(int id)
        {
            return GetPanName(id.ToString());
        }
        
        /// <summary>
        /// A negative ID such as -42 becomes "PN42".
        /// </summary>
        public static string GetPanName(String id)
        {
            // HAPI does not use '-'
            return ("P" + id).Replace('-', 'N');
        }

        
        /// <summary>
        /// A name such as "xM123Bz" gives member id "123" and account "We123Usr".
        /// </summary>
        public static string GetWeberAccount(String weberAccountName)
        {
            var id = GetWeberMemberId(weberAccountName);
            return "We" + id + "Usr";
        }

        public static string GetWeberPassword(String weberAccountName)
        {
            var id = GetWeberMemberId(weberAccountName);
            return "We" + id + "Pwd";
        }

        /// <summary>
        /// Returns the text between the first 'm' and the first 'b', ignoring case. With no 'm',
        /// IndexOf gives -1 and the text starts at index 0. If 'b' is missing or comes before 'm',
        /// the length is negative and Substring throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetWeberMemberId(String weberAccountName)
        {
            var startIndex = weberAccountName.ToLower().IndexOf("m");
            var endIndex = weberAccountName.ToLower().IndexOf("b");
            return weberAccountName.Substring(startIndex + 1, endIndex - startIndex - 1);
        }

        public static string GetWeberPanName(String weberAccountName)
        {
            return weberAccountName;
        }



        /// <summary>
        /// The transaction's PaymentAccount must be a CreditCardAccount, or the cast throws
        /// InvalidCastException.
        /// </summary>
        internal static void PaymentFill< T>(SubState state, Transaction transaction, HapiPaymentObject<T> payObject, string hapiSensitiveFormUUid) where T: HapiPaymentObject<T>
        {
            var invoice = Invoice.Get(transaction.ReferenceID);
            int paid = state.PortalAccountId;
            CreditCardAccount creditCardAccount = (CreditCardAccount)transaction.PaymentAccount;
         
              
            string name = creditCardAccount.NameOnAccount;
            // The name is split at its first space, so "A B C" gives first name "A" and last name
            // "B C". With no space, the whole name is the first name and the last name is empty.
            int index = name.IndexOf(' ');

            // Missing stay dates default to today and the following day. A missing card expiry
            // defaults to one year from now.
            System.DateTime checkInDate = invoice.CheckInDate ?? System.DateTime.Now.Date;
            System.DateTime checkOutDate = invoice.CheckOutDate ?? checkInDate.AddDays(1);
            System.DateTime expiredDate = creditCardAccount.ExpirationDate ?? System.DateTime.Now.AddYears(1);
            
            // In the invoice ID's text, '.' becomes 'A' and '-' becomes 'P', so -12.5 gives
            // "P12A5". The same value serves as both folio id and merchant reference.
            string folioId = invoice.ID.ToString().Replace(".", "A").Replace("-", "P");

            payObject.Amount = new HapiMoney(transaction.Amount);
            payObject.AvgDailyRate = invoice.AverageDailyRate;

            payObject.BillToAddress = new HapiBillToAddress();
            payObject.BillToAddress.FirstName = index < 0 ? name : name.Substring(0, index);
            payObject.BillToAddress.LastName = index < 0 ? string.Empty : name.Substring(index + 1);
            payObject.BillToAddress.Street1 = creditCardAccount.AddressStreet1;
            payObject.BillToAddress.Street2 = creditCardAccount.AddressStreet2;
            payObject.BillToAddress.City = creditCardAccount.AddressCity;
            payObject.BillToAddress.State = creditCardAccount.AddressState;
            payObject.BillToAddress.Country = creditCardAccount.AddressCountry;
            payObject.BillToAddress.PostalCode = creditCardAccount.AddressZip;

            // The batch id is added to the gateway data only when it is non-empty.
            string batchId = IntuitGateway.SetIntuitBatchId(state.Token); 
            if (!String.IsNullOrEmpty(batchId))
            {
                HapiEntry entry = new HapiEntry();
                entry.Key = "batchId";
                entry.Value = batchId;
                payObject.GatewayData.Add(entry); 
            }
          
            payObject.CardHolderName = name;
            payObject.CardType = creditCardAccount.CardType.ToString();
            payObject.CheckInDate = checkInDate;
            payObject.CheckOutDate = checkOutDate;
            payObject.ExpireMonth = expiredDate.Month;
            payObject.ExpireYear = expiredDate.Year;
            payObject.FolidId = folioId;
            // The customer id comes from the portal account id through GetAccount, and the
            // principal comes from the state's gateway count through GetPaymentGateWay.
            payObject.GateWayCustomerId = HapiUtilities.GetAccount(paid);
            payObject.GatewayPrincipalName = HapiUtilities.GetPaymentGateWay(state.HapiGatewayCount);
            payObject.HapiUserPanName = creditCardAccount.GetHapiPanName();
            // The card counts as present when track 2 data was captured or the transaction says
            // so.
            payObject.IsCardPresent = !String.IsNullOrEmpty(creditCardAccount.Track2Data) || transaction.IsCardPresent;
            // Subtracting whole dates means times of day never change the night count.
            payObject.LengthOfStay = (checkOutDate.Date - checkInDate.Date).Days;
            payObject.MerchantRefCode = folioId;
            // A null or empty form UUID leaves SensitiveFormUuid as it was.
            if (!String.IsNullOrEmpty(hapiSensitiveFormUUid))
            {
                payObject.SensitiveFormUuid = hapiSensitiveFormUUid;
            }
        }

        

        /// <summary>
        /// Builds a refund request from the same invoice data as PaymentFill, without billing
        /// address or card fields. The gateway transaction id is copied from the transaction's
        /// CreditCardTransactionId.
        /// </summary>
        internal static void ReturnFill<T>(SubState state, Transaction transaction, HapiReturnObject<T> returnObject) where T: HapiReturnObject<T>
        {
            int paid= state.PortalAccountId;
            var invoice = Invoice.Get(transaction.ReferenceID);


            var folioId = invoice.ID.ToString().Replace(".", "A").Replace("-", "P");

            System.DateTime checkInDate = invoice.CheckInDate ?? System.DateTime.Now.Date;
            System.DateTime checkOutDate = invoice.CheckOutDate ?? checkInDate.AddDays(1);

            returnObject.Amount = new HapiMoney(transaction.Amount);
            returnObject.GateWayCustomerId = HapiUtilities.GetAccount(paid);
            returnObject.GatewayPrincipalName = HapiUtilities.GetPaymentGateWay(state.HapiGatewayCount);
            returnObject.MerchantRefCode = folioId;
            returnObject.TransactionId = transaction.CreditCardTransactionId;
            returnObject.CheckInDate = checkInDate;
            returnObject.CheckOutDate = checkOutDate;
            returnObject.LengthOfStay = (checkOutDate - checkInDate).Days;
            returnObject.AvgDailyRate = invoice.AverageDailyRate;
            
        }
    }
}
