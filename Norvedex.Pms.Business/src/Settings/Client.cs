using System;
using Norvedex.Common;

namespace Norvedex.Pms.Business.Settings
{
   [Serializable]
   public class Client
   {
      MetaProvider _provider;
      
      /// <summary>
      /// Obtains the value to use as the interval for the server heartbeat in SECONDS
      /// </summary>
      public int ServerPingIntervalSeconds
      {
         get
         {
            // The default is 2 seconds when no setting is stored.
            return _provider.TryLoad("ServerPingIntervalSeconds", 2);
         }
      }

      public string UserName
      {
         get
         {
            // Falls back to "Administrator" when no login name is stored.
            return _provider.TryLoad("LoginUserName", "Administrator", false);
         }
      }

      public Client(StateToken token)
      {
         _provider = new MetaProvider(MetaCategory.ClientSettings, token);
      }

      /// <summary>
      /// Reloads the stored values; until this is called, the provider may keep serving earlier
      /// values.
      /// </summary>
      public void Refresh()
      {
         _provider.Refresh();
      }
   }
}
