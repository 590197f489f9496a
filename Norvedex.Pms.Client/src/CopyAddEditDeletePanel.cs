/*
 * Extends the add/edit/delete tool strip with a "Clone" button inserted at the front. Clicks on
 * that button are raised again as CopyClick with the original sender. CopyEnabled and CopyVisible
 * pass straight through to the button's own Enabled and Visible.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
    public class CopyAddEditDeletePanel : AddEditDeletePanel
    {
        #region Stuff

        #region Definitions
        protected XToolStripButton _copyBtn;
        #endregion Definitions
        public event System.EventHandler CopyClick;

        public bool CopyEnabled
        {
            get { return this._copyBtn.Enabled; }
            set { this._copyBtn.Enabled = value; }
        }

        public bool CopyVisible
        {
            get { return this._copyBtn.Visible; }
            set { this._copyBtn.Visible = value; }
        }

        private void _copyBtn_Click(System.Object sender, System.EventArgs e)
        {
            // With no subscribers the click is simply dropped.
            if ((CopyClick != null))
            {
                CopyClick(sender, e);
            }
        }

        #endregion Stuff

        public CopyAddEditDeletePanel()
        {
            InitializeComponent();
        }
        private void InitializeComponent()
        {
            this._copyBtn = new XToolStripButton();
            //
            //_copyBtn
            //
            this.Items.Insert(0, this._copyBtn);
            this._copyBtn.Name = "_copyBtn";
            this._copyBtn.Overflow = ToolStripItemOverflow.Never;
            this._copyBtn.Size = new System.Drawing.Size(46, 22);
            this._copyBtn.Text = "Clone";
            this._copyBtn.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this._copyBtn.Click += new System.EventHandler(this._copyBtn_Click);
        }
    }
}
