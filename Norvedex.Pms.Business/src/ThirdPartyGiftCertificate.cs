/*
 * Third-party gift-certificate issuer kept as a meta attribute in the ThirdPartyGc category, with
 * its ID format held by enum name in the inherited string value. New instances start with the
 * CertNum format. GetIsInUseMessage scans every gift-certificate payment account for this issuer's
 * ID and returns a refusal message, or null when none refers to it.
 */
using System;
using System.Data.SqlClient;
using Norvedex.Common.Data;
using Norvedex.Common;

namespace Norvedex.Pms.Business {
    /// <summary>
    /// Third-party gift certificate issuer stored as a meta attribute.
    /// </summary>
    [Serializable()]
    public class ThirdPartyGiftCertificate : MetaAttribute, IRelatedEntity
    {
       
        #region Properties

        #region Name

        /// <summary>
        /// Overrides Name only to attach its own required-name message.
        /// </summary>
        [RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "ThirdPartyGcNameRequired")]
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        #endregion

        public GiftCertIdFormat IdFormat
        {
            get
            {
                // Parses the enum name held in StringValue; the setter writes value.ToString(), so
                // formats round-trip by name.
                return Norvedex.Common.Str.ToEnum<GiftCertIdFormat>( this.StringValue );
            }
            set
            {
                this.StringValue = value.ToString();
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Forces use of factory methods.
        /// </summary>
        private ThirdPartyGiftCertificate()
            : base()
        {
            // Every instance built here starts as CertNum; SetFields then replaces it when a
            // loaded row has a string value.
            this.IdFormat = GiftCertIdFormat.CertNum;
        }
 
        public static ThirdPartyGiftCertificate New(StateToken state)
        {
            ThirdPartyGiftCertificate tpgc = (ThirdPartyGiftCertificate) ClientDataPortal.Create( new CreateCriteriaBase( state, typeof( ThirdPartyGiftCertificate ) ) );
            // Category is assigned after creation so the record files under ThirdPartyGc.
            tpgc.Category = MetaCategory.ThirdPartyGc.ToString();
            return tpgc;
        }

        public string GetIsInUseMessage()
        {
            PaymentAccountCollection accounts = PaymentAccountCollection.Get( new PaymentAccountCollection.Criteria( PaymentAccountBase.PaymentAccountType.GiftCertificate ) );

            foreach( GiftCertificateAccount gca in accounts )
            {
                // IDs are compared as text: an ID of 42 formats as "42", so IssuerID must hold
                // that exact text. The first match returns the message.
                if (ID.ToString() == gca.IssuerID)
                {
                    return "This Gift Certificate Issuer can not be deleted because it is still active in the system.";
                }
            }

            return null;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Hides MetaAttribute.Get(row) so rows load as ThirdPartyGiftCertificate.
        /// </summary>
        internal new static ThirdPartyGiftCertificate Get(Model.MetaAttributesRow row)
        {
            ThirdPartyGiftCertificate tpgc = new ThirdPartyGiftCertificate();
            SetFields(tpgc, row);

            tpgc.MarkOld();
            tpgc.MarkAsChild();

            return tpgc;
        }
        #endregion
    }
}
