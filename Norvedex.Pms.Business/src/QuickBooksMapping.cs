/*
 * Maps one tax or one metadata-backed account to its QuickBooks export and sync account names.
 * AccountType decides which backing every property reads or writes: Tax uses the Tax object, while
 * AdvanceDeposit, GiftCertificate, PrepaidAccount and PaymentType use the MetaAttribute and the
 * given account name. Any other type makes these properties throw
 * InvalidQuickBooksMappingException. Each constructor fills only one backing, so the other stays
 * null.
 */
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
	public class QuickBooksMapping
	{
		/// <summary>
		/// Public and settable; it must match the backing passed to the constructor, since the
		/// properties use that backing without a null check.
		/// </summary>
		public QuickBooksMappingType AccountType;
		
		private Tax _tax;

		private MetaAttribute _quickBooksAccountInfo;
		private string _metaAccountName;

		public string AccountName
		{
			get
			{
				switch (AccountType)
				{
					case QuickBooksMappingType.Tax:
						return "Tax: " + _tax.Name;
					case QuickBooksMappingType.AdvanceDeposit:
					case QuickBooksMappingType.GiftCertificate:
					case QuickBooksMappingType.PrepaidAccount:
					case QuickBooksMappingType.PaymentType:
						return _metaAccountName;
					default:
						throw new InvalidQuickBooksMappingException(AccountType);
				}

			}
		}

		public string QuickBooksExportAccount
		{
			get
			{
				switch (AccountType)
				{
					case QuickBooksMappingType.Tax:
						// A null account on the tax becomes an empty string.
						return _tax.QuickBooksExportAccount != null ? _tax.QuickBooksExportAccount : "";
					case QuickBooksMappingType.AdvanceDeposit:
					case QuickBooksMappingType.GiftCertificate:
					case QuickBooksMappingType.PrepaidAccount:
					case QuickBooksMappingType.PaymentType:
						// Metadata mappings share one StringValue for export and sync, so setting
						// either account changes both.
						return _quickBooksAccountInfo.StringValue;
					default:
						throw new InvalidQuickBooksMappingException(AccountType);
				}
			}
			set
			{
				switch (AccountType)
				{
					case QuickBooksMappingType.Tax:
						_tax.QuickBooksExportAccount = value;
						break;
					case QuickBooksMappingType.AdvanceDeposit:
					case QuickBooksMappingType.GiftCertificate:
					case QuickBooksMappingType.PrepaidAccount:
					case QuickBooksMappingType.PaymentType:
						_quickBooksAccountInfo.StringValue = value;
						break;
					default:
						throw new InvalidQuickBooksMappingException(AccountType);
				}
			}
		}
		
		public string QuickBooksSynchAccount
		{
			get
			{
				switch (AccountType)
				{
					case QuickBooksMappingType.Tax:
						return _tax.QuickBooksSynchAccount != null ? _tax.QuickBooksSynchAccount : "";
					case QuickBooksMappingType.AdvanceDeposit:
					case QuickBooksMappingType.GiftCertificate:
					case QuickBooksMappingType.PrepaidAccount:
					case QuickBooksMappingType.PaymentType:
						return _quickBooksAccountInfo.StringValue;
					default:
						throw new InvalidQuickBooksMappingException(AccountType);
				}
			}
			set
			{
				switch (AccountType)
				{
					case QuickBooksMappingType.Tax:
						_tax.QuickBooksSynchAccount = value;
						break;
					case QuickBooksMappingType.AdvanceDeposit:
					case QuickBooksMappingType.GiftCertificate:
					case QuickBooksMappingType.PrepaidAccount:
					case QuickBooksMappingType.PaymentType:
						_quickBooksAccountInfo.StringValue = value;
						break;
					default:
						throw new InvalidQuickBooksMappingException(AccountType);
				}
			}
		}

	    public string PaymentAccountTypeDisplay
        {
            get { return PaymentAccountType.ToString(); }
        }

        /// <summary>
        /// Uses the numeric metadata value as the account type when there is one; otherwise Cash,
        /// Checks, Credit Cards and Direct Deposits map to Bank and every other name, including tax
        /// mappings, maps to Asset.
        /// </summary>
        public QuickBooksAccountType PaymentAccountType
        {
            get 
            {
                if(_quickBooksAccountInfo != null)
                {
                    if(_quickBooksAccountInfo.NumberValue.HasValue)
                    {
                        return (QuickBooksAccountType) _quickBooksAccountInfo.NumberValueInt;
                    }
                }
                if (_metaAccountName == "Cash" || _metaAccountName == "Checks" ||
                    _metaAccountName == "Credit Cards" || _metaAccountName == "Direct Deposits")
                    return QuickBooksAccountType.Bank;
                return QuickBooksAccountType.Asset;
            }
            set 
            {
                // Writes to the metadata, so it needs a mapping built with the second constructor
                // and a non-null attribute.
                _quickBooksAccountInfo.NumberValueInt = (int) value;
            }
        }

        
        /// <summary>
        /// Tax mapping; AccountName becomes "Tax: " plus the tax name.
        /// </summary>
        public QuickBooksMapping(Tax tax)
		{
			AccountType = QuickBooksMappingType.Tax;
			_tax = tax;
		}

		public QuickBooksMapping(QuickBooksMappingType accountType, MetaAttribute quickBooksAccountInfo, string metaAccountName)
		{
			AccountType = accountType;
			_metaAccountName = metaAccountName;
			_quickBooksAccountInfo = quickBooksAccountInfo;
		}
	}
}
