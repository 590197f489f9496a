using System.Windows.Forms;
using System.ComponentModel;

using Norvedex.Common;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
	internal partial class WizardPage : System.Windows.Forms.UserControl
	{
		#region Constructor
		public WizardPage()
		{
			InitializeComponent();
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Casts ParentForm, so the page must be hosted in a WizardDialog or this throws. Before
		/// the page has a parent form it returns null, and the helpers below then throw.
		/// </summary>
		protected WizardDialog GetWizard()
		{
			WizardDialog wiz = (WizardDialog)this.ParentForm;
			return wiz;
		}

		protected void SetWizardButtons(WizardButtons buttons)
		{
			GetWizard().SetWizardButtons(buttons);
		}

		protected void SetPageHeader(string header)
		{
			GetWizard().SetPageHeader(header);
		}
		#endregion
		#region Events

        #region SetActive
        /// <summary>
		/// Add and remove ActiveTab events
		/// </summary>
        [Category("Wizard")]
        public event CancelEventHandler SetActive;

		/// <summary>
		/// Called when the page is activated
		/// </summary>
		public virtual void OnSetActive(CancelEventArgs e)
		{ 
			// Handlers get the caller's own args object, so setting Cancel here is visible to
			// whoever raised the event.
			if (SetActive != null)
			{
				SetActive(this, e);
			}
		}
        #endregion

        #region WizardNext
		/// <summary>
		/// Add and remove Wizard Next events
		/// </summary>
        [Category("Wizard")]
        public event WizardPageEventHandler WizardNext;

		/// <summary>
		/// Called when the WizardNext event is signaled
		/// </summary>
		public virtual void OnWizardNext(WizardPageEventArgs e)
		{ 
			if (WizardNext != null)
			{
				WizardNext(this, e);
			}
		}
        #endregion

        #region WizardBack
        /// <summary>
		/// Add and remove Wizard Back events
		/// </summary>
        [Category("Wizard")]
        public event WizardPageEventHandler WizardBack;

		/// <summary>
		/// Called when the WizardBack event is signaled
		/// </summary>
		public virtual void OnWizardBack(WizardPageEventArgs e)
		{ 
			if (WizardBack != null)
			{
				WizardBack(this, e);
			}
		}
        #endregion

        #region WizardFinish
        /// <summary>
		/// Add and remove Wizard Finish events
		/// </summary>
        [Category("Wizard")]
        public event CancelEventHandler WizardFinish;

		/// <summary>
		/// Called when the WizardFinish event is signaled
		/// </summary>
		public virtual void OnWizardFinish(CancelEventArgs e)
		{ 
			if (WizardFinish != null)
			{
				WizardFinish(this, e);
			}
		}
        #endregion

        #region QueryCancel
        /// <summary>
		/// Add and remove Query Cancel events
		/// </summary>
        [Category("Wizard")]
        public event CancelEventHandler QueryCancel;

		/// <summary>
		/// Called when the QueryCancel event is signaled
		/// </summary>
		public virtual void OnQueryCancel(CancelEventArgs e)
		{ 
			if (QueryCancel != null)
			{
				QueryCancel(this, e);
			}
		}
        #endregion

        #endregion Events

		/// <summary>
		/// Does nothing by default, so the base page ignores every key. Pages override it to react
		/// to keys passed in by their host.
		/// </summary>
		public virtual void KeyDownHandler (Keys k)
		{
		}
	}
}
