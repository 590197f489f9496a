/*
 * Phone number text box that formats its text with Lib.MaskPhoneNumber; with no UnMask handler
 * attached, PlainPhone returns the text as displayed.
 */
namespace Norvedex.Common.UI.Win
{
    using System.ComponentModel;
    using System.Drawing;

    [ToolboxBitmap(typeof(XMaskedPhoneTextBox))]
    public class XMaskedPhoneTextBox : XCustomMaskTextBox
    {
        public XMaskedPhoneTextBox()
        {
            Mask += Lib.MaskPhoneNumber;
        }

        [Bindable(true)]
        public string PlainPhone
        {
            get { return PlainText; }
            set { PlainText = value; }
        }
    }
}
