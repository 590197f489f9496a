/*
 * Toolbar for templates that keeps the inherited Delete button and adds Check Out, Check In, Set
 * As Default and Duplicate buttons ahead of it, re-raising each click as its own event. The new
 * buttons' Enabled properties write straight through, without the override flags the base class
 * applies to Add, Edit and Delete.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public class TemplatesToolbar : AddEditDeletePanel
    {
        #region Fields

        private XToolStripButton _btnCheckOut;
        private XToolStripButton _btnCheckIn;
        private XToolStripButton _btnSetAsDefault;
        private XToolStripButton _btnDuplicate;

        #endregion

        #region Events

        public event EventHandler CheckInClick;
        public event EventHandler CheckOutClick;
        public event EventHandler SetAsDefaultClick;
        public event EventHandler DuplicateClick;

        #endregion
                
        #region Properties

        public bool CheckOutEnabled
        {
            get { return _btnCheckOut.Enabled; }
            set { _btnCheckOut.Enabled = value; }
        }
        public bool CheckInEnabled
        {
            get { return _btnCheckIn.Enabled; }
            set { _btnCheckIn.Enabled = value; }
        }
        public bool SetAsDefaultEnabled
        {
            get { return _btnSetAsDefault.Enabled; }
            set { _btnSetAsDefault.Enabled = value; }
        }
        public bool DuplicateEnabled
        {
            get { return _btnDuplicate.Enabled; }
            set { _btnDuplicate.Enabled = value; }
        }

        #endregion

        #region Event Handling

        private void _btnCheckOut_Click(object sender, EventArgs e)
        {
            if (CheckOutClick != null)
            {
                CheckOutClick(sender, e);
            }
        }
        private void _btnCheckIn_Click(object sender, EventArgs e)
        {
            if (CheckInClick != null)
            {
                CheckInClick(sender, e);
            }
        }

        private void _btnSetAsDefault_Click(object sender, EventArgs e)
        {
            if (SetAsDefaultClick != null)
            {
                SetAsDefaultClick(sender, e);
            }
        }
        
        private void _btnDuplicate_Click(object sender, EventArgs e)
        {
            if (DuplicateClick != null)
            {
                DuplicateClick(sender, e);
            }
        }
        #endregion
        #region Constructor

        /// <summary>
        /// The base constructor runs first, so the inherited buttons exist when this
        /// InitializeComponent copies _addButton's transparent colour. Add and Edit leave Items but
        /// remain fields, so AddEnabled and EditEnabled still act on the detached buttons. Removing
        /// them here, before any context menu is built, keeps them out of the mirrored menu.
        /// </summary>
        public TemplatesToolbar()
        {
            InitializeComponent();

            Items.Remove(_addButton);
            Items.Remove(_editBtn);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            _btnCheckOut = new Norvedex.Common.UI.Win.XToolStripButton();
            _btnCheckIn = new Norvedex.Common.UI.Win.XToolStripButton();
            _btnSetAsDefault = new Norvedex.Common.UI.Win.XToolStripButton();
            _btnDuplicate = new Norvedex.Common.UI.Win.XToolStripButton();
            Items.Insert(0, _btnCheckOut);
            Items.Insert(1, _btnCheckIn);
            Items.Insert(2, _btnSetAsDefault);
            Items.Insert(3, _btnDuplicate);
            // 
            // _btnCheckOut
            // 
            this._btnCheckOut.ImageTransparentColor = _addButton.ImageTransparentColor;
            this._btnCheckOut.Name = "_btnCheckOut";
            this._btnCheckOut.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this._btnCheckOut.Size = new System.Drawing.Size(46, 22);
            this._btnCheckOut.Text = "Check Out";
            this._btnCheckOut.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this._btnCheckOut.Click += new System.EventHandler(this._btnCheckOut_Click);
            // 
            // _btnCheckIn
            // 
            this._btnCheckIn.ImageTransparentColor = _addButton.ImageTransparentColor;
            this._btnCheckIn.Name = "_btnCheckIn";
            this._btnCheckIn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this._btnCheckIn.Size = new System.Drawing.Size(46, 22);
            this._btnCheckIn.Text = "Check In";
            this._btnCheckIn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this._btnCheckIn.Click += new System.EventHandler(this._btnCheckIn_Click);
            // 
            // _btnSetAsDefault
            // 
            this._btnSetAsDefault.ImageTransparentColor = _addButton.ImageTransparentColor;
            this._btnSetAsDefault.Name = "_btnSetAsDefault";
            this._btnSetAsDefault.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this._btnSetAsDefault.Size = new System.Drawing.Size(46, 22);
            this._btnSetAsDefault.Text = "Set As Default";
            this._btnSetAsDefault.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this._btnSetAsDefault.Click += new System.EventHandler(this._btnSetAsDefault_Click);
            // 
            // _btnDuplicate
            // 
            this._btnDuplicate.ImageTransparentColor = _addButton.ImageTransparentColor;
            this._btnDuplicate.Name = "_btnDuplicate";
            this._btnDuplicate.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this._btnDuplicate.Size = new System.Drawing.Size(46, 22);
            this._btnDuplicate.Text = "Duplicate";
            this._btnDuplicate.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this._btnDuplicate.Click += new System.EventHandler(this._btnDuplicate_Click);
        }

        #endregion
    }
}
