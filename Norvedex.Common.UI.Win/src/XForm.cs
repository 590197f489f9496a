/*
 * Base window form that sets up a fixed set of UI providers in InitializeComponent and adds four
 * services: nested paint freezing, a property-change event that also re-reads the form's own
 * bindings, helpers that wait until a control has really hidden or shown, and a default mapping
 * from control type to bound property. Derived forms call FirePropertyChanged after changing a
 * bindable property, and override OnPropertyChanged to react to objects passed to
 * ListenToPropertyChanged. The freeze counter belongs to each form instance, and every counted
 * freeze needs a matching release before painting resumes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using Norvedex.Common;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// This is an XForm!
    /// </summary>
    public class XForm : System.Windows.Forms.Form, INotifyPropertyChanged
    {
        public static bool IsReallyDesignMode = true;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Built in InitializeComponent. The rule validation and position providers are registered
        /// in components, so they are disposed with it. The rule provider starts with no
        /// ErrorProvider, so its Validate reports failures without marking any control.
        /// </summary>
        protected XHelpProvider helpProvider;
        protected XErrorProvider errorProvider;
        protected XToolTip toolTip;
        protected XRuleValidationProvider ruleValidationProvider;
        protected XControlPositionProvider controlPositionProvider;
        protected XTabSchemeProvider tabOrderProvider;


        public XForm()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.toolTip = new Norvedex.Common.UI.Win.XToolTip();
            this.helpProvider = new Norvedex.Common.UI.Win.XHelpProvider();
            this.errorProvider = new Norvedex.Common.UI.Win.XErrorProvider();
            this.ruleValidationProvider = new Norvedex.Common.UI.Win.XRuleValidationProvider(this.components);
            this.controlPositionProvider = new Norvedex.Common.UI.Win.XControlPositionProvider(this.components);
            this.tabOrderProvider = new Norvedex.Common.UI.Win.XTabSchemeProvider();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // ruleValidationProvider
            // 
            this.ruleValidationProvider.ErrorProvider = null;
            // 
            // XForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "XForm";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "XForm";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#region Invalidation Suspension
		private const int WM_SETREDRAW = 11; 
		
		[DllImport("user32", EntryPoint="SendMessage")]
		private static extern bool SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		/// <summary>
		/// Nesting depth of FreezePainting, where zero means painting is live. Example: true, true,
		/// false leaves it at 1 and still frozen; the next false brings it to 0, turns redraw back
		/// on and repaints.
		/// </summary>
		private int paintFrozen = 0;

		/// <summary>
		/// Freezes painting until this property is reset. This has the effect of
		/// eliminating flicker during data updates.
		/// </summary>
		/// <remarks>
		/// No flicker but the child controls are not painted either.
		/// </remarks>
		public bool FreezePainting
		{
			get
			{
				return this.paintFrozen > 0;
			}
			set
			{
				// A freeze is counted only when a window handle exists and the form is shown;
				// otherwise the request is dropped. Only the first level sends WM_SETREDRAW with 0
				// to stop redraws.
				if (value && this.IsHandleCreated && this.Visible)
				{
					this.paintFrozen++;
					if (this.paintFrozen == 1)
					{
						SendMessage( this.Handle, WM_SETREDRAW, 0, 0 );
					}
				}
				if (!value)
				{
					// A release with nothing frozen, including one after a dropped freeze, is
					// ignored, so the counter never goes below zero.
					if (this.paintFrozen == 0)
					{
						return;
					}
					// Redraw resumes only when the last level is released. Invalidate(true)
					// repaints the form and its children, which were not drawn while frozen.
					if (--this.paintFrozen == 0)
					{
						SendMessage( this.Handle, WM_SETREDRAW, 1, 0 );
						this.Invalidate(true);
					}
				}
			}
		}
		#endregion

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Backing delegate for PropertyChanged, joined and split with Delegate.Combine and
		/// Delegate.Remove; it is null while nobody listens.
		/// </summary>
		private System.ComponentModel.PropertyChangedEventHandler _propertyHandler;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				_propertyHandler = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(_propertyHandler, value);
			}
			remove
			{
				_propertyHandler = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(_propertyHandler, value);
			}
		}

		/// <summary>
		/// Raises PropertyChanged for prop. It then takes the binding manager that has this form as
		/// its data source and re-reads every binding whose field is prop into its control.
		/// </summary>
		protected void FirePropertyChanged(string prop)
		{
			if (_propertyHandler != null)
			{
				_propertyHandler(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
			}
			// Mono's bindings do not listen to PropertyChanged: the bindings to this property of the form are read again
			foreach (Binding b in BindingContext[this].Bindings) if (b.BindingMemberInfo.BindingField == prop) b.ReadValue();
		}

		/// <summary>
		/// Empty hook that receives PropertyChanged from each object passed to
		/// ListenToPropertyChanged; derived forms override it to react.
		/// </summary>
		protected virtual void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
		}

		protected void ListenToPropertyChanged(INotifyPropertyChanged item)
		{
			item.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);
		}

		#endregion




		/// <summary>
		/// Pumps the message queue with a 1 ms sleep between passes until Visible reads false.
		/// Because DoEvents runs pending messages, other event handlers can run during the wait.
		/// </summary>
		public static void HideControlSynchronous(Control control)
		{
			control.Hide();
			do
			{
				Application.DoEvents();
				Thread.Sleep(1);
			}
			while (control.Visible);
		}

		/// <summary>
		/// The wait also ends when the control has a hidden parent, because Visible stays false
		/// under a hidden parent and the loop would otherwise never finish.
		/// </summary>
		public static void ShowControlSynchronous(Control control)
		{
			control.Show();
			do
			{
				Application.DoEvents();
				Thread.Sleep(1);
			}
			while (!control.Visible && (control.Parent == null || control.Parent.Visible));
		}

		/// <summary>
		/// Binds dataMember of dataSource to the property that carries the control's value, and
		/// writes back as soon as that property changes. Types are tested in order and the first
		/// match wins. Date pickers use formatting and take DateTime.Now when the source value is
		/// null.
		/// </summary>
		protected virtual Binding DefaultBind(Control control, object dataSource, string dataMember)
		{
			// Do not provide defaults for ComboBox and SubForm controls!
			if (control is TextBox || control is Label || 
				control is MaskedTextBox || control is NumericUpDown)
			{
				return control.DataBindings.Add("Text", dataSource, dataMember, false, DataSourceUpdateMode.OnPropertyChanged);
			}
			if (control is DateTimePicker || control is RichDatePicker)
			{
				return control.DataBindings.Add("Value", dataSource, dataMember, true, DataSourceUpdateMode.OnPropertyChanged, DateTime.Now);
			}
			if (control is ComboBox)
			{
				return control.DataBindings.Add("SelectedValue", dataSource, dataMember, true, DataSourceUpdateMode.OnPropertyChanged);
			}
			if (control is CheckBox)
			{
				return control.DataBindings.Add("Checked", dataSource, dataMember, false, DataSourceUpdateMode.OnPropertyChanged);
			}
			if (control is XRadioGroupBox || control is XRadioGroupPanel)
			{
				return control.DataBindings.Add("SelectedValue", dataSource, dataMember, true, DataSourceUpdateMode.OnPropertyChanged);
			}
			if (control is XPictureBox)
			{
				return control.DataBindings.Add("Image", dataSource, dataMember, false, DataSourceUpdateMode.OnPropertyChanged);
			}
			// Any other control type throws, with a message built from a resource string and the
			// control's full type name.
			throw new NotImplementedException(string.Format(Norvedex.Common.UI.Win.Resources.Exceptions.ControlNotImplemented, control.GetType().FullName));
		}
	}
}
