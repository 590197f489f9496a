/*
 * A fixed 100×28 strip that shows a normal color swatch and a focus color swatch beside an "Edit
 * Color" link. Clicking the link copies both swatch colors into a ColorSelector.ColorPair and
 * shows the selector. When the selector returns a non-null result, both colors are written back
 * and ColorChanged is raised. The swatch backgrounds are the only storage for the colors, so the
 * properties read and write them directly. SingleColor hides the focus swatch and makes
 * SelectedFocusColor read as Transparent.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvedex.Pms.Client
{
    public class ColorPanel : FlowLayoutPanel
    {
        #region Delegates

        public delegate void ColorChange(ColorPanel panel);

        #endregion

        #region Events

        /// <summary>
        /// Starts with an empty delegate so ColorChanged can be invoked without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event ColorChange ColorChanged = delegate { };

        #endregion

        #region Private variables

        private System.ComponentModel.IContainer components;
        private LinkLabel btnChangeColors;
        private System.Windows.Forms.Panel panFocusColor;
        private System.Windows.Forms.Panel panColor;
        private bool _singleColor;

        #endregion

        #region Constructor including Dispose and InitializeComponent

        public ColorPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnChangeColors = new LinkLabel();
            this.panFocusColor = new System.Windows.Forms.Panel();
            this.panColor = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // btnChangeColors
            // 
            this.btnChangeColors.Anchor = AnchorStyles.Top;
            this.btnChangeColors.AutoSize = true;
            this.btnChangeColors.Location = new System.Drawing.Point(45, 3);
            this.btnChangeColors.Margin = new Padding(3);
            this.btnChangeColors.Name = "btnChangeColors";
            this.btnChangeColors.Size = new System.Drawing.Size(52, 13);
            this.btnChangeColors.TabIndex = 6;
            this.btnChangeColors.TabStop = true;
            this.btnChangeColors.Text = "Edit Color";
            this.btnChangeColors.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnChangeColors_LinkClicked);
            // 
            // panFocusColor
            // 
            this.panFocusColor.BackColor = System.Drawing.SystemColors.GrayText;
            this.panFocusColor.Location = new System.Drawing.Point(25, 3);
            this.panFocusColor.Name = "panFocusColor";
            this.panFocusColor.Size = new System.Drawing.Size(14, 15);
            this.panFocusColor.TabIndex = 5;
            // 
            // panColor
            // 
            this.panColor.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panColor.Location = new System.Drawing.Point(5, 3);
            this.panColor.Name = "panColor";
            this.panColor.Size = new System.Drawing.Size(14, 15);
            this.panColor.TabIndex = 4;
            // 
            // ColorPanel
            // 
            this.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.AutoSize = true;
            this.Controls.Add(this.btnChangeColors);
            this.Controls.Add(this.panFocusColor);
            this.Controls.Add(this.panColor);
            FlowDirection = FlowDirection.RightToLeft;
            this.MaximumSize = new System.Drawing.Size(100, 28);
            this.MinimumSize = new System.Drawing.Size(100, 28);
            this.Size = new System.Drawing.Size(100, 28);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Public properties

        public Color SelectedColor
        {
            get { return this.panColor.BackColor; }
            set { this.panColor.BackColor = value; }
        }

        public Color SelectedFocusColor
        {
            // In single-color mode the focus swatch color is ignored and Transparent is returned,
            // although the setter still writes the swatch.
            get { if (_singleColor) { return Color.Transparent; } return this.panFocusColor.BackColor; }
            set { this.panFocusColor.BackColor = value; }
        }

        public bool SingleColor
        {
            get { return _singleColor; }
            set
            {
                if (value)
                {
                    panFocusColor.Visible = false;
                    _singleColor = true;
                }
                else
                {
                    _singleColor = false;
                }
            }
        }

        #endregion

        #region Private methods

        private void btnChangeColors_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ColorSelector.ColorPair cp = new ColorSelector.ColorPair();
            cp.NormalColor = this.panColor.BackColor;
            cp.FocusColor = this.panFocusColor.BackColor;
            ColorSelector.ColorPair newCp = ColorSelector.ShowColorSelector(this, cp, _singleColor);
            // Only a non-null pair is applied; otherwise both swatches keep their colors and no
            // event fires.
            if (newCp != null)
            {
                this.panColor.BackColor = newCp.NormalColor;
                this.panFocusColor.BackColor = newCp.FocusColor;
                ColorChanged(this);
            }
        }
        #endregion
    }


}
