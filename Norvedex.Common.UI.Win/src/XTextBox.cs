/*
 * Wraps the standard text box with Ctrl+A select-all, an opt-in flag that lets Escape reach the
 * control as input, public methods that feed key events in from outside, and a Text property
 * usable from any thread. Off the UI thread, Text is read or written by passing a delegate to
 * Invoke, and the nested call then runs on the UI thread and takes the direct base path.
 */
using System;
using System.Drawing.Design;
using System.Drawing;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// Represents an "extended" TextBox control that contains the properties of the base class, 
    /// but also has the [ToolboxBitmap()] attribute and belongs to UIProjectType.Win type of project.
    /// </summary>
    [ToolboxBitmap(typeof(TextBox))]
    public class XTextBox:TextBox
    {
        public bool IsMaskingPhoneNumber = false;
        public bool IsHandlingEscape = false;
        private delegate string GetString();
        private delegate void SetString(string text);
        /// <summary>
        /// Ctrl+A arrives as control character 1; marking it handled keeps the native control from
        /// processing that character, while base still runs so KeyPress handlers are raised.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // this is if it is a ctrl+a
            if (e.KeyChar == Convert.ToChar(1))
            {
                SelectAll();
                e.Handled = true;
            }

            base.OnKeyPress(e);
            
        }

        public void HandleKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Goes through this class's own OnKeyPress so forwarded key presses also get the Ctrl+A
        /// handling.
        /// </summary>
        public void HandleKeyPress(KeyPressEventArgs e)
        {
            this.OnKeyPress(e);
        }

        public void HandleKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Returning true for Escape when IsHandlingEscape is set delivers it to the control's key
        /// events instead of leaving it to dialog key processing.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (IsHandlingEscape && keyData == Keys.Escape)
                return true;

            return base.IsInputKey(keyData);
        }
        public override string Text
        {
            get
            {
                GetString getString = delegate
                {
                    return Text;
                };
                string result = string.Empty;
                // If the marshalled read or write throws, the exception is swallowed, so a read
                // returns an empty string and a write is dropped.
                if (this.InvokeRequired)
                {
                    try
                    {
                        result = (string)this.Invoke(getString, null);
                    }
                    catch { }
                    return result;
                }
                else
                    return base.Text;
            }
            set
            {
                SetString setString = delegate(string text)
                {
                    Text = text;
                };
                if (this.InvokeRequired)
                {
                    try
                    {
                        this.Invoke(setString, new object[] { value });
                    }
                    catch { }             
                }
                else
                    base.Text = value;
            }
        }
    }
}
