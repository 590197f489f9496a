using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using UserSettings = Norvedex.Pms.Business.Settings.User;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>
    /// Base of the client's screens and panels: the services of PmsForm that a control needs
    /// (painting freeze, stored grid layout, long GUI operations).
    /// </summary>
    public class PmsUserControl : UserControl
    {
        protected XControlPositionProvider controlPositionProvider;

        private int _paintFrozen;
        private Font _boldFont;
        private UserSettings _positionsUser;
        private string _positionsSetting;
        private string _storedPositions;

        public PmsUserControl()
        {
            controlPositionProvider = new XControlPositionProvider(this);
        }

        /// <summary>False while the client runs; true in the forms designer.</summary>
        public bool IsReallyDesignMode
        {
            get { return XForm.IsReallyDesignMode; }
        }

        /// <summary>
        /// While set, layout is suspended; the last release lays out and repaints the control and its
        /// children. Requests nest, and a release with nothing frozen does nothing.
        /// </summary>
        public bool FreezePainting
        {
            get { return _paintFrozen > 0; }
            set
            {
                if (value)
                {
                    if (_paintFrozen++ == 0)
                        SuspendLayout();
                }
                else if (_paintFrozen > 0 && --_paintFrozen == 0)
                {
                    ResumeLayout(true);
                    Invalidate(true);
                }
            }
        }

        /// <summary>The control's font in bold, made once.</summary>
        public Font BoldFont
        {
            get { return _boldFont ?? (_boldFont = new Font(Font, FontStyle.Bold)); }
        }

        public void BeginLongGuiOperation(ThreadStart action)
        {
            new LongOperation(this, action, false);
        }

        /// <summary>Restores the stored layout of the persisted grids, and stores it again when the
        /// control is disposed.</summary>
        public void LoadFormPositions(string settingName, UserSettings user)
        {
            _positionsSetting = settingName;
            _positionsUser = user;
            if (user != null)
                _storedPositions = FormUtils.LoadPositions(controlPositionProvider, user, settingName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_positionsUser != null)
                {
                    try
                    {
                        _storedPositions = FormUtils.SavePositions(controlPositionProvider, _positionsUser, _positionsSetting, _storedPositions);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Could not store the layout of " + Name, ex);
                    }
                    _positionsUser = null;
                }
                if (_boldFont != null)
                    _boldFont.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
