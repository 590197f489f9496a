/*
 * Gift certificate product whose Number is the product name and whose Price is kept in a nullable
 * decimal that starts at 0. Instances come from the data portal: New creates one, Get fetches one
 * and turns a not-found result, which comes back as a new object, into null, and GetRow builds a
 * child from a Products row. Deleting marks the certificate and then its linked gift-certificate
 * payment account as Deleted rather than removing rows. The last-use date is the newest
 * transaction time on that linked account, reached through the data portal by method name.
 */
using System;
using System.Data.SqlClient;
using Norvedex.Common.Data;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable()]
    public class GiftCertificate : ProductBase
    {
        #region Enum

        public enum ExpirationStatus
        {
            [Norvedex.Common.Name("Valid")]
            Valid = 0,
            [Norvedex.Common.Name("Expired")]
            Expired = 1
        }

        public enum RedemptionStatus
        {
            [Norvedex.Common.Name("Fully Redeemed")]
            FullyRedeemed = 0,
            [Norvedex.Common.Name("Partially Redeemed")]
            PartiallyRedeemed = 1,
            [Norvedex.Common.Name("Not Redeemed")]
            NotRedeemed = 2
        }

        #endregion

        #region Properties

        /// <summary>
        /// Another name for the inherited Name; setting either changes both.
        /// </summary>
        public string Number
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        public decimal Price
        {
            get
            {
                // Reads _price.Value, which throws if _price is null; the constructor starts it at
                // 0.
                return this._price.Value;
            }
            set
            {
                SetProperty<decimal?>( "Price", ref _price, value );
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Protected constructor to force the use of factory methods.
        /// </summary>
        protected GiftCertificate()
            : base()
        {
            _price = 0;
        }

        /// <summary>
        /// Factory method for creating a new gift certificate.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static GiftCertificate New( StateToken state )
        {
            return (GiftCertificate)ClientDataPortal.Create( new CreateCriteria( state, typeof( GiftCertificate ), ProductBaseType.GiftCertificate) );
        }

        /// <summary>
        /// Factory method for retrieving an existing gift certificate.
        /// </summary>
        /// <param name="gcId"></param>
        /// <returns></returns>
        public static GiftCertificate Get( double gcId )
        {
            GiftCertificate gc = (GiftCertificate)ClientDataPortal.Fetch( new Criteria(gcId, typeof(GiftCertificate)) );
            // No matching row comes back as a new, unsaved object, so IsNew means not found.
            if ( gc.IsNew )
                gc = null;

            return gc;
        }
        #endregion

        #region Data Access

        internal static GiftCertificate GetRow(Model.ProductsRow row)
        {
            GiftCertificate gc = new GiftCertificate();
            // Fields are filled straight from the row, then the object is marked as already stored
            // and as a child.
            SetFields(gc, row);

            gc.MarkOld();
            gc.MarkAsChild();

            return gc;
        }

        public static void Delete(double id)
        {
            // A missing ID is a silent no-op.
            GiftCertificate gc = Get(id);
            if ( gc != null )
                gc.Delete();
        }
        public void Delete()
        {
            // The linked account is looked up by this certificate's ID before the certificate is
            // saved; with no account, only the certificate changes.
            PaymentAccountBase pc = GiftCertificateAccount.GetByProductID( this.ID );
            // The row stays in place with Status set to Deleted.
            this.Status = Status.Deleted;
            this.SuppressMarkAsChild();
            this.Save();

            if ( pc != null )
            {
                pc.Status = AccountStatus.Deleted;
                pc.Save();
            }
        }

        public DateTime? GetLastUsed()
        {
            // Calls GetLastTimeUsed through the data portal by its string name, so renaming that
            // method breaks this call only at run time.
            return (DateTime?) ClientDataPortal.Invoke( this, "GetLastTimeUsed", null );
        }

        public DateTime? GetLastTimeUsed()
        {
            PaymentAccountBase paymentAccount = GiftCertificateAccount.GetByProductID(this.ID);
            if (paymentAccount != null)
            {
                // MAX over no matching rows yields NULL, so an account without transactions also
                // gives null.
                return Db.SelectNullableDateTime("SELECT MAX(InsertDate) FROM Transactions as T WHERE T.PaymentAccountID = @PaymentAccountID",
                    new DbParam[] { DbParam.DoubleIn("@PaymentAccountID", paymentAccount.ID) });
            }
            return null;
        }
        
        #endregion
    }
}
