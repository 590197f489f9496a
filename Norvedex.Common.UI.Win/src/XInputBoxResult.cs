using System;

namespace Norvedex.Common.UI.Win
{
    public class InputBoxResult
    {
        public string Text;
        public bool OK;
    }

    public class InputBoxValidatingArgs : EventArgs
    {
        public string Text;
        public string Message;
        /// <summary>
        /// Set by the validator to reject the text and keep the dialog open.
        /// </summary>
        public bool Cancel;
    }

    /// <summary>
    /// Checks the text when OK is clicked; setting Cancel keeps the input box open.
    /// </summary>
    public delegate void InputBoxValidatingHandler(object sender, InputBoxValidatingArgs e);

}
