/*
 * Drives Word and Excel through late-bound COM calls made by reflection, so no Office interop
 * assemblies are referenced. OfficeApplication creates the application object from a ProgId and
 * shuts it down on Dispose. WordOrExcelApplication then fetches the documents collection, and the
 * Word and Excel classes open a file into the shared doc field that later Print, SaveAs and Close
 * calls act on. Construction failures surface as OfficeNotInstalledException. BatchPrinter reuses
 * one Word instance across many files, and a registry probe reports whether an OpenOffice.org
 * version of at least 3.1 is registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Microsoft.Win32;

namespace Norvedex.Common.Reporting
{
    /// <summary>
    /// Container for the Office wrappers; it holds no state of its own, and its nested types are
    /// used through qualified names such as ReportUtils.WordApplication.
    /// </summary>
    public class ReportUtils
    {
        // indicates that Office could not be accessed
        [Serializable]
        public class OfficeNotInstalledException : ApplicationException
        {
            public OfficeNotInstalledException()
            {
            }

            public OfficeNotInstalledException(string message)
                : base(message)
            {
            }

            public OfficeNotInstalledException(string message, System.Exception innerException)
                : base(message, innerException)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="OfficeNotInstalledException"/> class.
            /// </summary>
            /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
            /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
            /// <exception cref="T:System.ArgumentNullException">
            ///   <paramref name="info"/> parameter is null.</exception>
            /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult"/> is zero (0).</exception>
            // Ensures the base constructors are called on deserialization
            public OfficeNotInstalledException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        // Base class for wrapping Office applications
        public abstract class OfficeApplication : IDisposable
        {
            /// <summary>
            /// Both fields stay null until init runs, and every later member call reads them, so a
            /// wrapper is usable only after its constructor's init call has succeeded.
            /// </summary>
            public Type appType = null;
            public object app = null;

            /// <summary>Releases all resource used by this object.</summary>
            public void Dispose()
            {
                // Quit runs first and catches its own errors, so the COM reference is released
                // even when shutting down the application fails.
                Quit();
                if (Marshal.IsComObject(app))
                    Marshal.ReleaseComObject(app);
            }

            /// <summary>Shuts down the application.</summary>
            public void Quit()
            {
                // Shut down the application
                try
                {
                    // Quit is invoked with false followed by two Missing values, and Missing
                    // leaves those optional arguments at the application's defaults.
                    object[] parameters = new object[] { false, missing, missing };
                    appType.InvokeMember("Quit", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, app, parameters);
                }
                catch (Exception e)
                {
                    Log.Warn("Exception shutting down OfficeApplication", e);
                }
            }

            // prepares the Word or Excel instance for use
            protected virtual void init(string progid, string docsCollectionName)
            {
                // create the Word or Excel instance: "Word.Application" or "Excel.Application"; CreateObject also finds
                // a class with that ProgId where there is no COM (Mono), as the Word stand-in in stubs/Word
                app = Microsoft.VisualBasic.Interaction.CreateObject(progid);

                // Get Type info
                appType = app.GetType();
            }

            // Set a boolean property of the target instance
            public void SetBoolean(object target, string property, bool value)
            {
                // Sets the property by name on the runtime type of target, so it works on the
                // application object or on any object obtained from it, such as a document.
                target.GetType().InvokeMember(property, BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty, null, target, new object[] { value });
            }

            // Get a property value of the application instance
            public object GetPropertyValue(object Object, string PropertyName)
            {
                // Reads the named property with no arguments; a property that does not exist
                // surfaces as an exception from InvokeMember rather than as a null result.
                return Object.GetType().InvokeMember(PropertyName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetProperty, null, Object, null);
            }

            // The static Missing instance
            protected static Missing missing = Missing.Value;
        }

        /// <summary>
        /// Adds the documents collection (Workbooks for Excel, Documents for Word) and the
        /// currently open document; doc and docType stay null until an Open call sets them.
        /// </summary>
        public abstract class WordOrExcelApplication : OfficeApplication
        {
            // Type info
            public Type docsCollectionType = null;
            public Type docType = null;

            // Common instances
            public object docsCollection = null;
            public object doc = null;

            /// <summary>
            /// Holds wdWindowStateNormal when never assigned, and the Open methods read it when
            /// they show the window, so it has to be set before Open.
            /// </summary>
            public WdWindowState WindowState { get; set; }

            // prepares the Word or Excel instance for use
            protected void init(string progid, string docsCollectionName)
            {
                // This init has the same signature as the virtual base method and hides it rather
                // than overriding it; the base call must come first because the collection lookup
                // below uses app and appType.
                base.init(progid, docsCollectionName);

                // The collection is read as a property with an empty argument array, and its
                // runtime type is kept so that Open and Close can invoke members on it.
                docsCollection = base.appType.InvokeMember(docsCollectionName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null, base.app, new object[] { });
                docsCollectionType = docsCollection.GetType();
            }

        }

        // Wraps the Excel application object model
        public class ExcelApplication : WordOrExcelApplication
        {
            // Initialize the application
            public ExcelApplication()
            {
                // Get Type info
                try
                {
                    init("Excel.Application", "Workbooks");
                }
                catch (Exception exc)
                {
                    // Any failure while creating Excel or reading Workbooks, whatever its cause,
                    // is logged and rethrown as OfficeNotInstalledException with the original
                    // exception as the inner exception.
                    string msg = "Problem accessing Microsoft Excel; is Office installed on this system?";
                    Log.Error(msg, exc);
                    throw new OfficeNotInstalledException(msg, exc);
                }
            }

            // Opens an existing file
            public void Open(string fname)
            {
                // Only the file name is passed, so Workbooks.Open uses defaults for all its other
                // arguments; the returned workbook becomes the current doc.
                object[] parameters = new object[] { fname };
                doc = docsCollectionType.InvokeMember("Open", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, docsCollection, parameters);
                docType = doc.GetType();

                // Unlike the Word Open, the Excel window is always made visible and given the
                // current WindowState before the workbook is activated.
                SetBoolean(app, "Visible", true);
                app.GetType().InvokeMember("WindowState", BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty, null, app, new object[] { WindowState });

                docType.InvokeMember("Activate", BindingFlags.InvokeMethod, null, doc, null);
            }

        }

        public class BatchPrinter
        {
            /// <summary>
            /// Prints each file in turn with one shared Word instance and returns the
            /// TargetInvocationExceptions of the files that failed, in input order; an empty list
            /// means every file printed. Other exception types are not caught: they end the loop
            /// and propagate after the using block has shut Word down.
            /// </summary>
            static public List<Exception> DocumentsBatchPrint(IEnumerable<string> files)
            {
                List<Exception> result = new List<Exception>();
                // Word is created once before the loop, and Dispose quits and releases it at the
                // end of the using block, even when an exception escapes.
                using (WordApplication word = new WordApplication())
                {
                    foreach (string fname in files)
                    {

                        // Set only after Open succeeds, so Close is attempted only for a document
                        // that was actually opened.
                        bool cleanupRequired = false;
                        try
                        {
                            // Each file is opened writable and visible, so Word shows the document
                            // while it prints.
                            word.Open(fname, false, true);
                            cleanupRequired = true;
                            // false is passed as PrintOut's Background argument, so Word prints in
                            // the foreground rather than as a background job before Close runs.
                            word.Print(false);
                        }
                        catch (TargetInvocationException exc)
                        {
                            // InvokeMember wraps an error raised by the COM call in
                            // TargetInvocationException, so a failing file is recorded and the
                            // loop moves on to the next one; the finally block still runs before
                            // continue takes effect.
                            result.Add(exc);
                            continue;
                        }
                        finally
                        {
                            // Errors from Close(false), which closes without saving, are discarded
                            // so that a document that cannot be closed does not stop the batch or
                            // replace the recorded error.
                            try
                            {
                                if (cleanupRequired)
                                    word.Close(false);
                            }
                            catch (Exception) { }
                        }
                    }
                }
                return result;
            }
        }

        // Wraps the Word application object
        public class WordApplication : WordOrExcelApplication
        {
#pragma warning disable 1591
            /// <summary>
            /// Values are cast to int and passed to Word's SaveAs as its file format argument;
            /// wdFormatEncodedText and wdFormatUnicodeText share the value 7, so the two cannot be
            /// told apart once converted.
            /// </summary>
            public enum WdSaveFormat
            {
                wdFormatDocument = 0,
                wdFormatDOSText = 4,
                wdFormatDOSTextLineBreaks = 5,
                wdFormatEncodedText = 7,
                wdFormatFilteredHTML = 10,
                wdFormatHTML = 8,
                wdFormatRTF = 6,
                wdFormatTemplate = 1,
                wdFormatText = 2,
                wdFormatTextLineBreaks = 3,
                wdFormatUnicodeText = 7,
                wdFormatWebArchive = 9,
                wdFormatXML = 11
            }
#pragma warning restore 1591

            /// <summary>
            /// Window handles are carried as int here; a zero result means no window was found and
            /// is checked before SetForegroundWindow is called.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindow")]
            private static extern int FindWindow(string className, string windowName);

            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
            private static extern void SetForegroundWindow(int handler);
            

            /// <summary>
            /// As with Excel, any failure to create Word or to read its Documents collection is
            /// logged and rethrown as OfficeNotInstalledException.
            /// </summary>
            public WordApplication()
            {
                try
                {
                    init("Word.Application", "Documents");
                }
                catch (Exception exc)
                {
                    string msg = "Problem accessing Microsoft Word; is Office installed on this system?";
                    Log.Error(msg, exc);
                    throw new OfficeNotInstalledException(msg, exc);
                }
            }

            // map for Close method
            // Close all documents.
            public void Close()
            {
                // Three Missing arguments leave SaveChanges and the other options at Word's
                // defaults; the call goes to the Documents collection rather than the current doc,
                // and the doc field is left unchanged.
                object[] parameters = new object[] { missing, missing, missing };
                docsCollectionType.InvokeMember("Close", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, docsCollection, parameters);

            }

            // Overload. 
            public void Close(bool Save)
            {
                // Closes only the current document; Save becomes Word's SaveChanges argument, and
                // false discards unsaved changes.
                object[] parameters = new object[] { Save, missing, missing };

                docType.InvokeMember("Close", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, doc, parameters);
            }

            // map for documents.Item method (wordDocumentsObj.Item(1);)
            public object GetDocumentItem(int index)
            {
                // index is passed unchanged to the collection's Item member, and the document
                // object is returned as it is, without updating doc or docType.
                object[] parameters = new object[] { index };
                return docsCollectionType.InvokeMember("Item", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, docsCollection, parameters);

            }

            /// <summary>Saves the current document as HTML.</summary>
            /// <param name="fname">The name of the file.</param>
            public void SaveAsHtml(string fname)
            {
                try
                {
                    // Filtered HTML is tried first; if Word raises any error for that format, the
                    // same file is saved again as full HTML, and an error from that second attempt
                    // propagates.
                    SaveAs(fname, WdSaveFormat.wdFormatFilteredHTML);
                }
                catch
                {
                    SaveAs(fname, WdSaveFormat.wdFormatHTML);
                }
            }

            /// <summary>Saves the current document as RTF.</summary>
            /// <param name="fname">The name of the file.</param>
            public void SaveAsRtf(string fname)
            {
                SaveAs(fname, WdSaveFormat.wdFormatRTF);
            }

            // Overload.
            public void SaveAs(string fname, WdSaveFormat format)
            {
                // Acts on the current doc, so Open must have succeeded first; the enum is
                // converted to its integer value, for example wdFormatRTF becomes 6.
                object[] parameters = new object[] { fname, (int)format };
                doc.GetType().InvokeMember("SaveAs", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, doc, parameters);
            }

            /// <summary>Opens an existing file.</summary>
            /// <param name="fname">The name of the file to be opened.</param>
            /// <param name="readOnly">Determines the read back only.</param>
            /// <param name="visible">Determines the visibility of the application.</param>
            public void Open(string fname, bool readOnly, bool visible)
            {
                // Arguments are positional in Documents.Open order, with FileName first, ReadOnly
                // third and Visible twelfth; Missing keeps Word's defaults for the other nine.
                object[] parameters = new object[]{							
													  fname,				
													  missing,				
													  readOnly,				
													  missing,				
													  missing,				
													  missing,				
													  missing,				
													  missing,				
													  missing,				
													  missing,				
													  missing,				
													  visible};				

                doc = docsCollectionType.InvokeMember("Open", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, docsCollection, parameters);

                // docType is refreshed for every opened document; Print and Close(bool) use it,
                // and they and SaveAs act on this doc until the next Open replaces it.
                docType = doc.GetType();

                // A hidden open leaves the application's visibility and window state untouched and
                // does not activate or bring forward anything.
                if (visible)
                {
                    SetBoolean(app, "Visible", true);
                    app.GetType().InvokeMember("WindowState", BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty, null, app, new object[] { WindowState });

                    docType.InvokeMember("Activate", BindingFlags.InvokeMethod, null, doc, null);

                    // SetForegroundWindow
                    int iHandle = Environment.OSVersion.Platform == PlatformID.Win32NT ? FindWindow("OpusApp", null) : 0;
                    // The foreground call is made only on Windows NT platforms where a window with
                    // class name OpusApp was found, and it is skipped when the requested state is
                    // minimized.
                    if (iHandle != 0 && WindowState != WdWindowState.wdWindowStateMinimize)
                        SetForegroundWindow(iHandle);

                }

            }

            public void Print(bool PrintOnBackground)
            {
                // Print needs a document opened through Open; without one it fails with this
                // exception before any COM call is made.
                if (doc == null)
                    throw new System.ApplicationException("Cannot execute Print command because cannot get active document!");

                object[] paraments = new object[] { PrintOnBackground };

                // Reads the type from doc again instead of relying on the cached docType, then
                // calls PrintOut with the single Background argument.
                docType = doc.GetType();
                docType.InvokeMember("PrintOut", BindingFlags.InvokeMethod, null, doc, paraments);

            }
        }

        // Open Office Detection and verification
        public class OpenOfficeDetection
        {
            /// <summary>
            /// DetectedInstallation never throws this; it reports a missing or older installation
            /// by returning false.
            /// </summary>
            public class OpenOfficeException : Exception
            {
                public OpenOfficeException()
                    : base("You need Open Office 3.1 or later to be installed in your system") { }

            }

            /// <summary>
            /// Returns true only when the highest version among the subkey names of the
            /// OpenOffice.org registry key is at least 3.1; a missing key gives false.
            /// </summary>
            static public bool DetectedInstallation()
            {
                RegistryKey SoftwareRoot = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\OpenOffice.org\OpenOffice.org\");
                if (SoftwareRoot == null)
                    return false;
                else
                {
                    double iVersion = 0;
                    foreach (string subKeyName in SoftwareRoot.GetSubKeyNames())
                    {
                        double iSubVersion = -1;
                        // TryParse sets iSubVersion to 0 when a name is not a number, so such
                        // subkeys never raise the maximum; for subkeys "2.4" and "3.2" the maximum
                        // becomes 3.2 and the method returns true, while "3.0" alone returns
                        // false.
                        double.TryParse(subKeyName, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out iSubVersion);
                        iVersion = iSubVersion > iVersion ? iSubVersion : iVersion;
                    }
                    // The key is closed only on this path; when OpenSubKey returns null there is
                    // nothing to close.
                    SoftwareRoot.Close();
                    return iVersion >= 3.1 ? true : false;
                }
            }
        }

        // Window state of the Word or Excel application
        public enum WdWindowState
        {
            /// <summary>
            /// The Open methods assign these values unchanged to the application's WindowState
            /// property; Normal, as value 0, is also what an unset WindowState holds.
            /// </summary>
            wdWindowStateNormal = 0,
            wdWindowStateMaximize = 1,
            wdWindowStateMinimize = 2
        }
    }
}
