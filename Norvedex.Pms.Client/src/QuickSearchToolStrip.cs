using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Toolbar with a single search box. Enter raises FindNow, Escape raises Clear and empties the
    /// box, and the hosting form forwards its key events through the Handle methods.
    /// </summary>
    public class QuickSearchToolStrip : Norvedex.Common.UI.Win.XToolStrip
    {
        event EventHandler _findNow;
        event EventHandler _clear;

        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private Norvedex.Common.UI.Win.XToolStripTextBox txtQuickSearchName;
        private System.Windows.Forms.ToolStripButton btnFindNow;
        private System.Windows.Forms.ToolStripButton btnClear;

        #region Constructor

        public QuickSearchToolStrip()
            : base()
        {
            InitializeComponent();

            // Hook up events.
            this.btnFindNow.Click += new System.EventHandler(this.btnFindNow_Click);
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // Starts disabled because the box starts empty. Only the host turns it on, through
            // ClearEnabled.
            this.btnClear.Enabled = false;

            this.txtQuickSearchName.TextChanged += new System.EventHandler(this.txtQuickSearchName_TextChanged);
            // Mono lays a hosted control out at its preferred size (an empty text box's is a few pixels wide)
            this.txtQuickSearchName.Control.MinimumSize = this.txtQuickSearchName.Size;

            // by default, all input keys are handled.
            this.txtQuickSearchName.IsHandlingEscape = true;
        }
        #endregion

        #region Form Events
        private void txtQuickSearchName_TextChanged(object sender, EventArgs e)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Resets this control so that it does not show any text and the clear button is disabled.
        /// </summary>
        public void Reset()
        {
            this.ClearEnabled = false;
            this.txtQuickSearchName.Text = null;
        }

        /// <summary>
        /// Passes the default keyboard handlers to the quick search text box so
        /// that the user can find now by pressing enter, or clear and search by pressing escape.
        /// </summary>
        /// <param name="keyPressDelegate">A handler for the keypress event.</param>
        /// <param name="keyUpEventHander">A handler for the keyup event.</param>
        /// <param name="keyDownEventHander">A handler for the keydown event.</param>
        public void SetOnKeyActions(KeyPressEventHandler keyPressDelegate, KeyEventHandler keyUpEventHander, KeyEventHandler keyDownEventHander)
        {
            this.txtQuickSearchName.KeyPress += keyPressDelegate;
            this.txtQuickSearchName.KeyUp += keyUpEventHander;
            this.txtQuickSearchName.KeyDown += keyDownEventHander;
        }

        /// <summary>
        /// Accessor for the 'clear' enabled status.
        /// </summary>
        public bool ClearEnabled
        {
            get { return this.btnClear.Enabled; }
            set { this.btnClear.Enabled = value; }
        }
        #endregion

        #region Event Creators

        void btnClear_Click(object sender, EventArgs e)
        {
            this.OnClear(e);
        }

        void btnFindNow_Click(object sender, EventArgs e)
        {
            this.OnFindNow(e);
        }

        protected void OnClear(EventArgs e)
        {
            if (_clear != null)
                _clear(this, e);

            // Subscribers run first and still see the old search text. The box is emptied only
            // afterwards, so a handler can read what was being cleared.
            this.txtQuickSearchName.Text = null;
        }

        protected void OnFindNow(EventArgs e)
        {
            if (_findNow != null)
                _findNow(this, e);
        }

        #endregion

        #region Event Receivers
        public event EventHandler FindNow
        {
            add { _findNow = (EventHandler)System.Delegate.Combine(_findNow, value); }
            remove { _findNow = (EventHandler)System.Delegate.Remove(_findNow, value); }
        }

        public event EventHandler Clear
        {
            add { _clear = (EventHandler)System.Delegate.Combine(_clear, value); }
            remove { _clear = (EventHandler)System.Delegate.Remove(_clear, value); }
        }
        #endregion

        /// <summary>
        /// Call this method from the hosting form to perform the proper "quick search" functionality.
        /// </summary>
        /// <param name="e">KeyPressEventArgs</param>
        public void HandleKeyPress(KeyPressEventArgs e)
        {
            if (!this.txtQuickSearchName.Focused)
            {
                // Control characters are ignored so they do not steal focus or replace the text.
                // This covers backspace, Enter (13) and Escape (27), which are all below a space.
                if (e.KeyChar < ' ')
                    return;

                // The first typed character starts a new search. It replaces any old text, and the
                // caret is put after it so later keys append.
                this.txtQuickSearchName.Focus();
                this.txtQuickSearchName.Text = new string(e.KeyChar, 1);
                this.txtQuickSearchName.SelectionStart = 1;
                // Marked handled so the host does not also process the character.
                e.Handled = true;
            }
        }
        /// <summary>
        /// Call this method from the hosting form to perform the proper "quick search" functionality.
        /// </summary>
        /// <param name="e">KeyEventArgs</param>
        public void HandleKeyDown(KeyEventArgs e)
        {
            if (this.txtQuickSearchName.Focused)
            {
                if (e.KeyCode == Keys.Enter)
                {
                    // Returns at once so no other key branch runs after the search.
                    this.OnFindNow(new EventArgs());
                    return;
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    // OnClear raises Clear and then empties the box. The clear button's Enabled
                    // state is left unchanged here.
                    this.OnClear(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Returns true for Enter and Escape only while the box has focus. The host can use this
        /// from IsInputKey so those keys reach the box rather than acting as dialog accept or
        /// cancel.
        /// </summary>
        public bool CheckIsInputKey(Keys keyData)
        {
            if (this.txtQuickSearchName.Focused)
            {
                switch (keyData)
                {
                    case Keys.Enter:
                    case Keys.Escape:
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets or sets the text not the quick search toolstrip.
        /// </summary>
        public string Text
        {
            get { return txtQuickSearchName.Text; }
            set { this.txtQuickSearchName.Text = value; }
        }

        private void InitializeComponent()
        {
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.txtQuickSearchName = new Norvedex.Common.UI.Win.XToolStripTextBox();
            this.btnFindNow = new System.Windows.Forms.ToolStripButton();
            this.btnClear = new System.Windows.Forms.ToolStripButton();
            this.SuspendLayout();
            this.SuspendLayout();
            // 
            // QuickSearchToolStrip
            // 
            this.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripLabel1,
                this.txtQuickSearchName,
                this.btnFindNow,
                this.btnClear});
            this.Location = new System.Drawing.Point(21, 47);
            this.Size = new System.Drawing.Size(390, 25);
            this.TabIndex = 19;
            this.Visible = false;
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(99, 22);
            this.toolStripLabel1.Text = "Quick Search:";
            // 
            // txtQuickSearchName
            // 
            this.txtQuickSearchName.AutoSize = false;
            this.txtQuickSearchName.IsHandlingEscape = false;
            this.txtQuickSearchName.Name = "txtQuickSearchName";
            this.txtQuickSearchName.SelectionStart = 0;
            this.txtQuickSearchName.Size = new System.Drawing.Size(160, 21);
            // 
            // btnFindNow
            // 
            this.btnFindNow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnFindNow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFindNow.Name = "btnFindNow";
            this.btnFindNow.Size = new System.Drawing.Size(55, 22);
            this.btnFindNow.Text = "Find Now";
            // 
            // btnClear
            // 
            this.btnClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(36, 22);
            this.btnClear.Text = "Clear";
            this.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
