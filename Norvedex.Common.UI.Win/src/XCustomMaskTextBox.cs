/*
 * Text box base class that converts text between a display form and a plain form through pluggable
 * Mask and UnMask handlers. PlainText runs UnMask on read and Mask on write. The display text is
 * re-masked whenever the box gains or loses focus. With MaskNumberEnabled false or no handler
 * attached, text passes through unchanged.
 */
namespace Norvedex.Common.UI.Win
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    [ToolboxBitmap(typeof(XMaskedPhoneTextBox))]
    public class XCustomMaskTextBox : TextBox
    {
        private MaskFunction maskFunction;
        private UnMaskFunction unMaskFunction;
        private bool _maskNumberEnabled = true;

        /// <summary>
        /// With several handlers attached, invoking the multicast delegate runs them all but
        /// returns only the last handler's result.
        /// </summary>
        public event MaskFunction Mask
        {
            add
            {
                this.maskFunction = (MaskFunction) Delegate.Combine(this.maskFunction, value);
            }
            remove
            {
                this.maskFunction = (MaskFunction) Delegate.Remove(this.maskFunction, value);
            }
        }

        public event UnMaskFunction UnMask
        {
            add
            {
                this.unMaskFunction = (UnMaskFunction) Delegate.Combine(this.unMaskFunction, value);
            }
            remove
            {
                this.unMaskFunction = (UnMaskFunction) Delegate.Remove(this.unMaskFunction, value);
            }
        }

        [Bindable(true)]
        public bool MaskNumberEnabled
        {
            get { return this._maskNumberEnabled; }
            set { this._maskNumberEnabled = value; }
        }

        [Bindable(true)]
        protected string PlainText
        {
            get { return this.MaskNumberEnabled && this.unMaskFunction != null ? unMaskFunction(Text) : Text; }
            set { Text = this.MaskNumberEnabled && this.maskFunction != null ? maskFunction(value) : value; }
        }

        protected override void OnEnter(EventArgs e)
        {
            // Re-applies the mask on entry, so the user starts editing from the formatted text.
            Text = this.MaskNumberEnabled && this.maskFunction != null ? this.maskFunction(Text) : Text;
            base.OnEnter(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Masks the typed text before the base call raises LostFocus, so LostFocus handlers
            // see the formatted text.
            PlainText = Text;
            base.OnLostFocus(e);
        }

        public delegate string MaskFunction(string plaintext);

        public delegate string UnMaskFunction(string plaintext);
    }
}
