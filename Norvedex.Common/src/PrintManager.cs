/*
 * Sends images or multi-line text to a named printer through System.Drawing.Printing. Each public
 * method builds a new PrintDocument subclass through a Create helper. That helper checks the
 * printer name, selects the printer and a matching PaperSize, and then the caller picks a paper
 * source and calls Print, which raises OnPrintPage once per page until HasMorePages is false.
 * ImagePrintDocument draws one image, or a front and a back image as two pages. TextPrintDocument
 * pages text read from a TextPrintSettings reader and carries any part of a line that does not fit
 * over to the next page. An unknown printer or paper size throws before Print is reached.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace Norvedex.Common
{
	/// <summary>
    /// Print provider to ease printing
	/// </summary>
	public class PrintManager
	{
        #region PrintImage methods

        /// <summary>
        /// Print image
        /// </summary>
        public static void PrintImage(string printerName, string paperSourceName, System.Drawing.Image toPrint)
        {
            // Defaults to Letter paper and an empty Rectangle; an empty region makes
            // ImagePrintDocument draw the image at its own pixel width and height from the page
            // origin.
            PrintImage(printerName, paperSourceName, PaperKind.Letter, toPrint, new Rectangle());
        }

        /// <summary>
        /// Print image
        /// </summary>
        public static void PrintImage(string printerName, string paperSourceName, PaperKind paperKind, Image toPrint, Rectangle printRegion)
        {
            // The Create helper has already chosen the printer and paper size, so the paper source
            // lookup below searches the chosen printer's sources.
            ImagePrintDocument pd = CreateImagePrintDocument(printerName, paperKind, toPrint);
            pd.PrintRegion = printRegion;
            // A name that matches no source of this printer is ignored, and the printer's default
            // source stays in place.
            AssignDefaultPaperSource(pd, paperSourceName);
            pd.Print();
        }

        /// <summary>
        /// Print both sides of a duplex card with images.
        /// </summary>
        public static void PrintDuplexCard(string printerName, string paperSourceName, System.Drawing.Image frontImage, System.Drawing.Image backImage)
        {
            // No PrintRegion is set, so the region is taken from the front image's size on the
            // first page and reused for the back. For example, a 1012x638 front makes both pages
            // draw into (0,0,1012,638), and DrawImage scales the back image to fit.
            ImagePrintDocument pd = CreateImagePrintDocument(printerName, PaperKind.Letter, frontImage);
            pd.EnablePlasticCardPrintingOptimizations = true;
            // Setting a back image makes OnPrintPage ask for a second page.
            pd.SetImageToPrintOnBack(backImage);
            AssignDefaultPaperSource(pd, paperSourceName);
            pd.Print();
        }

        /// <summary>
        /// Print image using a paper source
        /// </summary>
        public static void PrintImage(string printerName, PaperSourceKind paperSourceKind, System.Drawing.Image toPrint)
        {
            // Same defaults as the name-based overload, but the paper source is matched by kind,
            // and a missing kind throws.
            PrintImage(printerName, paperSourceKind, PaperKind.Letter, toPrint, new Rectangle());
        }

        /// <summary>
        /// Print image using a paper source
        /// </summary>
        public static void PrintImage(string printerName, PaperSourceKind paperSourceKind, PaperKind paperKind, System.Drawing.Image toPrint, Rectangle printRegion)
        {
            ImagePrintDocument pd = CreateImagePrintDocument(printerName, paperKind, toPrint);
            pd.PrintRegion = printRegion;
            // Throws InvalidOperationException if the printer has no source of this kind; this
            // happens after the document is built but before Print.
            AssignDefaultPaperSource(pd, paperSourceKind);
            pd.Print();
        }
        #endregion

        #region PrintText methods

        /// <summary>
        /// Print text with a paper source
        /// </summary>
        public static void PrintText(String printerName, String paperSourceName, TextPrintSettings settings)
        {
            // TextPrintSettings supplies the font, text reader, paper kind, margins and
            // orientation; CreateTextPrintDocument applies them.
            PrintDocument pd = CreateTextPrintDocument(printerName, settings);
            AssignDefaultPaperSource(pd, paperSourceName);
            pd.Print();
        }

        /// <summary>
        /// Print text with a paper source
        /// </summary>
        public static void PrintText(String printerName, PaperSourceKind paperSourceKind, TextPrintSettings settings)
        {
            PrintDocument pd = CreateTextPrintDocument(printerName, settings);
            AssignDefaultPaperSource(pd, paperSourceKind);
            pd.Print();
        }
        #endregion

        #region wrapper class

        /// <summary>
        /// Class to print an image
        /// </summary>
        private class ImagePrintDocument : PrintDocument
        {
            /// <summary>
            /// The front image, which is drawn on the first page.
            /// </summary>
            private Image _imageToPrint;
            private Image _imageToPrintOnBack;
            /// <summary>
            /// These two flags track which page OnPrintPage is on. They are only ever set to true,
            /// so an instance prints its pages once, and each PrintManager call creates a new
            /// document.
            /// </summary>
            private bool frontPrinted = false;
            private bool backPrinted = false;
            /// <summary>
            /// Interpreted in the page's Graphics units: pixels when the plastic card optimizations
            /// are on, otherwise the printer Graphics' default unit of hundredths of an inch.
            /// </summary>
            private Rectangle _printRegion;
            private bool enablePlasticCardPrintingOptimizations = false;

            public Rectangle PrintRegion
            {
                get { return _printRegion; }
                set { _printRegion = value; }
            }

            /// <summary>
            /// enable this when printing plastic printing
            /// </summary>
            public bool EnablePlasticCardPrintingOptimizations
            {
                get { return enablePlasticCardPrintingOptimizations; }
                set { enablePlasticCardPrintingOptimizations = value; }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="imageToPrint">The Image to print</param>
            public ImagePrintDocument(Image imageToPrint)
            {
                this._imageToPrint = imageToPrint;
                Log.Debug("Printer default page settings -> Resolution: " + PrinterSettings.DefaultPageSettings.PrinterResolution.X + " x " + PrinterSettings.DefaultPageSettings.PrinterResolution.Y);
                // Only the horizontal dpi is compared. When X differs, both X and Y are set from
                // the image, truncated to whole numbers, so 300.5 dpi becomes 300.
                if (PrinterSettings.DefaultPageSettings.PrinterResolution.X != imageToPrint.HorizontalResolution)
                {
                    PrinterSettings.DefaultPageSettings.PrinterResolution.X = (int) imageToPrint.HorizontalResolution;
                    PrinterSettings.DefaultPageSettings.PrinterResolution.Y = (int) imageToPrint.VerticalResolution;
                }
            }

            public void SetImageToPrintOnBack(Image imageToPrintOnBack)
            {
                this._imageToPrintOnBack = imageToPrintOnBack;
            }

            protected override void OnPrintPage(PrintPageEventArgs ev)
            {
                base.OnPrintPage(ev);
                Image imageToPrint = _imageToPrint;
                // On the first call frontPrinted is false, so the front is drawn. On a later call
                // with a back image present, the back is drawn and backPrinted is set.
                if (_imageToPrintOnBack != null && frontPrinted == true)
                {
                    imageToPrint = _imageToPrintOnBack;
                    backPrinted = true;
                }
                frontPrinted = true;
                // An empty region is filled once with the current image's pixel size. Because the
                // field keeps that value, later pages reuse it.
                if (_printRegion.IsEmpty)
                {
                    _printRegion = new Rectangle(0, 0, imageToPrint.Width, imageToPrint.Height);
                }

                if (this.EnablePlasticCardPrintingOptimizations)
                {
                    Log.Debug("Image resolution: " + imageToPrint.HorizontalResolution + " x " + imageToPrint.VerticalResolution + ", Printer resolution: " + ev.PageSettings.PrinterResolution.X + " x " + ev.PageSettings.PrinterResolution.Y + " - " + ev.PageSettings.PrinterResolution.Kind + ", Printing canvas resolution: " + ev.Graphics.DpiX + " x " + ev.Graphics.DpiY);
                    
                    // Pixel units make the region's numbers device pixels. With the default unit,
                    // a region 1012 wide would span 10.12 inches.
                    ev.Graphics.PageUnit = System.Drawing.GraphicsUnit.Pixel;
                    // Replaces this page's resolution with a custom one equal to the image's dpi,
                    // truncated to int.
                    PrinterResolution pr = new PrinterResolution();
                    pr.Kind = PrinterResolutionKind.Custom;
                    pr.X = (int) imageToPrint.HorizontalResolution;
                    pr.Y = (int) imageToPrint.VerticalResolution;
                    ev.PageSettings.PrinterResolution = pr;

                    Log.Debug("Printer duplex: " + ev.PageSettings.PrinterSettings.Duplex + ", Graphics page scale = " + ev.Graphics.PageScale + ", Graphics unit = " + ev.Graphics.PageUnit + ", Graphics page scale = " + ev.Graphics.PageScale + ", Graphics unit = " + ev.Graphics.PageUnit);
                }

                // DrawImage scales the image to fill _printRegion, so a region of a different size
                // resizes the image.
                ev.Graphics.DrawImage(imageToPrint, _printRegion);

                // With a back image, page 1 gives true && !false = true, and page 2 sets
                // backPrinted, giving false. Without a back image the value is false after the
                // single page.
                ev.HasMorePages = _imageToPrintOnBack != null && !backPrinted;
                Log.Debug("Printing finished!");
            }
        }

        /// <summary>
        /// Class to draw the Text
        /// </summary>
        private class TextPrintDocument : PrintDocument
        {
            private readonly TextPrintSettings _settings;
            /// <summary>
            /// Holds the part of a line that did not fit before the bottom margin; null when
            /// nothing is pending.
            /// </summary>
            private string _overflowText;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="settings">Printing settings</param>
            public TextPrintDocument(TextPrintSettings settings)
            {
                _settings = settings;
            }

            /// <summary>
            /// When the document has had something to print
            /// </summary>
            /// <param name="e">The associated Event</param>
            protected override void OnBeginPrint(PrintEventArgs e)
            {
                base.OnBeginPrint(e);
                // Clearing the carry-over at the start of each job keeps a remainder from an
                // earlier job out of the new one.
                _overflowText = null;
            }

            /// <summary>
            /// When the Page has to be drawn
            /// </summary>
            /// <param name="e">The associated Event</param>
            protected override void OnPrintPage(PrintPageEventArgs e)
            {
                base.OnPrintPage(e);

                // Line capacity as a float. A 900-unit margin height with an 18-unit font gives
                // 50. The loops compare an integer count against it, so a capacity of 50.5 lets a
                // 51st row start.
                float linesPerPage = e.MarginBounds.Height/_settings.Font.GetHeight(e.Graphics);
                int linesPrinted = 0;
                float yStartPos = e.MarginBounds.Top;
                string textLine = null;

                // Finishes the remainder carried from the previous page first. PrintLine replaces
                // _overflowText with what is still left, or null, so the loop ends when the
                // remainder is used up or the page is full.
                while (linesPrinted < linesPerPage && _overflowText != null)
                {
                    // Row top equals the margin top plus the rows used so far times the font
                    // height, so a line that wrapped onto 3 rows pushes the next line down 3 rows.
                    float tmpYStartPos = yStartPos + linesPrinted*_settings.Font.GetHeight(e.Graphics);
                    int lPrinted = PrintLine(e, _overflowText, tmpYStartPos);
                    linesPrinted += lPrinted;
                }

                // Then reads fresh lines; ReadLine returns null at the end of the text.
                while (linesPrinted < linesPerPage && (textLine = _settings.Text.ReadLine()) != null)
                {
                    float tmpYStartPos = yStartPos + linesPrinted*_settings.Font.GetHeight(e.Graphics);
                    int lPrinted = PrintLine(e, textLine, tmpYStartPos);
                    linesPrinted += lPrinted;
                }

                // textLine is still non-null only when the second loop stopped on the line limit;
                // a pending remainder also asks for another page.
                if (textLine != null || _overflowText != null)
                {
                    e.HasMorePages = true;
                }
                else
                {
                    e.HasMorePages = false;
                }
            }

            private int PrintLine(PrintPageEventArgs e, string text, float yStartPos)
            {
                Graphics g = e.Graphics;
                
                Margins margins = e.PageSettings.Margins;
                int charactersOnPage;
                int linesOnPage;
                
                // A default StringFormat wraps words inside the layout rectangle, and
                // MeasureString and DrawString share it so their results agree.
                StringFormat drawFormat = new StringFormat();
                
                // The rectangle spans from the current row down to the bottom margin, so the
                // measurement reports how much of the line fits on the rest of the page.
                RectangleF textLayoutRectangle = new RectangleF(
                    margins.Left, 
                    yStartPos, 
                    e.MarginBounds.Width,
                    e.MarginBounds.Bottom - yStartPos);

                // For example, a 300-character line of which 220 characters fit leaves the last 80
                // as _overflowText for the next page.
                g.MeasureString(text, _settings.Font, textLayoutRectangle.Size, drawFormat, out charactersOnPage, out linesOnPage);
                if (charactersOnPage < text.Length)
                {
                    _overflowText = text.Substring(charactersOnPage);
                }
                else
                {
                    _overflowText = null;
                }
                // The whole text is passed to DrawString, but the layout rectangle clips it at the
                // bottom margin, so only the measured part appears.
                g.DrawString(text, _settings.Font, Brushes.Black, textLayoutRectangle, drawFormat);

                // An empty line measures 0 rows; counting it as 1 keeps a blank line as spacing
                // and makes the calling loops advance.
                if (linesOnPage == 0)
                {
                    linesOnPage = 1;
                }
                return linesOnPage;
            }
        }
		#endregion

        #region helper methods

        /// <summary>
        /// Create and setup the Image Wrapper class
        /// </summary>
        /// <param name="printerName">The printer name</param>
        /// <param name="paperKind">The paper kind</param>
        /// <param name="imageToPrint">The image to print</param>
        /// <returns>The wrapper instance</returns>
        private static ImagePrintDocument CreateImagePrintDocument(string printerName, PaperKind paperKind, System.Drawing.Image imageToPrint)
        {
            // The empty-name check runs first, then the null-image check. The ImagePrintDocument
            // constructor reads the image's resolution, so it must not receive null.
            ValidatePrinterName(printerName);
            if (imageToPrint == null) throw new ArgumentNullException("The image cannot be null.");
            ImagePrintDocument pd = new ImagePrintDocument(imageToPrint);
            // SetPrinter throws for a name that is not a valid printer; SetPaperSize then searches
            // that printer's paper list.
            SetPrinter(pd, printerName);
            SetPaperSize(pd, paperKind);

            return pd;
        }

        /// <summary>
        /// Create and setup the Text Wrapper class
        /// </summary>
        /// <param name="printerName">The printer name</param>
        /// <param name="settings">The Printing Settings used</param>
        /// <returns>The wrapper instance</returns>
        private static PrintDocument CreateTextPrintDocument(string printerName, TextPrintSettings settings)
        {
            ValidatePrinterName(printerName);
            PrintDocument pd = new TextPrintDocument(settings);
            SetPrinter(pd, printerName);
            SetPaperSize(pd, settings.PaperKind);
            // Margins are applied only when given, otherwise the printer's defaults stay;
            // landscape is always applied.
            if (settings.Margings != null) pd.DefaultPageSettings.Margins = settings.Margings;
            pd.DefaultPageSettings.Landscape = settings.IsLandscape;

            return pd;
        }

        /// <summary>
        /// Set the printer
        /// </summary>
        /// <param name="pd">The wrapper</param>
        /// <param name="printerName">The printer name</param>
        private static void SetPrinter(PrintDocument pd, string printerName)
        {
            pd.PrinterSettings.PrinterName = printerName;
            // IsValid is false when the name matches no installed printer.
            if (pd.PrinterSettings.IsValid == false)
            {
                throw new InvalidOperationException(string.Format("The printer specified '{0}' does not exist.", printerName));
            }
        }

        /// <summary>
        /// Set the paper size
        /// </summary>
        /// <param name="pd">The wrapper</param>
        /// <param name="paperKind">The paper kind</param>
        private static void SetPaperSize(PrintDocument pd, PaperKind paperKind)
        {
            // The first paper size of the requested kind is used. If none matches, an
            // ArgumentException names both the kind and the printer.
            foreach (PaperSize ps in pd.PrinterSettings.PaperSizes)
            {
                if (ps.Kind == paperKind)
                {
                    pd.DefaultPageSettings.PaperSize = ps;
                    return;
                }
            }
            throw new ArgumentException(string.Format("The PaperKind '{0}' is not valid for printer '{1}'.", paperKind, pd.PrinterSettings.PrinterName));
        }

        /// <summary>
        /// Validate the printer name
        /// </summary>
        /// <param name="printerName">The printer name</param>
        private static void ValidatePrinterName(string printerName)
        {
            // Rejects any name that Str.IsEmpty reports as empty, before any printer lookup.
            if (Str.IsEmpty(printerName))
            {
                throw new ArgumentNullException("Printer name must be specified");
            }
        }

        /// <summary> 
        /// Get available paper sources 
        /// </summary> 
        /// <param name="printerName">Printer name.</param> 
        /// <returns>Available paper source names.</returns> 
        public static String[] GetValidPaperSourceNames(string printerName)
        {
            ValidatePrinterName(printerName);
            PrintDocument document = new PrintDocument();
            SetPrinter(document, printerName);
            // Follows the order of the printer's PaperSources, so index i here and in
            // GetValidPaperSourceKinds refers to the same source while the printer's list is
            // unchanged.
            string[] names = new string[document.PrinterSettings.PaperSources.Count];
            for (int i = 0; i < document.PrinterSettings.PaperSources.Count; i++)
            {
                names[i] = document.PrinterSettings.PaperSources[i].SourceName;
            }
            return names;
        }


        /// <summary> 
        /// Get available paper sources 
        /// </summary> 
        /// <param name="printerName">Printer name.</param> 
        /// <returns>Available paper source kinds.</returns> 
        public static PaperSourceKind[] GetValidPaperSourceKinds(string printerName)
        {
            ValidatePrinterName(printerName);
            PrintDocument document = new PrintDocument();
            SetPrinter(document, printerName);
            PaperSourceKind[] kinds = new PaperSourceKind[document.PrinterSettings.PaperSources.Count];
            for (int i = 0; i < document.PrinterSettings.PaperSources.Count; i++)
            {
                kinds[i] = document.PrinterSettings.PaperSources[i].Kind;
            }
            return kinds;
        }

        /// <summary>
        /// Assign the paper source to the document
        /// </summary>
        /// <param name="pd">The document to assign to</param>
        /// <param name="paperSourceName">The name of the paper source</param>
        private static void AssignDefaultPaperSource(PrintDocument pd, string paperSourceName)
        {
            // The == comparison is exact and case-sensitive. The last matching source wins, and no
            // match leaves the default source in place without an error.
            foreach (PaperSource source in pd.PrinterSettings.PaperSources)
            {
                if (source.SourceName == paperSourceName)
                {
                    pd.DefaultPageSettings.PaperSource = source;
                }
            }
        }

        /// <summary>
        /// Assign the paper source kind to the document
        /// </summary>
        /// <param name="pd">the document to assign to</param>
        /// <param name="paperSourceKind">The paper source kind</param>
        private static void AssignDefaultPaperSource(PrintDocument pd, PaperSourceKind paperSourceKind)
        {
            bool found = false;
            // Every source is scanned, so with several sources of one kind the last one is used;
            // the found flag makes a miss throw.
            foreach (PaperSource source in pd.PrinterSettings.PaperSources)
            {
                if (source.Kind == paperSourceKind)
                {
                    pd.DefaultPageSettings.PaperSource = source;
                    found = true;
                }
            }
            if (!found)
            {
                throw new InvalidOperationException(string.Format("The paper source kind specified '{0}' does not exist on printer '{1}'", paperSourceKind, pd.PrinterSettings.PrinterName));
            }
        }
        #endregion
    }
}
