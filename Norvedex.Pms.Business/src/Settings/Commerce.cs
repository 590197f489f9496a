/*
 * Reads commerce settings through one MetaProvider bound to the token's CommerceSettings category;
 * each credential property loads and decrypts its value on every get, and Refresh forwards to that
 * provider.
 */
using Norvedex.Common;

namespace Norvedex.Pms.Business.Settings
{
	public class Commerce
	{
		private MetaProvider _provider;

		public string AuthnetUserName
		{
			get { return Lib.Decrypt( _provider.TryLoad( "AuthnetUserName", "ENCRYPTED_AUTHNET_USER_NAME" ) ); }
		}
		public string AuthnetTransactionKey
		{
			get { return Lib.Decrypt( _provider.TryLoad( "AuthnetTransactionKey", "ENCRYPTED_AUTHNET_TRANSACTION_KEY" ) ); }
		}

		public Commerce( StateToken token )
		{
			this._provider = new MetaProvider( MetaCategory.CommerceSettings, token );
		}

		public void Refresh()
		{
			_provider.Refresh();
		}
	}
}
