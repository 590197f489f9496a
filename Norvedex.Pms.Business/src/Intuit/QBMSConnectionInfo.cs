/*
 * Holds the app id, app login, connection ticket and session ticket used for a QBMS connection.
 * The constructors either fill the first three from fixed test values or load them from property
 * meta attributes. When loading, the ticket is decrypted, and the constructor throws if any of the
 * three is missing. Setting UseBeta to true later overwrites the same three values with the test
 * ones.
 */
using System;

using Norvedex.Common;

namespace Norvedex.Pms.Business.Intuit
{
	[Serializable]
	public class QBMSConnectionInfo
	{
		private string _appID;
		private string _appLogin;
		private string _connectionTicket;
		private QBMSAppType _QBMSAppType;
		private bool _useBeta;
		private string _sessionTicket;		
	    
		/// <summary>
		/// Always uses the Desktop app type. The chained constructor leaves _useBeta false, so it
		/// is set here to match pUseTestSettings.
		/// </summary>
		public QBMSConnectionInfo(int pPaid, bool pUseTestSettings)
			: this(pPaid, QBMSAppType.Desktop, pUseTestSettings)
		{
			_useBeta = pUseTestSettings;
		}

		public QBMSConnectionInfo(int pPaid, QBMSAppType pQBMSAppType, bool pUseTestSettings)
		{
			_QBMSAppType = pQBMSAppType;

			if(pUseTestSettings)
			{
				ConfigureTestSettings();
			}
			else
			{
				// The token scopes every lookup below to pPaid; its second argument is true only
				// for the Desktop app type.
				StateToken token = new StateToken(pPaid, pQBMSAppType == QBMSAppType.Desktop);

				MetaAttributeCollection.Criteria metaCrit = new MetaAttributeCollection.Criteria(token, MetaCategory.PropertySettings, "CreditCardQuickbooksTicket");
				MetaAttributeCollection metaAttributes = MetaAttributeCollection.Get(metaCrit);

				if(metaAttributes.Count>0)
				{
					// Only the ticket is stored encrypted; the app id and login below are read
					// as-is. Lookups run in the order ticket, app id, login, and the first missing
					// value throws, so the later ones are then never read.
					_connectionTicket = Lib.Decrypt(metaAttributes[0].StringValue);
				}
				else
				{
					throw new Exception("QBMS Connection Ticket MetaAttribute cannot be found");
				}
      
				metaCrit = new MetaAttributeCollection.Criteria(token, MetaCategory.CommerceSettings, "QuickBooksAppId");
				metaAttributes = MetaAttributeCollection.Get(metaCrit);

				if(metaAttributes.Count>0)
				{
					_appID = metaAttributes[0].StringValue;
				}
				else
				{
					throw new Exception("QBMS AppId MetaAttribute cannot be found");
				}

				metaCrit = new MetaAttributeCollection.Criteria(token, MetaCategory.CommerceSettings, "QuickBooksAppLogin");
				metaAttributes = MetaAttributeCollection.Get(metaCrit);

				if(metaAttributes.Count>0)
				{
					_appLogin = metaAttributes[0].StringValue;
				}
				else
				{
					throw new Exception("QBMS AppLogin MetaAttribute cannot be found");
				}
			}
		}

		private void ConfigureTestSettings()
		{
			_appID = "YOUR_QBMS_APP_ID";
            _appLogin = "test-app.example";
			_connectionTicket =  "YOUR_QBMS_CONNECTION_TICKET";
		}

		public string AppID
		{
			get{return _appID;}
			set{_appID = value;}
		}
		public string AppLogin
		{
			get{return _appLogin;}
			set{_appLogin = value;}
		}
		public string ConnectionTicket
		{
			get{return _connectionTicket;}
			set{_connectionTicket = value;}
		}
		public QBMSAppType QBMSAppType
		{
			get{return _QBMSAppType;}
			set{_QBMSAppType = value;}
		}

		private string _installId = "";
		private string _language = "";
		private string _appVersion = "2.2";

		public string InstallId
		{
			get{return _installId;}
			set{_installId = value;}
		}
		public string Language
		{
			get{return _language;}
			set{_language = value;}
		}
		public string AppVersion
		{
			get{return _appVersion;}
			set{_appVersion = value;}
		}
		public bool UseBeta
		{
			get{return _useBeta;}
			// Turning this on replaces the app id, login and ticket with the test values. Turning
			// it off does not reload the stored ones.
			set
			{
				_useBeta = value;
				if(_useBeta)
				{
					ConfigureTestSettings();
				}
			}
		}

		public string SessionTicket
		{
			get{return _sessionTicket;}
			set{_sessionTicket = value;}
		}
	}
}
