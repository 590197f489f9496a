using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    [SuppressMessage("Microsoft.Security", "CA5122:PInvokesShouldNotBeSafeCriticalFxCopRule", Justification = "FxCop upgrade needed.")]
    internal class PmsListScreenBase : PmsUserControl, IDesktopScreen
    {
        #region Members

        /// <summary>
        /// One shared instance is thrown by every member a derived screen must override. Each throw
        /// resets its stack trace.
        /// </summary>
        private static readonly NotImplementedException _grenade
            = new NotImplementedException("Oops. Someone forgot to override something in a class derived from PmsUserControl.");

        /// <summary>
        /// Static, so every list screen shares one timer and one interval.
        /// </summary>
        private static readonly Timer RefreshTimer = new Timer();

        /// <summary>
        /// Number of screens whose handler is attached to the shared timer.
        /// </summary>
        private static int _refreshingCount;

        /// <summary>
        /// True while this screen's handler is attached to the shared timer.
        /// </summary>
        private bool _refreshing;

        #endregion


        #region Options
        /// <summary>
        /// Describes which toolbar buttons the screen offers and what its items are called.
        /// </summary>
        public class ToolbarOptions : EventArgs
        {
            /// <summary>
            /// Values are bit flags and combine with |.
            /// </summary>
            [Flags]
            public enum OptionFlags
            {
                Edit = 0x1,
                Add = 0x2,
                AddAlternate = 0x4,
                Print = 0x8,
                PrintMulti = 0x10,
                Email = 0x20,
                EmailMulti = 0x40,
                Delete = 0x80,
                Merge = 0x100
            }

            public OptionFlags Options;

            public string ThingName;
            public List<string> AlternateThingNames;

            public ToolbarOptions()
            {
            }
        }
        #endregion Options

        #region Refresh Properties/Methods

        public delegate void KeepSelection();

        /// <summary>
        /// Raised before a refresh only when the selection is to be kept, so subscribers can record
        /// it.
        /// </summary>
        public event PmsListScreenBase.KeepSelection PreviewRefreshData;

        /// <summary>
        /// Raised after the refresh so subscribers can restore the recorded selection.
        /// </summary>
        public event PmsListScreenBase.KeepSelection RefreshedData;

        /// <summary>
        /// Refreshes the list, raising the selection events when the selection is to be kept.
        /// </summary>
        /// <param name="keepselection"></param>
        public void RefreshData(bool keepselection)
        {
            if (keepselection)
            {
                if (PreviewRefreshData != null)
                    PreviewRefreshData();
            }

            // Derived screens must override this, or the base throws.
            RefreshData();

            if (keepselection)
            {
                if (RefreshedData != null)
                    RefreshedData();
            }
        }
        #endregion Refresh

        #region Properties

        private EventHandler _listCountChanged;

        /// <summary>
        /// Notifies the parent that list count has changed.
        /// </summary>
        public event EventHandler ListCountChanged
        {
            add
            {
                _listCountChanged += value;
                // Subscribing raises the event at once, so a new subscriber gets the current
                // count. Existing subscribers are notified again too.
                OnListCountChanged();
            }

            remove
            {
                _listCountChanged -= value;
            }
        }

        /// <summary>
        /// Optional lock used by the screen
        /// </summary>
        public virtual ClientFormLock? LockType
        {
            get { return null; }
        }

        /// <summary>
        /// Called by the desktop when the screen deactivates.
        /// </summary>
        public virtual void HandleDeactivate()
        {
        }

        #endregion

        #region Methods

        protected void OnListCountChanged()
        {
            // EventArgs is null, so handlers must not read e.
            if (_listCountChanged != null)
                _listCountChanged(this, null);
        }

        private EventHandler<ToolbarOptions> _toolbarOptionsChanged;

        public event EventHandler<ToolbarOptions> ToolbarOptionsChanged
        {
            add
            {
                _toolbarOptionsChanged += value;
                // Subscribing raises the event at once. On a screen that does not override
                // GetToolbarOptions, this throws.
                OnToolbarOptionsChanged();
            }

            remove
            {
                _toolbarOptionsChanged -= value;
            }
        }

        protected virtual void OnToolbarOptionsChanged()
        {
            if (_toolbarOptionsChanged != null)
                _toolbarOptionsChanged(this, GetToolbarOptions());
        }

        /// <summary>
        /// Called by the parent when a key is pressed.
        /// </summary>
        /// <param name="e"></param>
        public virtual void HandleKeyDown(KeyEventArgs e)
        {
        }

        public virtual void HandleKeyPress(KeyPressEventArgs e)
        {
        }

        public virtual void HandleKeyUp(KeyEventArgs e)
        {
        }

        public virtual bool CheckIsInputKey(Keys keyData)
        {
            return false;
        }

        /// <summary>
        /// Returns the defaults to save in the user preferences
        /// </summary>
        public virtual SerializableDictionary GetFormDefaults()
        {
            return null;
        }
        /// <summary>
        /// Applies defaults loaded from the user preferences, see <see cref="GetFormDefaults"/>
        /// </summary>
        /// <param name="defaults"></param>
        public virtual void SetFormDefaults(SerializableDictionary defaults)
        {
        }

        /// <summary>
        /// Called when the screen is shown on the desktop
        /// </summary>
        /// <param name="desktop"></param>
        public virtual void Connect(Desktop desktop)
        {
            // Defaults are keyed by the control's Name. Nothing is applied when none were saved.
            SerializableDictionary defaults = FormUtils.LoadDictionarySetting(Session.UserSettings, FormUtils.FormDefaultName(Name));
            if (defaults != null) 
                SetFormDefaults(defaults);
        }

        /// <summary>
        /// Called when the screen leaves the desktop
        /// </summary>
        /// <param name="desktop"></param>
        public virtual void Disconnect(Desktop desktop)
        {
            // The toolbar is always cleared, while defaults are saved only when user settings
            // exist.
            desktop.ClearMainScreenToolbarItems();

            if (Session.UserSettings != null)
                FormUtils.UpdateDictionarySetting(Session.UserSettings, FormUtils.FormDefaultName(Name), GetFormDefaults());
        }

        /// <summary>
        /// Returns which buttons are available
        /// </summary>
        /// <returns></returns>
        protected virtual ToolbarOptions GetToolbarOptions()
        {
            throw _grenade;
        }
        /// <summary>
        /// Override this according to what parts of the screen are visible
        /// and what marketing options should be available
        /// </summary>
        /// <param name="type"></param>
        /// <param name="stream"></param>
        public virtual void GenerateMarketingList(MarketingListType type, Stream stream)
        {
            throw _grenade;
        }

        public virtual bool SupportsMarketingTools
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Override this according to what parts of the screen are visible
        /// </summary>
        /// <param name="stream"></param>
        public virtual void GenerateExportList(Stream stream)
        {
            throw _grenade;
        }

        public virtual bool SupportsExportList
        {
            get
            {
                return false;                
            }
        }

        /// <summary>
        /// Gets the current number of records in the list
        /// </summary>
        public virtual int ListCount
        {
            get { throw _grenade; }
        }

        /// <summary>
        /// Returns the name of the things found on this list.
        /// Needed for displaying messages to the user like in
        /// title bars.
        /// </summary>
        public virtual string Things
        {
            get
            {
                throw _grenade;
            }
        }
        #endregion

        protected virtual void RefreshData()
        {
            throw _grenade;
        }

        /// <summary>
        /// Opens the screen for adding a new item.
        /// </summary>
        public virtual void ShowAdd()
        {
            throw _grenade;
        }

        public virtual void ShowAddAlternate(int index)
        {
            throw _grenade;
        }

        public virtual void ShowEdit()
        {
            throw _grenade;
        }

        /// <summary>
        /// Optional for screens that support merging
        /// </summary>
        public virtual void ShowMerge()
        {
            throw _grenade;
        }

        public virtual void PerformDelete()
        {
            throw _grenade;
        }

        public virtual void PerformPrint()
        {
            throw _grenade;
        }

        public virtual void PerformEmail()
        {
            throw _grenade;
        }

        public virtual void PerformEmailMulti(ToolStripDropDown dropDown)
        {
            throw _grenade;
        }

        /// <summary>
        /// Optional for screens that support printing several documents
        /// </summary>
        /// <param name="dropDown"></param>
        public virtual void PerformPrintMulti(ToolStripDropDown dropDown)
        {
            throw _grenade;
        }

        /// <summary>
        /// Starts refreshing the list at the server's list refresh rate
        /// </summary>
        public virtual void StartRefreshing()
        {
            // A rate of zero or less leaves refreshing off. A Windows Forms Timer interval is in
            // milliseconds.
            if (Session.State.Server.ListRefreshRate > 0)
            {
                RefreshTimer.Interval = Session.State.Server.ListRefreshRate;
                // This screen's handler is added to the shared timer once.
                if (!_refreshing)
                {
                    RefreshTimer.Tick += RefreshTimer_Tick;
                    _refreshing = true;
                    _refreshingCount++;
                }
                RefreshTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Refreshes the list, keeping the selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            RefreshData(true);
        }
        /// <summary>
        /// Stops the timer
        /// </summary>
        public virtual void StopRefreshing()
        {
            // The handler is detached only while attached, so a second stop does nothing. The
            // shared timer stops when no screen still refreshes.
            if (_refreshing)
            {
                RefreshTimer.Tick -= RefreshTimer_Tick;
                _refreshing = false;
                if (--_refreshingCount == 0)
                    RefreshTimer.Enabled = false;
            }
        }

        #region UI Methods

        /// <summary>
        /// Closes the menu that holds the given item.
        /// </summary>
        /// <param name="menuItem"></param>
        protected static void CloseMenu(ToolStripItem menuItem)
        {
            // Walks up to the top-level item so the whole menu chain closes, not just the
            // innermost drop-down.
            while (menuItem.OwnerItem != null)
                menuItem = menuItem.OwnerItem;

            var asMenuItem = menuItem as ToolStripMenuItem;
            if (asMenuItem != null)
            {
                var asContextMenu = asMenuItem.Owner as ContextMenuStrip;

                // An item hosted in a context menu also closes that menu.
                if (asContextMenu != null)
                    asContextMenu.Close();

                asMenuItem.DropDown.Close();
            }
            else
            {
                var asSplitButton = menuItem as ToolStripSplitButton;
                if (asSplitButton != null)
                    asSplitButton.DropDown.Close();
            }
        }

        #endregion
        #region "Screen" functional hooks

        /// <summary>
        /// These explicit interface members forward to the Control methods of the same name.
        /// </summary>
        void IDesktopScreen.Show()
        {
            Show();
        }
        void IDesktopScreen.Select()
        {
            Select();
        }
        void IDesktopScreen.Hide()
        {
            Hide();
        }

        #endregion
    }
}
