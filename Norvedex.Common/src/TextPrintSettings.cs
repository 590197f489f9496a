using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;

namespace Norvedex.Common
{
    /// <summary>
    /// Text Print settings to be used when printing text.
    /// </summary>
    public class TextPrintSettings : IDisposable
    {
        /// <summary>
        /// True only when this instance created the StringReader itself from a string, so Dispose
        /// never closes a reader supplied by the caller.
        /// </summary>
        private readonly bool _disposeString;

        private StringReader _text;
        private Font _font;
        private Margins _margings;
        private bool _isLandscape;
        private PaperKind _paperKind;

        #region properties
        public PaperKind PaperKind
        {
            get { return _paperKind; }
            set { _paperKind = value; }
        }
        /// <summary>
        /// Use landscape for the print page
        /// </summary>
        public bool IsLandscape
        {
            get { return _isLandscape; }
            set { _isLandscape = value; }
        }

        /// <summary>
        /// The margins used when printing
        /// </summary>
        public Margins Margings
        {
            get { return _margings; }
            set { _margings = value; }
        }

        /// <summary>
        /// The text as a StringReader
        /// </summary>
        public StringReader Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// The font to use when printing
        /// </summary>
        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }
        #endregion
        /// <summary>
        /// Create new Text Print settings
        /// </summary>
        /// <param name="text">The text to print</param>
        /// <param name="font">The font to use</param>
        public TextPrintSettings(string text, Font font) :
            this(new StringReader(text), font)
        {
            _disposeString = true;
        }

        /// <summary>
        /// Create new Text Print settings
        /// </summary>
        /// <param name="text">The text to print</param>
        /// <param name="font">The font to use</param>
        public TextPrintSettings(StringReader text, Font font)
        {
            // Only the font is checked; the text reader is stored as given.
            if (font == null)
            {

                throw new ArgumentNullException("The font cannot be null.");
            }
            _text = text;
            _font = font;
        }
		/// <summary>
		/// Dispose the object
		/// </summary>
        public void Dispose()
        {
            // Readers passed in by the caller stay open for the caller to dispose.
            if (_disposeString && _text != null)
            {
                _text.Close();
            }
        }

    }
}
