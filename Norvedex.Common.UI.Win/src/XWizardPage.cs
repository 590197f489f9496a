/*
 * Holds a content page's header text and its two colors. Each setter stores the value first and
 * then asks the parent wizard to repaint, so the repaint reads the new value.
 */
using System.ComponentModel;
using System.Drawing;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// A content page: the wizard paints its Text as the title and its Description below it in the
    /// top bar, in TextColor and DescriptionColor.
    /// </summary>
    public class XWizardPage : XWizardPageBase
    {
        /// <summary>
        /// These start values match the DefaultValue attributes below, so the designer writes them
        /// out only when they are changed.
        /// </summary>
        private string _description = string.Empty;
        private Color _textColor = SystemColors.WindowText;
        private Color _descriptionColor = SystemColors.WindowText;

        [Category("Appearance"), DefaultValue(""), Localizable(true), Description("The text shown below the title in the top bar.")]
        public string Description
        {
            get { return this._description; }
            set
            {
                this._description = value;
                // A page that is not yet inside an XWizard only stores the value; no repaint is
                // asked for until it is placed there.
                this.InvalidateWizard();
            }
        }

        [Category("Appearance"), DefaultValue(typeof(Color), "WindowText"), Description("The color of the title.")]
        public Color TextColor
        {
            get { return this._textColor; }
            set
            {
                this._textColor = value;
                this.InvalidateWizard();
            }
        }

        [Category("Appearance"), DefaultValue(typeof(Color), "WindowText"), Description("The color of the description.")]
        public Color DescriptionColor
        {
            get { return this._descriptionColor; }
            set
            {
                this._descriptionColor = value;
                this.InvalidateWizard();
            }
        }
    }
}
