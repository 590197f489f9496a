/*
 * Toolbar with Add, Edit and Delete buttons that re-raises each button click as the panel's own
 * event and gates each button's enabled state behind a second flag. Callers set AddEnabled,
 * EditEnabled and DeleteEnabled as the selection changes, while the Unbindable flags act as an
 * override that keeps a button off whatever those setters receive. Add starts enabled; Edit and
 * Delete start disabled until a caller enables them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Pms.UI.Win;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
    public class AddEditDeletePanel : PmsToolbar
    {
        #region Fields

        protected XToolStripButton _addButton;
        protected XToolStripButton _editBtn;
        protected XToolStripButton _deleteBtn;

        /// <summary>
        /// Override flags, all true at start; while one is false, the matching Enabled property can
        /// only store and report false.
        /// </summary>
        private bool _unbindableAddEnabled = true;
        private bool _unbindableEditEnabled = true;
        private bool _unbindableDeleteEnabled = true;

        #endregion

        #region Properties

        public bool UnbindableAddEnabled
        {
            get { return _unbindableAddEnabled; }
            // Turning the flag off disables the button at once; turning it back on leaves the
            // button disabled until the Enabled property is set true again.
            set
            {
                _unbindableAddEnabled = value;
                if (!value) AddEnabled = false;
            }
        }
        public bool UnbindableEditEnabled
        {
            get { return _unbindableEditEnabled; }
            set
            {
                _unbindableEditEnabled = value;
                if (!value) EditEnabled = false;
            }
        }
        public bool UnbindableDeleteEnabled
        {
            get { return _unbindableDeleteEnabled; }
            set
            {
                _unbindableDeleteEnabled = value;
                if (!value) DeleteEnabled = false;
            }
        }

        /// <summary>
        /// Both reads and writes are ANDed with the override: with UnbindableAddEnabled false,
        /// AddEnabled = true stores false and the getter reports false. Unlike Edit and Delete,
        /// this property is virtual, so a subclass can change how Add is gated.
        /// </summary>
        public virtual bool AddEnabled
        {
            get { return UnbindableAddEnabled && _addButton.Enabled; }
            set { _addButton.Enabled = UnbindableAddEnabled && value; }
        }
        public bool EditEnabled
        {
            get { return UnbindableEditEnabled && _editBtn.Enabled; }
            set { _editBtn.Enabled = UnbindableEditEnabled && value; }
        }
        public bool DeleteEnabled
        {
            get { return UnbindableDeleteEnabled && _deleteBtn.Enabled; }
            set { _deleteBtn.Enabled = UnbindableDeleteEnabled && value; }
        }

        public bool AddVisible { get { return _addButton.Visible; } set { _addButton.Visible = value; } }
        public bool EditVisible { get { return _editBtn.Visible; } set { _editBtn.Visible = value; } }
        public bool DeleteVisible { get { return _deleteBtn.Visible; } set { _deleteBtn.Visible = value; } }

        #endregion
        #region Events

        public event EventHandler AddClick;
        public event EventHandler EditClick;
        public event EventHandler DeleteClick;

        #endregion
        #region Methods

        public AddEditDeletePanel()
        {
            InitializeComponent();
        }

        #endregion
        #region Event Handling

        /// <summary>
        /// Passes on the clicked button as sender, not this panel; with no subscriber the click is
        /// dropped.
        /// </summary>
        private void _addButton_Click(object sender, EventArgs e)
        {
            if (AddClick != null)
            {
                AddClick(sender, e);
            }
        }

        private void _editBtn_Click(object sender, EventArgs e)
        {
            if (EditClick != null)
            {
                EditClick(sender, e);
            }
        }

        private void _deleteBtn_Click(object sender, EventArgs e)
        {
            if (DeleteClick != null)
            {
                DeleteClick(sender, e);
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Runs once from the constructor, so the three buttons are already in Items before any
        /// context menu is requested, which lets the base class mirror them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddEditDeletePanel));
            _addButton = new Norvedex.Common.UI.Win.XToolStripButton();
            _editBtn = new Norvedex.Common.UI.Win.XToolStripButton();
            _deleteBtn = new Norvedex.Common.UI.Win.XToolStripButton();
            this.SuspendLayout();
            // 
            // _toolStrip
            // 
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.Items.AddRange(new ToolStripItem[] {   this._addButton,
                                                        this._editBtn,
                                                        this._deleteBtn});
            this.Location = new System.Drawing.Point(0, 0);
            this.Size = new System.Drawing.Size(183, 25);
            // 
            // _addButton
            // 
            this._addButton.Image = Images.Add;
            this._addButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._addButton.Name = "_addButton";
            this._addButton.Overflow = ToolStripItemOverflow.Never;
            this._addButton.Size = new System.Drawing.Size(46, 22);
            this._addButton.Text = "Add";
            this._addButton.Click += new System.EventHandler(this._addButton_Click);
            // 
            // _editBtn
            // 
            this._editBtn.Image = Images.Edit;
            this._editBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._editBtn.Name = "_editBtn";
            this._editBtn.Overflow = ToolStripItemOverflow.Never;
            this._editBtn.Size = new System.Drawing.Size(45, 22);
            this._editBtn.Text = "Edit";
            this._editBtn.Click += new System.EventHandler(this._editBtn_Click);
            this._editBtn.Enabled = false;
            // 
            // _deleteBtn
            // 
            this._deleteBtn.Image = Images.Delete;
            this._deleteBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._deleteBtn.Name = "_deleteBtn";
            this._deleteBtn.Overflow = ToolStripItemOverflow.Never;
            this._deleteBtn.Size = new System.Drawing.Size(58, 22);
            this._deleteBtn.Text = "Delete";
            this._deleteBtn.Click += new System.EventHandler(this._deleteBtn_Click);
            this._deleteBtn.Enabled = false;
            // 
            // AddEditDelelePanel
            // 
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "AddEditDelelePanel";
            this.Size = new System.Drawing.Size(183, 25);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion


    }
}
