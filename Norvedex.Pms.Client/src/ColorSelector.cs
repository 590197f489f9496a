/*
 * Lets the user pick a normal and a focus colour from ten preset pairs, from a colour picker, or
 * by changing transparency with a slider. The static ShowColorSelector builds the form, hands it a
 * ColorPair and returns that pair only when the dialog ends with OK. Load copies the pair into two
 * preview panels, and every handler after that changes only those panels' BackColor. Save copies
 * the panels back into the pair. The slider value is used as the alpha of every colour chosen
 * after it is moved.
 */
using System;
using System.Drawing;

using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Pms.UI.Win;
using DesktopControl = Norvedex.Pms.Client.Desktop;

namespace Norvedex.Pms.Client
{
    public partial class ColorSelector :  LockablePmsForm
    {
        /// <summary>
        /// Holds the caller's own ColorPair object, not a copy, because ColorPair is a class.
        /// </summary>
        private ColorPair _colors;
        public ColorSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Mutable pair of colours passed into and out of the dialog; the fields start as
        /// Color.Empty until the caller sets them.
        /// </summary>
        public class ColorPair
        {
            public Color NormalColor;
            public Color FocusColor;
        }

        public ColorPair Colors
        {
            get
            {
                return this._colors;
            }
            set
            {
                this._colors = value;
            }
        }

            
        /// <summary>
        /// Returns null when the dialog is cancelled or when an exception is caught. On OK it
        /// returns the same object that was passed in, with its fields overwritten. colors must be
        /// non-null, because Load reads its fields.
        /// </summary>
        internal static ColorPair ShowColorSelector(Control owner, ColorPair colors, bool bothColor)
        {
            DialogResult rslt = DialogResult.Abort;

            Log.InfoFormat("starting ColorSelector()");

            ColorPair returnValueColor = null;

            try
            {
                
                owner.Cursor = Cursors.WaitCursor;

                using (ColorSelector UpdateForm = new ColorSelector())
                {   
                    UpdateForm.Colors = colors;
                    // A true bothColor puts the form into single-colour layout before it is shown,
                    // so SingleColor must run before ShowDialog.
                    if (bothColor == true)
                    {
                        UpdateForm.SingleColor();
                    }
                       
                    rslt = UpdateForm.ShowDialog(owner);

                    if (rslt == DialogResult.OK)
                    {
                        returnValueColor = UpdateForm.Colors;
                    }
                }

                owner.Cursor = Cursors.Default;
            }
            catch(Exception ex)
            {
                Log.ErrorFormat("Problem showing the color selector. {0}", ex.Message);
            }

            Log.InfoFormat("ending ColorSelector()");
            return returnValueColor;
        }

        /// <summary>
        /// Fills the previews from the supplied pair. The Default preset swatches get their colours
        /// from server settings here, which replaces the colour set at design time.
        /// </summary>
        private void ColorSelector_Load(object sender, EventArgs e)
        {

            this.panNormalColor.BackColor = this.Colors.NormalColor;
            this.panFocusColor.BackColor = this.Colors.FocusColor;
            // The slider starts at the normal colour's alpha. Its range is 20 to 255, so an alpha
            // below 20 starts the slider at its minimum.
            this.trackBar1.Value = Math.Min(this.trackBar1.Maximum, Math.Max(this.trackBar1.Minimum, (int) this.panNormalColor.BackColor.A));
            this.panColorDefaultNormal.BackColor = Norvedex.Pms.Business.Settings.Server.Colors.ReservationDefaultBackground;
            this.panColorDefaultFocus.BackColor = Norvedex.Pms.Business.Settings.Server.Colors.ReservationDefaultFocusBackground;

        }

        /// <summary>
        /// The colour dialog is a shared instance from Desktop, so its options and starting colour
        /// are set again on every use. The RGB from the picker is combined with the slider's alpha;
        /// for example, picked red with the slider at 128 gives the colour (128,255,0,0).
        /// </summary>
        private void btnChooseNormal_Click(object sender, EventArgs e)
        {
            DesktopControl.ColorDialog.AllowFullOpen = true;
            DesktopControl.ColorDialog.ShowHelp = true;
            DesktopControl.ColorDialog.Color = this.panNormalColor.BackColor;

            if (DesktopControl.ColorDialog.ShowDialog() == DialogResult.OK)
            {
                this.panNormalColor.BackColor = Color.FromArgb(trackBar1.Value, DesktopControl.ColorDialog.Color);
            }
        }

        private void btnChooseFocus_Click(object sender, EventArgs e)
        {

            DesktopControl.ColorDialog.AllowFullOpen = true;
            DesktopControl.ColorDialog.ShowHelp = true;
            DesktopControl.ColorDialog.Color = this.panFocusColor.BackColor;
            
            if (DesktopControl.ColorDialog.ShowDialog() == DialogResult.OK)
            {
                this.panFocusColor.BackColor = Color.FromArgb(trackBar1.Value, DesktopControl.ColorDialog.Color);
            }
        }

        /// <summary>
        /// Runs before the form closes with OK, because the button's DialogResult is OK. This
        /// writes the previews into the pair that ShowColorSelector then returns.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            this._colors.NormalColor = this.panNormalColor.BackColor;
            this._colors.FocusColor = this.panFocusColor.BackColor;
        }

        /// <summary>
        /// Each preset handler copies its swatch RGB into both previews at the current slider
        /// alpha. The focus preview is updated even when it is hidden in single-colour mode.
        /// </summary>
        private void rbColorDefault_CheckedChanged(object sender, EventArgs e)
        {
            this.panNormalColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorDefaultNormal.BackColor);
            this.panFocusColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorDefaultFocus.BackColor);
        }

        private void rbColorBlue_CheckedChanged(object sender, EventArgs e)
        {
            this.panNormalColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorBlueNormal.BackColor);
            this.panFocusColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorBlueFocus.BackColor);
        }

        private void rbColorPurple_CheckedChanged(object sender, EventArgs e)
        {
            this.panNormalColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorPurpleNormal.BackColor);
            this.panFocusColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorPurpleFocus.BackColor);
        }

        private void rbColorCyan_CheckedChanged(object sender, EventArgs e)
        {
            this.panNormalColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorCyanNormal.BackColor);
            this.panFocusColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorCyanFocus.BackColor);
        }

        private void rbColorOrange_CheckedChanged(object sender, EventArgs e)
        {
            this.panNormalColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorOrangeNormal.BackColor);
            this.panFocusColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorOrangeFocus.BackColor);
        }

        private void rbColorRed_CheckedChanged(object sender, EventArgs e)
        {
            this.panNormalColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorRedNormal.BackColor);
            this.panFocusColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorRedFocus.BackColor);
        }

        private void rbColorGreen_CheckedChanged(object sender, EventArgs e)
        {
            this.panNormalColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorGreenNormal.BackColor);
            this.panFocusColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorGreenFocus.BackColor);
        }

        private void rbColorYellow_CheckedChanged(object sender, EventArgs e)
        {
            this.panNormalColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorYellowNormal.BackColor);
            this.panFocusColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorYellowFocus.BackColor);
        }

        private void rbColorViolet_CheckedChanged(object sender, EventArgs e)
        {
            this.panNormalColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorVioletNormal.BackColor);
            this.panFocusColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorVioletFocus.BackColor);
        }

        private void rbColorGrey_CheckedChanged(object sender, EventArgs e)
        {
            this.panNormalColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorGreyNormal.BackColor);
            this.panFocusColor.BackColor = Color.FromArgb(trackBar1.Value, this.panColorGreyFocus.BackColor);
        }
        
        /// <summary>
        /// Hides every panel whose name ends in "Focus", which are the focus swatches of the
        /// presets. It then moves each top-level label, except the title, left to close the gap.
        /// </summary>
        private void SingleColor()
        {
            foreach (Control ctl in this.Controls)
            {
                if (ctl is Panel && ctl.Name.EndsWith("Focus"))
                {
                    ctl.Hide();
                }

                // Shift equals one focus swatch width plus 5, which is 21 + 5 = 26 px; for
                // example, the Blue label moves from X 107 to 81. Labels nested inside the preview
                // panels are not in this.Controls and do not move.
                if (ctl is Label && ctl.Name != "lblPredefinedTitle")
                {
                    ctl.Location = new Point(ctl.Location.X - panColorYellowFocus.Size.Width - 5, ctl.Location.Y);
                }

                // panFocusColor's name does not end in "Focus", so it and its button must be
                // hidden explicitly.
                this.panFocusColor.Hide();
                this.btnChooseFocus.Hide();

            }
        }

        /// <summary>
        /// Keeps the RGB of both previews and replaces only their alpha; for example, the slider at
        /// 20 turns an opaque colour into one with alpha 20.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            this.panNormalColor.BackColor = Color.FromArgb(trackBar1.Value, this.panNormalColor.BackColor);
            this.panFocusColor.BackColor = Color.FromArgb(trackBar1.Value, this.panFocusColor.BackColor);

        }
    }
}
