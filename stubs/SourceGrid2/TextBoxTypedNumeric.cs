// Stands in for SourceLibrary 1.x (the companion library of SourceGrid 2, not on NuGet): the numeric
// text box and its character-style flags that the client's RatesCopy dialog uses.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace SourceLibrary.Windows.Forms
{
    /// <summary>Characters a TextBoxTypedNumeric accepts besides digits.</summary>
    [Flags]
    public enum NumericCharStyle
    {
        None = 0,
        DecimalSeparator = 8,
        NegativeSymbol = 32
    }

    /// <summary>A text box that takes only a number: digits plus the characters NumericCharStyle allows.</summary>
    public class TextBoxTypedNumeric : TextBox
    {
        private string _lastValidValue = "";

        public NumericCharStyle NumericCharStyle { get; set; }
        /// <summary>Checks the value when the box is left.</summary>
        public bool EnableAutoValidation { get; set; }
        /// <summary>Enter checks the value.</summary>
        public bool EnableEnterKeyValidate { get; set; }
        /// <summary>Escape puts back the last valid value.</summary>
        public bool EnableEscapeKeyUndo { get; set; }
        /// <summary>An invalid value is replaced by the last valid one.</summary>
        public bool EnableLastValidValue { get; set; }
        /// <summary>Where an invalid value is reported, with ErrorProviderMessage.</summary>
        public ErrorProvider ErrorProvider { get; set; }
        public string ErrorProviderMessage { get; set; }
        /// <summary>A valid value is rewritten in the culture's number format.</summary>
        public bool ForceFormatText { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            NumberFormatInfo nf = CultureInfo.CurrentCulture.NumberFormat;
            string c = e.KeyChar.ToString();
            bool allowed = char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar)
                || ((NumericCharStyle & NumericCharStyle.DecimalSeparator) != 0 && c == nf.NumberDecimalSeparator)
                || ((NumericCharStyle & NumericCharStyle.NegativeSymbol) != 0 && c == nf.NegativeSign);
            if (!allowed) e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && EnableEscapeKeyUndo) Text = _lastValidValue;
            if (e.KeyCode == Keys.Enter && EnableEnterKeyValidate) ValidateValue();
            base.OnKeyDown(e);
        }

        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            if (EnableAutoValidation) ValidateValue();
            base.OnValidating(e);
        }

        private void ValidateValue()
        {
            decimal value;
            bool valid = decimal.TryParse(Text, out value);
            if (valid)
            {
                if (ForceFormatText) Text = value.ToString(CultureInfo.CurrentCulture);
                _lastValidValue = Text;
            }
            else if (EnableLastValidValue)
            {
                Text = _lastValidValue;
                valid = true;
            }
            if (ErrorProvider != null) ErrorProvider.SetError(this, valid ? "" : ErrorProviderMessage);
        }
    }
}
