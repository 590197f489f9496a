using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// Handles a page's BeforeMoveNext or BeforeMoveBack; setting Cancel keeps the wizard on the page.
    /// </summary>
    public delegate void XWizardPageEventHandler(object sender, CancelEventArgs e);

    /// <summary>
    /// Base of the pages an XWizard shows: the links to the next and previous page, the flags that
    /// enable the wizard's buttons, and the events the wizard raises while it navigates.
    /// </summary>
    [ToolboxItem(false), DefaultEvent("BeforeMoveNext")]
    public class XWizardPageBase : UserControl
    {
        private XWizardPageBase _nextPage;
        private XWizardPageBase _previousPage;
        private bool _allowMoveNext = true;
        private bool _allowMovePrevious = true;
        private bool _allowCancel = true;

        /// <summary>
        /// Raised before the wizard shows the page.
        /// </summary>
        public event EventHandler BeforeDisplay;

        /// <summary>
        /// Raised after the wizard has shown the page.
        /// </summary>
        public event EventHandler AfterDisplay;

        /// <summary>
        /// Raised when the user asks for the next page (or Finish); Cancel keeps the page.
        /// </summary>
        public event XWizardPageEventHandler BeforeMoveNext;

        /// <summary>
        /// Raised when the user asks for the previous page; Cancel keeps the page.
        /// </summary>
        public event XWizardPageEventHandler BeforeMoveBack;

        /// <summary>
        /// The page shown by Next; null makes Next the Finish button.
        /// </summary>
        [Category("Paging"), DefaultValue(null), Description("The page shown when Next is clicked; none makes this the last page.")]
        public XWizardPageBase NextPage
        {
            get { return this._nextPage; }
            set
            {
                this._nextPage = value;
                this.ConfigureWizard();
            }
        }

        /// <summary>
        /// The page shown by Back; null disables Back.
        /// </summary>
        [Category("Paging"), DefaultValue(null), Description("The page shown when Back is clicked.")]
        public XWizardPageBase PreviousPage
        {
            get { return this._previousPage; }
            set
            {
                this._previousPage = value;
                this.ConfigureWizard();
            }
        }

        [Category("Behavior"), DefaultValue(true), Description("Whether the Next (or Finish) button is enabled on this page.")]
        public bool AllowMoveNext
        {
            get { return this._allowMoveNext; }
            set
            {
                this._allowMoveNext = value;
                this.ConfigureWizard();
            }
        }

        [Category("Behavior"), DefaultValue(true), Description("Whether the Back button is enabled on this page.")]
        public bool AllowMovePrevious
        {
            get { return this._allowMovePrevious; }
            set
            {
                this._allowMovePrevious = value;
                this.ConfigureWizard();
            }
        }

        [Category("Behavior"), DefaultValue(true), Description("Whether the Cancel button is enabled on this page.")]
        public bool AllowCancel
        {
            get { return this._allowCancel; }
            set
            {
                this._allowCancel = value;
                this.ConfigureWizard();
            }
        }

        /// <summary>
        /// The page title, painted by the wizard; shown and serialized by the designer, unlike
        /// UserControl.Text.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.InvalidateWizard();
        }

        protected internal virtual void OnBeforeDisplay(EventArgs e)
        {
            if (this.BeforeDisplay != null)
                this.BeforeDisplay(this, e);
        }

        protected internal virtual void OnAfterDisplay(EventArgs e)
        {
            if (this.AfterDisplay != null)
                this.AfterDisplay(this, e);
        }

        protected internal virtual void OnBeforeMoveNext(CancelEventArgs e)
        {
            if (this.BeforeMoveNext != null)
                this.BeforeMoveNext(this, e);
        }

        protected internal virtual void OnBeforeMoveBack(CancelEventArgs e)
        {
            if (this.BeforeMoveBack != null)
                this.BeforeMoveBack(this, e);
        }

        /// <summary>
        /// The wizard paints the page's title and header, so it repaints when they change.
        /// </summary>
        protected void InvalidateWizard()
        {
            if (this.Parent is XWizard)
                this.Parent.Invalidate();
        }

        /// <summary>
        /// A change of the links or flags updates the wizard's buttons when this page is in one.
        /// </summary>
        private void ConfigureWizard()
        {
            XWizard wizard = this.Parent as XWizard;
            if (wizard != null)
                wizard.ConfigureButtons();
        }
    }
}
