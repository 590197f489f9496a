/*
 * Reads accounting settings through a MetaProvider for the AccountingSettings category, mostly
 * returning defaults when a value is missing. QuickBooks account types are worked out from the raw
 * number stored with each account setting, using an attribute collection that is loaded lazily.
 * The class also shares one HAPI session among callers through a counter that GetHapiSession
 * raises and ClearHapiSession lowers. HapiModeUrl reads the HAPI mode from application
 * configuration once and caches it.
 */
using System;
using System.Configuration;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.HAPI;

namespace Norvedex.Pms.Business.Settings
{
	public class Accounting
	{
		private readonly MetaProvider _provider;
		private readonly StateToken _token;
		private MetaAttributeCollection _attributes; // Needed for QuickBooks AccountType Type lookup workadound

		public Accounting( StateToken token )
		{
			_token = token;
			_provider = new MetaProvider(MetaCategory.AccountingSettings, token);
			_provider.FallbackToNumberValue = false;
		}

		/// <summary>
		/// Reloads both the provider and the attribute collection that ParseAccountType reads.
		/// </summary>
		public void Refresh()
		{
			_provider.Refresh();
			_attributes = MetaAttributeCollection.GetSettings(MetaCategory.AccountingSettings.ToString(), Db.GetMinimumDate(), _token);
		}

		public string QuickBooksAccount4Deposits
		{
			get { return _provider.TryLoad("QuickBooksAccount4Deposits", ""); }
		}

		public string QuickBooksAccount4GCExpense
		{
			get { return _provider.TryLoad("QuickBooksAccount4GCExpense", ""); }
		}

		public string QuickBooksAccount4GCLiability
		{
			get { return _provider.TryLoad("QuickBooksAccount4GCLiability", ""); }
		}

		/// <summary>
		/// The stored key is shorter than the property name. The keys must match the saved names
		/// exactly, or the default is returned.
		/// </summary>
		public string QuickBooksAccount4PrepaidLiability
		{
			get { return _provider.TryLoad("QuickBooksAccount4PrepaidLiab", ""); }
		}

		public string QuickBooksAccount4AccountsReceivable
		{
			// The only account setting here with a non-empty default.
			get { return _provider.TryLoad("QuickBooksAccount4AR", "Accounts Receivable"); }
		}

		public string QuickBooksAccount4Cash
		{
			get { return _provider.TryLoad("QuickBooksAccount4Cash", ""); }
		}

		/// <summary>
		/// Reads the numeric part of the same setting whose text QuickBooksAccount4Cash returns.
		/// </summary>
		public QuickBooksAccountType AccountType4Cash
		{
			get { return ParseAccountType("QuickBooksAccount4Cash"); }
		}

		public string QuickBooksAccount4Checks
		{
			get { return _provider.TryLoad("QuickBooksAccount4Checks", ""); }
		}

		public QuickBooksAccountType AccountType4Checks
		{
			get { return ParseAccountType("QuickBooksAccount4Checks"); }
		}

		public string QuickBooksAccount4Cards
		{
			get { return _provider.TryLoad("QuickBooksAccount4Cards", ""); }
		}

		public QuickBooksAccountType AccountType4Cards
		{
			get { return ParseAccountType("QuickBooksAccount4Cards"); }
		}

		public string QuickBooksAccount4Other
		{
			get { return _provider.TryLoad("QuickBooksAccount4Other", ""); }
		}

		public QuickBooksAccountType AccountType4Other
		{
			get { return ParseAccountType("QuickBooksAccount4Other"); }
		}

		public string QuickBooksAccount4DirectDeposits
		{
			get { return _provider.TryLoad("QuickBooksAccount4DirDeposits", ""); }
		}

		public QuickBooksAccountType AccountType4DirectDeposits
		{
			get { return ParseAccountType("QuickBooksAccount4DirDeposits"); }
		}

		public string QuickBooksAccount4GCPayments
		{
			get { return _provider.TryLoad("QuickBooksAccount4GCPayments", ""); }
		}

		public QuickBooksAccountType AccountType4GCPayments
		{
			get { return ParseAccountType("QuickBooksAccount4GCPayments"); }
		}

		public bool QuickBooksUseCCSubAccounts
		{
			get { return _provider.TryLoad("QuickBooksUseCCSubAccounts", false); }
		}
		
		public RevenueRecognizeOption RevenueRecognized
		{
			get {  return _provider.TryLoadEnum("RevenueRecognized", RevenueRecognizeOption.EachNight ); }
		}

		/// <summary>
		/// This is a work around to handle an unintentional QuickBooks AccountType enum
		/// being persisted with integers above 2 instead of using the 'Amount' column
		/// </summary>
		private QuickBooksAccountType ParseAccountType(string settingName)
		{
			// Loads the attributes on first use. If they are still missing, Asset is returned. A
			// stored number of zero gives Bank, any other number gives Asset, and no number gives
			// Asset.
			if ( null == _attributes )
				Refresh();
			if ( null == _attributes )
				return QuickBooksAccountType.Asset; // Something went wrong
			decimal? value = _attributes.ByCategoryByName[MetaCategory.AccountingSettings][settingName].NumberValue;
			if ( value.HasValue )
				return value.Value != 0 ? QuickBooksAccountType.Asset : QuickBooksAccountType.Bank;
			return QuickBooksAccountType.Asset;
		}

		public QuickbooksWcDateRange QuickbooksWcDateRangeType
		{
			get { return _provider.LoadEnum<QuickbooksWcDateRange>("QuickbooksWcDateRangeType"); }
		}
		public DateTime QuickbooksWcDateRangeFrom
		{
			get { return _provider.LoadDateTime("QuickbooksWcDateRangeFrom"); }
		}
		public DateTime QuickbooksWcDateRangeTo
		{
			get { return _provider.LoadDateTime("QuickbooksWcDateRangeTo"); }
		}

		public QuickbooksWcStatus QuickbooksWcStatus
		{
			get
			{
				// No stored value gives Disabled. A stored text that is not a QuickbooksWcStatus
				// name makes Enum.Parse throw, unlike the TryLoadEnum properties.
				string strStatus = _provider.Load("QuickbooksWcEnabled");
				return null != strStatus ? 
					(QuickbooksWcStatus)Enum.Parse( typeof(QuickbooksWcStatus), strStatus ) 
					: QuickbooksWcStatus.Disabled;
			}
		}

		public QuickbooksWcStatus QuickbooksWcQbmsStatus
		{
			get { return _provider.TryLoadEnum("QuickbooksWcQbmsEnabled", QuickbooksWcStatus.Disabled); }
		}

		public string QuickbooksWcPassword
		{
			get { return _provider.TryLoad("QuickbooksWcPassword", ""); }
		}

		public HapiUsage HapiUsage
		{
			get
			{
				// Same pattern as QuickbooksWcStatus: missing gives None, and an unrecognised name
				// throws.
				string strStatus = _provider.Load("HapiUsage");
                return null != strStatus ? (HapiUsage)Enum.Parse(typeof(HapiUsage), strStatus) : HapiUsage.None;
			}
		}

		/// <summary>
		/// Shared HAPI state. The session, its last error and the number of callers currently
		/// holding it.
		/// </summary>
		private HapiSession _hapiSession;
		private string _hapiError;
		private int _hapiSessions;

		/// <summary>
		/// Raises the count on every call, even when creation fails. A session is only created when
		/// none is held. Each call should be paired with ClearHapiSession.
		/// </summary>
		public HapiSession GetHapiSession( State state )
		{
			_hapiSessions += 1;
			if ( null == _hapiSession )
				ImmediateJobProcessor.HapiCreateSession(state, out _hapiSession, out _hapiError);
			return _hapiSession;
		}

		/// <summary>
		/// Closes the session only when the count falls to zero or below, then clamps the count at
		/// 0. After two gets, the first clear keeps the session open and the second closes it.
		/// </summary>
		public void ClearHapiSession( State state )
		{
			_hapiSessions -= 1;
			if (_hapiSessions <= 0)
			{
				_hapiSessions = 0;
				ImmediateJobProcessor.HapiCloseSession(state, _hapiSession, out _hapiError);
				_hapiSession = null;
			}
		}

		public HapiSession HapiSession { get { return _hapiSession; } }

		#region  per site hapi alternative requester

		/// <summary>
		/// Cached mode. Unset means the configuration has not been read yet.
		/// </summary>
		private HapiConsumer.Mode _mode = HapiConsumer.Mode.Unset;

		public string HapiModeUrl
		{
			get
			{
				// A missing HapiMode setting means Production. A name that does not parse throws
				// before _mode is assigned, so the setting is read again on the next call.
				if ( HapiConsumer.Mode.Unset == _mode )
				{
					string settings = ConfigurationManager.AppSettings["HapiMode"];
					if (null == settings)
						_mode = HapiConsumer.Mode.Production;
					else
						_mode = (HapiConsumer.Mode)Enum.Parse(typeof(HapiConsumer.Mode), settings);
				}
				return HapiConsumer.ModeUrl(_mode);
			}
		}

		/// <summary>
		/// Defaults to 0 when unset. The setter writes through the provider's Update.
		/// </summary>
		public int HapiGatewayCount
		{
			get { return _provider.TryLoadInt("HapiGatewayCount", 0); }
			set { _provider.Update("HapiGatewayCount", value); }
		}

		public string HapiError { get { return _hapiError; } }

		#endregion
	}
}
