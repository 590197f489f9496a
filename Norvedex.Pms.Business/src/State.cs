using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business.Resources;
using Norvedex.Pms.Business.Settings;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Contains information about the current state of the software. The instance stores the state of a given user
	/// in a given installed copy of the software, and consists of miscellaneous codes and settings. Since each 
	/// person may have different settings (due to the use of different portal accounts) different instances are
	/// required for each person. On the PMS server, the Static instance is used. On clients, a single static instance
	/// is also used, although the software is programmed to allow extra State instances to be created and made available 
	/// on the client/desktop.
	/// Settings that are specific to the given user are in the _client object. For example, a creditcard reader might
	/// be attached to one pc and not on another, so it is stored in it's own object because we don't want to merge
	/// that setting together with the global "_property" object that is available to all.
	/// Wherever possible, we perform all logic needed to get state information. State should generally be filled in
	/// when PMS starts and it should be kept up-to-date with setting changes are made by the user during the software
	/// session. There are ways to do this in the Get/Set accessor. Unfortunately not all sections of PMS fully implement
	/// correct state management so you'll find some logic in places outside the state accessors. While you should attempt
	/// to implement State management in existing and new code it's not 100% necessary and nor is it a trivial task, so if
	/// you are on a tight deadline then you could skip it temporarialy and get on with more important stuff to meet the deadline.
	/// </summary>
	public class State
	{
		/// <summary>Cache of State objects for the portal. State objects are created for all company (as soon as they
		/// upload the first DB update), so we may have many different State objects.Since each state object can consume a 
		/// fair amount of memory, we use a cache that is shared between all objects of this class, and expire objects
		/// after a period of time.</summary>
		private static Dictionary<int, State> _portalCache = new Dictionary<int, State>();
		private bool _isClient;
		private Company _company;
		private Company _portalCompany;
		private CommonSettings _common;
		private Settings.Client _client;
		private Distribution _distribution;
		private Accounting _accounting;
		private Jobs _jobs;
		private Server _server;
		private Commerce _commerce;
		private Property _property;
		private GiftCertificates _giftCerts;
		private DbSettings _db;
		private DateTime _cacheLoadTime;
		private object _lock = new object();
		private int? _portalAccountId;
		private static TimeSpan? _timeDifferenceBetweenPortalAndPms = null;
		private static bool _entityHistoryMightHavePortalTime = true;
		private static TimeSpan _cacheExpirationForPortal = new TimeSpan(0, 2, 0);

		/// <summary>The portal provides an encrypted parameter to all web links that we should embed within the PMS
		/// In order to remain consistent the clients must also embed this parameter in links and other web interactions.</summary>
		public string ApiParameterString => new PortalApiParameters(
			this._server.InstanceID, this.Company.EncryptionKey, ClientJobFiles.GetOverallCheckSum(ClientJobFiles.ClientJobFileLocation), ComputerIdentification.GetMachineID(this.Token)).EncodePortalPmsApiParameter();

		public static void PortalCacheAdd(int id, State state)
		{
			lock (_portalCache)
			{
				_portalCache.Add(id, state);
			}
		}

		public static void PortalCacheRemove(int id)
		{
			lock (_portalCache)
			{
				_portalCache.Remove(id);
			}
		}

		public static State PortalCacheGetValue(int id)
		{
			// Throws KeyNotFoundException when the id is absent, so
			// callers test PortalCacheContainsKey first.
			lock (_portalCache)
			{
				return _portalCache[id];
			}
		}

		public static int PortalCacheCount
		{
			get { lock (_portalCache) { return _portalCache.Count; } }
		}

		public static bool PortalCacheContainsKey(int id)
		{
			lock (_portalCache)
			{
				return _portalCache.ContainsKey(id);
			}
		}

		public bool BeUseDeposit
		{
			get
			{
				var result = this.Distribution.BeUseDeposit;
				// A deposit is used only when an Authorize.Net user name is set or QuickBooks card
				// processing is enabled; otherwise it is always false whatever Distribution says.
				if (!Str.IsEmpty(this.Commerce.AuthnetUserName) || this.Property.CreditCardQuickbooksEnabled)
					return result;
					result = false;
				return result;
			}
		}

		public Distribution Distribution
		{
			get
			{
				return _distribution;
			}
		}

		public Accounting Accounting
		{
			get
			{
				return _accounting;
			}
		}

		public Property Property
		{
			get
			{
				return _property;
			}
		}

		public Settings.Client Client
		{
			get
			{
				return _client;
			}
		}

		public Jobs Jobs
		{
			get
			{
				return _jobs;
			}
		}

		public Server Server
		{
			get
			{
				return _server;
			}
		}

		public Commerce Commerce
		{
			get
			{
				return _commerce;
			}
		}

		public GiftCertificates GiftCertificates
		{
			get
			{
				return _giftCerts;
			}
		}

		public CommonSettings Common
		{
			get
			{
				return _common;
			}

			set
			{
				_common = value;
			}
		}

		public DbSettings Db
		{
			get
			{
				return _db;
			}

			set
			{
				// Only this setter takes the instance lock; readers of Db do not, so a reader sees
				// either the old or the new settings object.
				lock (_lock)
				{
					this._db = value;
				}
			}
		}

		/// <summary>A simple short-cut to obtaining the user ID of the built-in SYSTEM account.
		/// This "user" account should be used for activities that the PMS does automatically without
		/// the assistance of a human operator.</summary>
		public double SystemUserID
		{
			get
			{
				// The System User ID will start with a '1' followed by '.' and then the PAID.
				// For example the System user for PAID=3 will be 1.3
				// Copied from the portal

				return GetSystemUserID(this.Token);
			}
		}

		/// <summary>
		/// Returns -1 when there is no portal account. The id is built by text concatenation, so
		/// PAID 3 gives 1.3 and PAID 30 gives 1.3 as well, because a trailing zero is lost in the
		/// double.
		/// </summary>
		public static double GetSystemUserID(StateToken token)
		{
			if (token.PortalAccountId == 0)
				return -1;
			else
				return Double.Parse("1." + token.PortalAccountId, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Loads the SYSTEM account for this company/property.
		/// </summary>
		public static User GetSystemUser(StateToken stateToken)
		{
			return User.Get(State.GetSystemUserID(stateToken));
		}

		public StateToken Token
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				// Reading Company may load the company and set _portalAccountId as a side effect,
				// which is why _portalAccountId is tested again below.
				if (_portalAccountId == null && _company == null)
				{
					if (this.Company == null)
					{
						// The PMS hasn't been initialized yet
						return StateToken.Static;
					}
				}

				if (_portalAccountId == null)
					throw new InvalidOperationException("State was not initialized with a portal account ID");

				return new StateToken(_portalAccountId.Value, _isClient);
			}
		}

		public Company PortalCompany
		{
			get
			{
				if (_portalCompany != null)
					return _portalCompany;

				if (_isClient)
					throw new ApplicationException("Cannot load portal company on client");

				// On the server _portalAccountId must be set here, otherwise .Value throws
				// InvalidOperationException.
				_portalCompany = Company.Get(_portalAccountId.Value);

				return _portalCompany;
			}
		}

		public Company Company
		{
			get
			{
				if (_company == null)
				{
					string error;
					// On a client the company is loaded only once the database is FullyConnected;
					// until then this returns null and a later call retries.
					DatabaseState dbState = ClientBusinessProcess.Server.GetDatabaseState(out error);

					if (!this._isClient || dbState >= DatabaseState.Ready)
					{
						if (this._portalAccountId != null)
						{
							Log.InfoFormat("State is loading company with PAID={0}",
										   this._portalAccountId.Value);
							_company = Company.Get(new StateToken(_portalAccountId.Value, _isClient));

						}
						else
						{
							Log.Info("State does not have PAID - load the only company");
							_company = Company.Get();
						}

						// With no PAID and no company found, _company is null here and the next
						// line throws NullReferenceException.
						if (_company == null && this._portalAccountId != null)
						{
							throw new NullReferenceException(BusinessExceptionMessages.StateCompanyNotFound);
						}
						else
						{
							// Rebuilds every settings object against the company's own PAID,
							// replacing the objects created before it was known.
							SetPortalAccountId(_company.PortalAccountID);
						}
					}
				}
				return _company;
			}
		}

		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		public static State GetFromPortalCache(int clientID)
		{
			Log.Debug(string.Format("State.PortalGet called with PAID={0}. Current cache size = {1}",
					 clientID, PortalCacheCount));

			// Remove the object from the cache if it's out-of-date
			lock (_portalCache)
			{
				State cached;
				if (_portalCache.TryGetValue(clientID, out cached) &&
					cached._cacheLoadTime.Add(_cacheExpirationForPortal) < DateTime.Now)
				{
					Log.DebugFormat("State for PAID={0} found in the portal cache but it is outdated (loaded at {1}), so we'll refresh.",
							 clientID, cached._cacheLoadTime.ToLongTimeString());
					_portalCache.Remove(clientID);
					//We'll fall to the next if and add a new cargo to ensure the cache is kept up to date
				}
			}

			if (!PortalCacheContainsKey(clientID))
			{
				lock (typeof(State))
				{
					//We VERY clearly need a lock here - we don't want to be adding more than one cargo to the cache for
					//the same companyID. And we're not looking to reader/writer locks here (which would incur a significant overhead on each
					//call simply because the vast majority of calls would be read locks), but rather simpler type-base locks. The comment
					//above however means we do test a second time for cache-item-exists
					if (!PortalCacheContainsKey(clientID))
					{
						// A company with no active InstanceID server setting gets no State and is
						// not cached, so every call for it queries again.
						if (Norvedex.Common.Data.Db.SelectInteger("SELECT count(*) FROM MetaAttributes " +
							 "WHERE Status = @Active and Category = @ServerSettings and Name = 'InstanceID' and PAID=@PAID",
							 DbParam.IntegerIn("@PAID", clientID),
							 DbParam.StringIn("@ServerSettings", MetaCategory.ServerSettings),
							 DbParam.StringIn("@Active", Status.Active)) == 0)
						{
							Log.WarnFormat("State.Get is returning null because the 'InstanceID' attribute does not exist for PAID={0}",
										clientID);

							return null;
						}

						// The token and settings are built before PortalCacheAdd, so no other
						// caller sees a half-filled State in the cache.
						var state = new State(clientID, false);
						state._db = new DbSettings(new MetaProvider(MetaCategory.DbSettings, state.Token));
						state._common = new CommonSettings(new MetaProvider(MetaCategory.CommonSettings, state.Token));
						state._cacheLoadTime = DateTime.Now;
						PortalCacheAdd(clientID, state);
					}
				}
			}
			// Another caller may have removed the entry since the checks above; load it again then.
			lock (_portalCache)
			{
				State cached;
				if (_portalCache.TryGetValue(clientID, out cached))
					return cached;
			}
			return GetFromPortalCache(clientID);
		}

		/// <summary>
		/// The parameterless form is the client form, with the PAID found later through Company.
		/// </summary>
		public State()
			: this(null, true)
		{
		}

		public State(int portalAccountId, bool runningOnClient)
			: this((int?)portalAccountId, runningOnClient)
		{
		}

		private State(int? portalAccountId, bool runningOnClient)
		{
			_isClient = runningOnClient;
			SetPortalAccountId(portalAccountId);
		}

		private void SetPortalAccountId(int? portalAccountId)
		{
			// Must be set before the settings below are created, because each one is built from
			// Token, which reads this field.
			_portalAccountId = portalAccountId;

			_client = new Settings.Client(Token);
			_distribution = new Distribution(Token);
			_accounting = new Accounting(Token);
			_jobs = new Jobs(Token);
			_server = new Server(Token);
			_commerce = new Commerce(Token);
			_property = new Property(Token);
			_giftCerts = new GiftCertificates(Token);
		}

		public void RefreshSettings()
		{
			_client.Refresh();
			_distribution.Refresh();
			_accounting.Refresh();
			_jobs.Refresh();
			_server.Refresh();
			_commerce.Refresh();
			_property.Refresh();
			_giftCerts.Refresh();
			// Settings objects first, then the SpecialEntities cache.
			SpecialEntities.RefreshCache();
		}

		public static DateTime GetPortalTime(StateToken state)
		{
			// On the server PMS time is taken as portal time; only clients apply an offset.
			if (!state.CreatedOnClient)
				return DateTime.Now;

			Log.Debug("In GetPortalTime. TimeDifference = " + (_timeDifferenceBetweenPortalAndPms == null ? "unknown" : _timeDifferenceBetweenPortalAndPms.ToString()) + ".");

			if (_timeDifferenceBetweenPortalAndPms == null)
			{
				// The EntityHistory lookup runs at most once per process when it returns nothing;
				// after that, clients get the minimum date until SetPortalTime is called.
				if (_entityHistoryMightHavePortalTime)
				{
					_timeDifferenceBetweenPortalAndPms = EntityHistory.GetLatestTimeDifferenceBetweenPortalAndServer();

					if (_timeDifferenceBetweenPortalAndPms == null)
					{
						_entityHistoryMightHavePortalTime = false;
					}
					else
					{
						Log.Debug("Estimated the portal time based on the older EntityHistory records: " + _timeDifferenceBetweenPortalAndPms.Value);
						return DateTime.Now + _timeDifferenceBetweenPortalAndPms.Value;
					}
				}

				return Norvedex.Common.Data.Db.GetMinimumDate();
			}
			
			DateTime portalTimeEstimate = DateTime.Now + _timeDifferenceBetweenPortalAndPms.Value;
			Log.Debug("Portal time: " + portalTimeEstimate);
			return portalTimeEstimate;
			
		}

		public static void SetPortalTime(DateTime currentPortalReading)
		{
			// Stores portal minus local time, so a reading of 10:05 taken at 10:00 local gives +5
			// minutes, which is added to every later estimate.
			_timeDifferenceBetweenPortalAndPms = currentPortalReading.Subtract(DateTime.Now);
			Log.Debug(("SetPortalTime - difference = " + _timeDifferenceBetweenPortalAndPms));
		}
	}

	/// <summary>Unique key that allows caller to retrieve the State object they need</summary>
    [Serializable]
	public struct StateToken
	{
		/// <summary>ID of the company in the portal</summary>
		public int PortalAccountId;
		/// <summary>TRUE if the State object is running on a client PC. FALSE if the State object is running on the Server.
		/// We can't simply check Common.Client.RuningOnClient because it isn't initailized until the 
		/// Settings.Server.DatabaseState reaches FullyConnected.</summary>
		public bool CreatedOnClient;

		public bool IsStatic;

		public static StateToken Static
		{
			get
			{
				return new StateToken
						   {
							   IsStatic = true
						   };
			}
		}

		public StateToken(int portalAccountId, bool createdOnClient)
		{
			PortalAccountId = portalAccountId;
			CreatedOnClient = createdOnClient;
			IsStatic = false;
		}

		public DateTime GetPropertyTime()
		{
			var timeZone = MetaAttribute.Get(this, MetaCategory.PropertySettings, "TimeZone");
			var useDst = MetaAttribute.Get(this, MetaCategory.PropertySettings, "UseDst");
			
			// Fixed UTC offset from the TimeZone setting; for example an offset of -5 at 15:00 UTC
			// gives 10:00. Throws if TimeZone is missing.
			var localTime = DateTime.UtcNow.AddHours((double)timeZone.NumberValue);

			if (useDst != null && useDst.BoolValue)
			{
				// IsDaylightSavingTime is judged by the machine's local time zone rules, not the
				// property's.
				if (DateTime.SpecifyKind(localTime, DateTimeKind.Local).IsDaylightSavingTime())
				{
					localTime = localTime.AddHours(1);
				}
			}

			return localTime;
		}

		public DateTime GetPropertyDate()
		{
			return GetPropertyTime().Date;
		}
	}
}
