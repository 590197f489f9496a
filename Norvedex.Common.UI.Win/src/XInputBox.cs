/*
 * A modal prompt that asks for one line of text. Callers use the static Show overloads, which
 * chain down to the eight-parameter one; it fills in the prompt, title and default text,
 * optionally places the dialog and limits the length, then runs ShowDialog and packs the text and
 * outcome into an InputBoxResult. OK first runs the optional validator, and a rejection keeps the
 * dialog open. Cancel, Escape or the title bar close button all end in Cancel, which clears the
 * validator and sets a Cancel result.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Norvedex.Common.UI.Win
{
    public class XInputBox : Form
    {
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.TextBox _textBox;

        private System.ComponentModel.Container components = null;
        private InputBoxValidatingHandler _validator;
        private Panel panButtons;
        private FlowLayoutPanel panLayout;
        private XLabel _promptLabel;

        /// <summary>
        /// When this is null, OK accepts any text without a check.
        /// </summary>
        protected InputBoxValidatingHandler Validator
        {
            get { return _validator; }
            set { _validator = value; }
        }

        /// <summary>
        /// Instances are created only by the static Show methods.
        /// </summary>
        private XInputBox()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }


        private void _cancelButton_Click(object sender, System.EventArgs e)
        {
            // The button's own DialogResult is also Cancel, so the dialog closes either way. This
            // call also drops the validator.
            Cancel();
        }

        private void XInputBox_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close other than an accepted OK, such as the title bar button or Escape, goes
            // through Cancel so the result is Cancel.
            if (DialogResult != DialogResult.OK)
            {
                Cancel();
            }
        }

        private void Cancel()
        {
            Validator = null;
            // On a modal form this ends ShowDialog. FormClosing then calls Cancel again, which
            // only sets the same values once more.
            DialogResult = DialogResult.Cancel;
        }

        private void _okButton_Click(object sender, System.EventArgs e)
        {
            if (Validator != null)
            {
                // The validator runs synchronously on the current text and may set Cancel and
                // Message.
                InputBoxValidatingArgs ea = new InputBoxValidatingArgs();
                ea.Text = this._textBox.Text;
                Validator(this, ea);
                // A validator that sets Cancel keeps the dialog open and shows its Message.
                if (ea.Cancel)
                {
                    MessageBox.Show(ea.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // On a modal dialog, setting DialogResult already ends ShowDialog. FormClosing then
            // sees OK and skips Cancel.
            DialogResult = DialogResult.OK;
            Close();
        }


        public static InputBoxResult Show(System.Windows.Forms.IWin32Window owner, string prompt, string title)
        {
            // The default text is empty.
            return Show(owner, prompt, title, string.Empty);
        }

        public static InputBoxResult Show(System.Windows.Forms.IWin32Window owner, string prompt, string title, string defaultText)
        {
            // There is no validator, and -1 keeps the designer limit of 256 characters.
            return Show(owner, prompt, title, defaultText, null, -1);
        }

        /// <summary>
        /// Passing -1 for both coordinates keeps the default position centred on the owner.
        /// </summary>
        public static InputBoxResult Show(System.Windows.Forms.IWin32Window owner, string prompt, string title, string defaultText, InputBoxValidatingHandler validator, int maxLength)
        {
            return Show(owner, prompt, title, defaultText, validator, -1, -1, maxLength);
        }

        public static InputBoxResult Show(System.Windows.Forms.IWin32Window owner, string prompt, string title, string defaultResponse, InputBoxValidatingHandler validator, int xpos, int ypos, int maxLength)
        {
            // A modal form is not disposed when it closes, so _textBox can still be read after
            // ShowDialog. The using block disposes the form once the result is built.
            using (XInputBox frm = new XInputBox())
            {
                frm._promptLabel.Text = prompt;
                frm.Text = title;
                // The same value is handed back as the text when the dialog is cancelled.
                frm._textBox.Text = defaultResponse;
                // Both coordinates must be non-negative for manual placement. Otherwise the dialog
                // stays centred on its owner.
                if (xpos >= 0 && ypos >= 0)
                {
                    frm.StartPosition = FormStartPosition.Manual;
                    frm.Left = xpos;
                    frm.Top = ypos;
                }
                // A negative maxLength keeps the designer limit of 256 characters.
                if (maxLength >= 0)
                {
                    frm._textBox.MaxLength = maxLength;
                }

                frm.Validator = validator;

                // This blocks until the dialog closes, through OK, Cancel or the title bar close
                // button.
                DialogResult result = frm.ShowDialog(owner);
                InputBoxResult ibResult = new InputBoxResult();
                if (result == DialogResult.OK)
                {
                    ibResult.Text = frm._textBox.Text;
                    // OK is set only on this path. An InputBoxResult starts with OK false, so
                    // every other outcome reads as cancelled.
                    ibResult.OK = true;
                }
                else
                {
                    // On cancel the caller gets defaultResponse back with OK false, so only OK
                    // tells a cancel apart from unchanged input.
                    ibResult.Text = defaultResponse;
                }
                return ibResult;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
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
            this._textBox = new System.Windows.Forms.TextBox();
            this.panButtons = new System.Windows.Forms.Panel();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this.panLayout = new System.Windows.Forms.FlowLayoutPanel();
            this._promptLabel = new Norvedex.Common.UI.Win.XLabel();
            this.panButtons.SuspendLayout();
            this.panLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // _textBox
            // 
            this._textBox.Location = new System.Drawing.Point(3, 32);
            this._textBox.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this._textBox.MaxLength = 256;
            this._textBox.MinimumSize = new System.Drawing.Size(268, 20);
            this._textBox.Name = "_textBox";
            this._textBox.Size = new System.Drawing.Size(268, 20);
            this._textBox.TabIndex = 0;
            // 
            // panButtons
            // 
            this.panButtons.AutoSize = true;
            this.panButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panButtons.Controls.Add(this._okButton);
            this.panButtons.Controls.Add(this._cancelButton);
            this.panButtons.Location = new System.Drawing.Point(3, 63);
            this.panButtons.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.panButtons.Name = "panButtons";
            this.panButtons.Size = new System.Drawing.Size(270, 29);
            this.panButtons.TabIndex = 10;
            // 
            // _okButton
            // 
            this._okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._okButton.Location = new System.Drawing.Point(111, 3);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 1;
            this._okButton.Text = "OK";
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._cancelButton.Location = new System.Drawing.Point(192, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 2;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // panLayout
            // 
            this.panLayout.AutoSize = true;
            this.panLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panLayout.Controls.Add(this._promptLabel);
            this.panLayout.Controls.Add(this._textBox);
            this.panLayout.Controls.Add(this.panButtons);
            this.panLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panLayout.Location = new System.Drawing.Point(8, 8);
            this.panLayout.MaximumSize = new System.Drawing.Size(274, 0);
            this.panLayout.Name = "panLayout";
            this.panLayout.Size = new System.Drawing.Size(274, 95);
            this.panLayout.TabIndex = 11;
            // 
            // _promptLabel
            // 
            this._promptLabel.AutoSize = true;
            this._promptLabel.Location = new System.Drawing.Point(0, 0);
            this._promptLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._promptLabel.Name = "_promptLabel";
            this._promptLabel.Size = new System.Drawing.Size(271, 26);
            this._promptLabel.TabIndex = 33;
            this._promptLabel.Text = "This label is supposed to automatically grow vertically so that we can display loo" +
                "oooooong prompts.";
            // 
            // XInputBox
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(284, 104);
            this.Controls.Add(this.panLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "XInputBox";
            this.Padding = new System.Windows.Forms.Padding(8, 8, 8, 3);
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dynamically populated";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.XInputBox_FormClosing);
            this.panButtons.ResumeLayout(false);
            this.panLayout.ResumeLayout(false);
            this.panLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

    }
}
