/*
 * Builds a group box of radio buttons, one per entry in ReportTypes, and exposes the checked entry
 * as SelectedTemplate. Setting ReportTypes rebuilds the buttons, keeps them in rbs and selects the
 * first one. EnableSelectRadioButtons then enables only a given subset and moves the check to the
 * topmost enabled button when the checked one is lost. The ReportTypes and SelectedTemplate
 * setters and the group's own SelectedIndexChanged each raise PropertyChanged for
 * SelectedTemplate, then SelectedTemplateChanged, so bound UI sees each change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using Norvedex.Pms.ImmediateJobs;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Wraps an XRadioGroupBox with one radio button per TemplateType and raises
    /// PropertyChanged("SelectedTemplate") and SelectedTemplateChanged whenever the selection may have moved.
    /// </summary>
    public class ReportTypeRadioGroup : PmsUserControl, INotifyPropertyChanged
    {
        private IContainer components;

        private XRadioGroupBox grpReportTypes;

        /// <summary>
        /// Copy of the last non-null list given to ReportTypes; null until then.
        /// </summary>
        private List<TemplateType> _reportTypes;

        /// <summary>
        /// Buttons from the latest rebuild, in ReportTypes order; null until ReportTypes is first
        /// set.
        /// </summary>
        private List<XRadioButton> rbs;

        #region Win Form Designer

        private void InitializeComponent()
        {
            grpReportTypes = new XRadioGroupBox();
            SuspendLayout();
            // 
            // grpReportTypes
            // 
            grpReportTypes.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            grpReportTypes.AutoSize = true;
            grpReportTypes.Columns = 1;
            grpReportTypes.Location = new Point(0, 0);
            grpReportTypes.Name = "grpReportTypes";
            grpReportTypes.Padding = new Padding(3, 3, 3, 0);
            grpReportTypes.SelectedIndex = -1;
            grpReportTypes.SelectedValue = null;
            grpReportTypes.Size = new Size(353, 2);
            grpReportTypes.TabIndex = 1;
            grpReportTypes.TabStop = false;
            grpReportTypes.Text = "1. Choose report type";
            grpReportTypes.SelectedIndexChanged += new EventHandler(grpReportTypes_SelectedIndexChanged);
            // 
            // ReportTypeRadioGroup
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoSize = true;
            Controls.Add(grpReportTypes);
            Name = "ReportTypeRadioGroup";
            Size = new Size(356, 41);
            Resize += new EventHandler(ReportTypeRadioGroup_Resize);

            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Public Properties
        [Browsable(true)]
        public override string Text
        {
            get
            {
                return this.grpReportTypes.Text;
            }
            set
            {
                this.grpReportTypes.Text = value;
            }
        }

        public int Columns
        {
            get { return this.grpReportTypes.Columns; }
            set { this.grpReportTypes.Columns = value; }
        }

        public TemplateType[] ReportTypes
        {
            // Returns a new array on each read, so changes to it do not reach the stored list.
            get { return _reportTypes == null ? null : _reportTypes.ToArray(); }
            set
            {
                // A null value keeps the previous list, so setting null rebuilds the same buttons
                // again, or none if no list was ever set.
                if (value != null)
                    _reportTypes = new List<TemplateType>(value);

                grpReportTypes.Controls.Clear();

                // The new buttons must be in place first, because SelectedIndex 0 below addresses
                // the first of them.
                grpReportTypes.Controls.AddRange(CreateReportTypeRadioButtons(_reportTypes));

                // Select the first report type by default
                if (_reportTypes != null && _reportTypes.Count > 0)
                    grpReportTypes.SelectedIndex = 0;

                // Raised even when the list is empty and nothing is selected, in which case
                // SelectedTemplate reads None.
                if (_propertyChanged != null)
                    _propertyChanged.Invoke(this, new PropertyChangedEventArgs("SelectedTemplate"));
                if (SelectedTemplateChanged != null)
                    SelectedTemplateChanged(this, EventArgs.Empty);
            }
        }

        public TemplateType SelectedTemplate
        {
            get
            {
                // No selection reads as TemplateType.None instead of a cast of null.
                if (grpReportTypes.SelectedValue == null)
                    return TemplateType.None;

                return (TemplateType)grpReportTypes.SelectedValue;
            }
            set
            {
                // None is always accepted, and while no list has been set any value is accepted.
                if (_reportTypes != null && !_reportTypes.Contains(value) && value != TemplateType.None)
                    throw new ArgumentException("The template specified is not in the ReportTypes list.", "value");

                grpReportTypes.SelectedValue = value;

                if (_propertyChanged != null)
                    _propertyChanged.Invoke(this, new PropertyChangedEventArgs("SelectedTemplate"));
                if (SelectedTemplateChanged != null)
                    SelectedTemplateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Raised with PropertyChanged("SelectedTemplate"), for bindings to SelectedTemplate.</summary>
        public event EventHandler SelectedTemplateChanged;
        #endregion

        #region CTor/Dtor

        public ReportTypeRadioGroup()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Public Instance Methods
        /// <summary>
        /// Enables the relevant radio buttons.  Or has the effect of disabling the rest of them.
        /// </summary>
        /// <param name="templateTypes"></param>
        public void EnableSelectRadioButtons(List<TemplateType> templateTypes)
        {
            // If the option that we have selected gets disabled (which it may) we need to choose another one
            // FB 8655 - slightly enhanced this so that it chooses the radio button with the 'best' (top most) option
            //           that is enabled.
            XRadioButton firstEnabled = null;
            // Example: buttons A, B, C with B checked and templateTypes A, C: B is disabled and
            // unchecked, A becomes firstEnabled, anyChecked stays false, so A gets checked. With
            // templateTypes B, C, B stays checked and nothing moves.
            bool anyChecked = false;

            // Precondition: ReportTypes must have been set, since rbs is null before that and this
            // loop would throw NullReferenceException.
            foreach (XRadioButton rb in rbs)
            {
                // Each Tag holds the TemplateType stored by CreateReportTypeRadioButtons.
                rb.Enabled = templateTypes.Contains((TemplateType)rb.Tag);

                if (rb.Enabled)
                {
                    if (rb.Checked)
                    {
                        anyChecked = true;
                    }
                    else
                    {
                        // Only the first enabled, unchecked button in list order is kept, which
                        // makes it the topmost candidate.
                        if (firstEnabled == null)
                        {
                            firstEnabled = rb;
                        }
                    }
                }
                else
                    rb.Checked = false;
            }
            // If no button is enabled, nothing ends up checked.
            if (!anyChecked && firstEnabled != null)
            {
                firstEnabled.Checked = true;
            }
        }
        #endregion

        #region Private Instance Methods
        private XRadioButton[] CreateReportTypeRadioButtons(List<TemplateType> templateTypes)
        {
            // rbs is replaced on each call, so EnableSelectRadioButtons always works on the latest
            // set.
            rbs = new List<XRadioButton>();
            if (templateTypes != null)
            {
                foreach (TemplateType tt in templateTypes)
                {
                    XRadioButton rb = new XRadioButton();
                    rb.TabStop = true;
                    rbs.Add(rb);

                    rb.Text = NameAttribute.GetValue(tt);
                    // Width is half of the control's width less 36, e.g. 356 gives 160, regardless
                    // of Columns.
                    rb.Size = new Size((this.Width - 36) / 2, 17);

                    rb.Tag = tt;
                    rb.Margin = new Padding(3, 3, 3, 0);
                }
            }

            return rbs.ToArray();
        }
        #endregion

        #region INotifyPropertyChanged Members
        PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Lock-free add: combine with the current list and CompareExchange it in; if
                // another thread changed the field meanwhile, retry with its new value so no
                // subscriber is lost.
                PropertyChangedEventHandler current = _propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, combined, previous);
                } while (current != previous);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove.
                PropertyChangedEventHandler current = _propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, combined, previous);
                } while (current != previous);
            }
        }
        #endregion

        /// <summary>
        /// Passes the group's own selection change on, forwarding its EventArgs to
        /// SelectedTemplateChanged.
        /// </summary>
        private void grpReportTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_propertyChanged != null)
                _propertyChanged.Invoke(this, new PropertyChangedEventArgs("SelectedTemplate"));
            if (SelectedTemplateChanged != null)
                SelectedTemplateChanged(this, e);
        }

        private void ReportTypeRadioGroup_Resize(object sender, EventArgs e)
        {
        }
    }
}
