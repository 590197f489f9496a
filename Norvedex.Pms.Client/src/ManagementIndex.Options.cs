/*
 * Handles the settings links on the management screen: most open a settings popup with this
 * control as owner, while two flip server-side switches stored as meta attributes. The auto-update
 * and booking-engine handlers first check the server's paid flag. They then call static helpers
 * that read an attribute, write the new value, save it and reload the session settings. After
 * that, the handler redraws its status link. The static helpers take everything they need from the
 * session, so they can be called without an instance.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
  public partial class ManagementIndex : PmsUserControl, IDesktopScreen
  {
    #region Links

    #region Auto Updates

    //Enables/disables automatic updates to data and software
    private void linkAutoUpdatesSwitch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Returns before any attribute is read or saved when the server's paid flag is off, so in
      // that state the switch changes nothing.
      if (!Session.State.Server.PaidEnabled)
      {
        PmsForm.ShowError(this.ParentForm, "Account Disabled", "Your Lodgewise sevices have been disabled.  It must be reenabled before automatic downloads can be reenabled.  Please contact Lodgewise support at 555-0100 or support@lodgewise.example for assistance.");
        return;
      }

      // Passing false makes ChangeAutoUpdate toggle the stored value, and RefreshAutoUpdateStatus
      // then redraws the link from the reloaded session.
      ChangeAutoUpdate(false);
      RefreshAutoUpdateStatus();
    }

    /// <summary>
    /// With forceDisable true the attribute is always saved as false; with false it flips, so a
    /// stored true becomes false and a stored false becomes true.
    /// </summary>
    public static void ChangeAutoUpdate(bool forceDisable)
    {
      MetaAttribute msTurnUpdatesOff = MetaAttribute.Get(Session.State.Token, MetaCategory.ServerSettings, "AutoCheckForUpdates");
      msTurnUpdatesOff.BoolValue = !forceDisable && !msTurnUpdatesOff.BoolValue;
      msTurnUpdatesOff.Save();

      // Jobs are restarted only on the toggle path, so a forced disable does not restart them.
      if (!forceDisable)
        ClientBusinessProcess.Server.RestartJobs(Session.State.Token);

      // Reloads the session settings so later reads, such as the status refresh, see the value
      // just saved.
      Session.State.RefreshSettings();
    }

    #endregion /Auto Updates

    #region House GCs
    /// <summary>
    /// Like most handlers below, this only opens a popup owned by this control, with no checks of
    /// its own.
    /// </summary>
    private void LinkHouseGc_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      SettingsHouseGiftCertificate.ShowPopup(this);
    }
    #endregion  //House GCs

    #region Third Party GCs
    private void linkThirdParty_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      ThirdPartyGiftCertsList.ShowPopup(ThirdPartyGiftCertificateCollection.Get(Session.State.Token), this);
    }
    #endregion Third Party GCs

    #region Booking Engine Disable

    //Enables/disables online view-only room calendar
    private void linkBEStatusSwitch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      if (!Session.State.Server.PaidEnabled)
      {
        PmsForm.ShowError(this.ParentForm, "Account Disabled", "Your Lodgewise sevices have been disabled.  It must be reenabled before EvdaRia can be reenabled.  Please contact Lodgewise support at 555-0100 or support@lodgewise.example for assistance.");
        return;
      }

      // Null asks ChangeEvdaRiaStatus to toggle instead of forcing a state, and the status link is
      // redrawn only after the save.
      ChangedAndRestartEvdaRiaStatus(ParentForm, null, Messages.BeDisabledSelected);
    }

    private void ChangedAndRestartEvdaRiaStatus(Form parentForm, bool? changeStatusTo, string showMessage)
    {
      ChangeEvdaRiaStatus(parentForm, changeStatusTo, showMessage);
      RefreshBookingEngineStatus();
    }

    /// <summary>
    /// Parses the stored BeStatus string as a BookingEngineStatus. With disable null, a stored
    /// Enabled is saved as Disabled and any other value is saved as Enabled. Returns true when
    /// Disabled was written.
    /// </summary>
    public static bool ChangeEvdaRiaStatus(Form parentForm, bool? disable, string showMessage)
    {
      var forceEnable = disable.HasValue && disable.Value == false;

      var msTurnCalendarOff = MetaAttribute.Get(Session.State.Token, MetaCategory.DistributionSettings, "BeStatus");
      var beStatus = Str.ToEnum<BookingEngineStatus>(msTurnCalendarOff.StringValue);
      var evdaRiaDisabled = beStatus == BookingEngineStatus.Enabled || forceEnable;
      msTurnCalendarOff.StringValue = evdaRiaDisabled ? BookingEngineStatus.Disabled.ToString() : BookingEngineStatus.Enabled.ToString();
      msTurnCalendarOff.Save();

      // Settings are reloaded before any message appears, so the session already reflects the new
      // status while the message is shown.
      Session.State.RefreshSettings();

      // An empty or null showMessage skips all messages. Otherwise a disabled result shows the
      // given text, and an enabled result shows a fixed message with a pricing link instead.
      if (!String.IsNullOrEmpty(showMessage))
      {
        if (evdaRiaDisabled)
        {
          PmsForm.ShowMessage(parentForm, showMessage);
        }
        else
        {
          LinkMessage.ShowLinkMessage(parentForm, "Booking Engine Enabled", Messages.BeEnabledSelected, Messages.PricingLink);
        }
      }
      return evdaRiaDisabled;
    }

    #endregion /Booking Engine Disable

    #region Advanced 
    private void linkStartupOptions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      SettingsStartup.ShowPopup(this);
    }
    #endregion  //Advanced

    #region Users
    private void linkUsers_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      UserList.ShowPopup(this);
    }
    #endregion Users

    #region Channel and Occ Map
    private void linkListsAndOccMap_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      SettingsListsAndOccMap.ShowPopup(this);
    }
    #endregion Channel and Occ Map

    #region Email
    private void linkEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      SettingsEmailOptions.ShowPopup(this);
    }
    #endregion Email

    #region Credit Card Processing
    private void linkCreditCardProcessing_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      SettingsCreditCardProcessing.ShowPopup(this);
    }

    #endregion Credit Card Processing

    #region Reports
    private void linkReports_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      SettingsReport.ShowPopup(this);
    }
    #endregion

    #region Move Server
    private void linkMoveServer_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // first check to see if we are connected
      var status = ClientManager.Current.GetCurrentServerStatus();
      var statusClass = status.Class;
      // The check passes when replication is disabled or the server status class is OnlineOK. Any
      // other status shows a message and returns before the popup opens.
      bool connected = Session.State.Jobs.ReplicationMode == ReplicationMode.Disabled || statusClass == JobStatusClass.OnlineOK;

      if (!connected)
      {
        PmsForm.ShowMessage(this.ParentForm, "Can not generate a movement ticket while you are not communicating with the data portal.");
        return;
      }

      SettingsMovingServer.ShowPopup(this);
    }
    #endregion /Move Server

    #region QuickBooks

    #region QuickBooks Export
    private void linkQuickBooksExport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Revenue accounts (by portal account id), taxes and the accounting-settings meta attributes
      // are all loaded here and passed into the export popup.
      SettingsQuickBooksExport.ShowPopup(RevenueAccountCollection.Get(Session.State.Token.PortalAccountId), TaxCollection.Get(Session.State.Token), MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, new MetaCategory[] { MetaCategory.AccountingSettings })), this);
    }
    #endregion

    #region Quickbooks Synch Settings
    private void linkQuickbooksSynch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      SettingsQuickbooksSync.ShowPopup(this);
    }
    #endregion //Quickbooks Synch Settings

    #endregion //QuickBooks

    private void linkGeneral_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      SettingsOccMapColors.ShowSettingsOccMapColors(this);
    }

    private void xLinkDisocunts_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      DiscountList.ShowDiscountList(this);

    }
    #endregion /Links

    #region IDesktopScreen implementation

    #region Show
    /// <summary>
    /// The explicit interface members forward straight to the base control, so calls made through
    /// IDesktopScreen behave like the control's own Show, Select and Hide.
    /// </summary>
    void IDesktopScreen.Show()
    {
      base.Show();
    }
    #endregion /Show

    #region Select
    void IDesktopScreen.Select()
    {
      base.Select();
    }
    #endregion /Select

    #region Hide
    void IDesktopScreen.Hide()
    {
      base.Hide();
    }
    #endregion /Hide

    #endregion /IDesktopScreen implementation

  }
}
