/*
 * Text box for currency amounts that shows its text as currency and keeps the last valid amount.
 * It plugs CurrencyMask and CurrencyUnMask into the masking in XCustomMaskTextBox, so Amount reads
 * the unformatted number and writes formatted text. Every text change and loss of focus re-parses
 * the text. A valid amount that is not negative updates InstantValue and raises
 * InstantValueChanged; a negative or unparseable one brings back the last accepted text.
 */
namespace Norvedex.Common.UI.Win
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Drawing;
    using System.Windows.Forms;

    [ToolboxBitmap(typeof(XCurrencyMaskTextBox))]
    public class XCurrencyMaskTextBox : XCustomMaskTextBox
    {
        private EventHandler instantValueChanged;
        /// <summary>
        /// Last accepted text, restored when an edit is rejected; it holds "" for a zero amount, so
        /// rejecting an edit made from zero clears the box.
        /// </summary>
        private string _previous = "";

        public XCurrencyMaskTextBox()
        {
            this.InitializeComponent();
            this.Mask += this.CurrencyMask;
            this.UnMask += this.CurrencyUnMask;
        }

        [Bindable(true)]
        public string Amount
        {
            get
            {
                return PlainText;
            }
            set
            {
                PlainText = value;
            }
        }

        /// <summary>
        /// Strips the current culture's currency symbol and group separators and spaces, parses with that culture and
        /// formats as currency with two decimals. For example, "1,234.5" becomes "$1,234.50" under en-US. Empty input
        /// and unparseable input both return "$0.00"; unparseable input also shows a message.
        /// </summary>
        public string CurrencyMask(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "$0.00";
            }
            if (value.Contains(NumberFormatInfo.CurrentInfo.CurrencySymbol))
            {
                value = value.Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, "");
            }
            if (value.Contains(NumberFormatInfo.CurrentInfo.NumberGroupSeparator))
            {
                value = value.Replace(NumberFormatInfo.CurrentInfo.NumberGroupSeparator, "");
            }
            if (value.Contains(" "))
            {
                value = value.Replace(" ", "");
            }

            if (string.IsNullOrEmpty(value))
            {
                return "$0.00";
            }

            try
            {
                // Currency
                return decimal.Parse(value).ToString("C2");
            }
            catch (Exception)
            {
                MessageBox.Show("Invalid character used on the currency field");
                return "$0.00";
            }
        }

        /// <summary>
        /// The reverse of CurrencyMask, but without parsing: "$1,234.50" gives "1234.50", a blank
        /// result gives "0.00", and any other characters pass through unchecked.
        /// </summary>
        public string CurrencyUnMask(string value)
        {
            if (value.Contains(NumberFormatInfo.CurrentInfo.CurrencySymbol))
            {
                value = value.Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, "");
            }
            if (value.Contains(NumberFormatInfo.CurrentInfo.NumberGroupSeparator))
            {
                value = value.Replace(NumberFormatInfo.CurrentInfo.NumberGroupSeparator, "");
            }
            if (value.Contains(" "))
            {
                value = value.Replace(" ", "");
            }
            if (string.IsNullOrEmpty(value))
            {
                return "0.00";
            }
            return value;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.TextChanged += this.XCurrencyMaskTextBoxTextChanged;
            this.LostFocus += this.XCurrencyMaskTextBoxTextChanged;
            this.ResumeLayout(false);
        }

        public event EventHandler InstantValueChanged
        {
            add
            {
                this.instantValueChanged = (EventHandler)Delegate.Combine(this.instantValueChanged, value);
            }
            remove
            {
                this.instantValueChanged = (EventHandler)Delegate.Remove(this.instantValueChanged, value);
            }
        }

        private void XCurrencyMaskTextBoxTextChanged(object sender, EventArgs e)
        {
            decimal result;
            // Only the currency symbol is removed here, because decimal.TryParse already accepts thousands
            // separators; "$1,234.50" parses to 1234.50.
            string parseValue = Text.Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, "");
            if (decimal.TryParse(parseValue, out result))
            {
                // Do not allow negative amount
                if (result < 0)
                {
                    MessageBox.Show("Negative amount not allowed");
                    // Assigning Text raises TextChanged again, so the handler runs once more on
                    // the restored text.
                    Text = _previous;
                    return;
                }
                InstantValue = result;
                // A zero amount is remembered as empty text rather than its formatted form.
                _previous = (result != 0) ? Text : "";
                if (this.instantValueChanged != null)
                {
                    instantValueChanged(sender, e);
                }
            }
            else if (!string.IsNullOrEmpty(parseValue))
            {
                // Non-empty text that does not parse, such as a stray letter, reverts silently to
                // the last accepted text, with no message unlike CurrencyMask.
                Text = _previous;
            }
            else
            {
                Text = _previous = "";
            }
        }

        /// <summary>
        /// Last successfully parsed amount; it is not reset when the text becomes empty or is
        /// rejected.
        /// </summary>
        public decimal InstantValue { get; protected set; }
    }
}
