using System.Windows.Forms;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// The QuickBooks synchronization settings: the mapping of the revenue, liability, payment and
    /// other accounts to QuickBooks accounts, kept in SettingsQuickBooksSynchAccounts; this loads
    /// what that dialog edits, as the QuickBooks export link does for its own settings.
    /// </summary>
    public static class SettingsQuickbooksSync
    {
        public static void ShowPopup(Control owner)
        {
            SettingsQuickBooksSynchAccounts.ShowPopup(RevenueAccountCollection.Get(Session.State.Token.PortalAccountId), TaxCollection.Get(Session.State.Token),
                MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, new MetaCategory[] { MetaCategory.AccountingSettings })), owner);
        }
    }
}
