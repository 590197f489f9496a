using System;
using System.IO;
using uno;
using unoidl.com.sun.star.awt;
using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.frame;
using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.uno;
using unoidl.com.sun.star.view;
using unoidl.com.sun.star.util;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Microsoft.Win32;
using System.Diagnostics;
using System.Globalization;

namespace Norvedex.Common.Reporting.EmbeddedOO
{
    /// <summary>
    /// contains helper methods and attributes 
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// defining the export formats allowed
        /// </summary>

        #region exportFormats

        public enum ExportFormat
        {
            /// <summary>
            /// Each value needs an entry in ExportFormats; SaveDocument looks the filter name up
            /// there and throws KeyNotFoundException for a value without one.
            /// </summary>
            Html,
            Pdf,
            Doc,
            Rtf
        };

        //setting the openoffice format types to be used by the export method
        public static readonly Dictionary<ExportFormat, string> ExportFormats = new Dictionary<ExportFormat, string>
        {
            {ExportFormat.Html, "HTML (StarWriter)"},
            {ExportFormat.Pdf, "writer_pdf_Export" },
            {ExportFormat.Doc, "swriter: MS Word 97" },
            {ExportFormat.Rtf, "Rich Text Format" }
        };

        #endregion

        #region file

        /// <summary>
        /// Wraps the value in an Any typed by its runtime type; uValue must not be null, since
        /// GetType is called on it.
        /// </summary>
        internal static PropertyValue MakePropertyValue(string cName, object uValue)
        {
            return new PropertyValue { Name = cName, Value = new Any(uValue.GetType(), uValue) };
        }

        #endregion

        /// <summary>
        /// converts a local file path to OpenOffice appropiate path string 
        /// </summary>
        /// <param name="file"> the file you want to convert2 </param>
        /// <returns>the OpenOffice valid string </returns>
        internal static string PathConverter(string file)
        {
            if (string.IsNullOrEmpty(file)) return "private:factory/swriter";
            else
            {
                file = file.Replace("\\", "/");
                return "file:///" + file;
            }
        }

        /// <summary>
        /// a method that wraps the functionality to export a given document to various
        /// file formats using OpenOffice libraries, the methods calls are hardcoded 
        /// and no external dependenchy (libraries) are needed
        /// </summary>
        /// <param name="source">the filepath of the original document</param>
        /// <param name="output">the filepath of the output document</param>
        /// <param name="format">the conversion output format</param>
        #region Exporter

        public static void Exporter(string source, string output, ExportFormat format)
        {
            //getting the component context
            XComponentContext oContext = uno.util.Bootstrap.bootstrap();

            //retrieving the service for working with openoffice library
            XMultiServiceFactory oServiceManager = (XMultiServiceFactory)oContext.getServiceManager();

            //retrieving the component loader that enables the loading of existings doc
            XComponentLoader oComponentLoader = (XComponentLoader)
                                                        oServiceManager.createInstance("com.sun.star.frame.Desktop");

            //opening the openoffice document in background
            XComponent oComponent = oComponentLoader.loadComponentFromURL(PathConverter(source), "_blank", 0,
                new PropertyValue[] {MakePropertyValue("Hidden", true)});

            //saving the document to a given format @output
            SaveDocument(oComponent, output, format);

            //disposing or closing the document object (removing unmanaged resources
            XCloseable closer = oComponent as XCloseable;
            // With false, a veto from a close listener ends in an exception instead of handing
            // ownership over. A document without XCloseable can only be disposed.
            if (closer != null)
            {
                //preffered way of closing the document.
                closer.close(false);
            }
            else
            {
                // no ownership at this document - so we cannot close the document.
                // Let's dispose it.
                oComponent.dispose();
            }
        }

        /// <summary>
        /// opens a given file 
        /// </summary>
        /// <param name="source">file path</param>
        public static void OpenFile(string source)
        {
            //getting the component context
            XComponentContext oContext = uno.util.Bootstrap.bootstrap();

            //retrieving the service for working with openoffice library
            XMultiServiceFactory oServiceManager = (XMultiServiceFactory)oContext.getServiceManager();

            //retrieving the component loader that enables the loading of existings doc
            XComponentLoader oComponentLoader = (XComponentLoader)
                                                    oServiceManager.createInstance("com.sun.star.frame.Desktop");
            //opening the openoffice document in background
            XComponent oComponent = oComponentLoader.loadComponentFromURL(PathConverter(source), "_blank", 0, new PropertyValue[0]);
        }

        /// <summary>
        /// saves the document using the desired format
        /// </summary>
        /// <param name="document">the object representation of the document to save</param>
        /// <param name="url">the file path</param>
        /// <param name="format"> the output desired format</param>
        internal static void SaveDocument(XComponent document, string url, ExportFormat format)
        {

            // For HTML these hold the requested file name and folder; for other formats they stay
            // null and are never read.
            string filename = null;
            DirectoryInfo dirInfo = null;
            if (format == ExportFormat.Html)
            {
                filename = Path.GetFileName(url);
                dirInfo = new DirectoryInfo(Path.GetDirectoryName(url));
                // HTML is first stored inside a subfolder named after the file plus _files, so the
                // images the filter writes beside the page land there. Example: C:\out\r.html is
                // stored as C:\out\r_files\r.html. CreateSubdirectory also succeeds when the
                // folder exists.
                url = Path.Combine(dirInfo.CreateSubdirectory(Path.GetFileNameWithoutExtension(url) + "_files").
                        FullName, filename);
            }

            //setting the properties to the save method
            PropertyValue[] sProperties = new PropertyValue[2];
            // Overwrite lets storeToURL replace an existing file at the target.
            sProperties[0] = new PropertyValue();
            sProperties[0].Name = "Overwrite";
            sProperties[0].Value = new Any(true);

            //setting the output conversion format
            sProperties[1] = MakePropertyValue("FilterName", ExportFormats[format]);

            //downcasting document object
            XStorable storable = document as XStorable;

            //saving the document to url
            storable.storeToURL(PathConverter(url), sProperties);

            //needed if output to an html file (encodes the images as diferent objects)
            if (format == ExportFormat.Html)
            {
                //reading the content of the xfile system.
                StringBuilder content = new StringBuilder(File.ReadAllText(url));
                // Every other file in the subfolder gets its bare name prefixed with r_files/
                // wherever it occurs in the page text, not only in links, so references resolve
                // from C:\out. The stored copy is deleted after its text was read, and the
                // rewritten page goes to the requested path.
                DirectoryInfo dirInfo2 = new DirectoryInfo(Path.GetDirectoryName(url));
                //searching the directory for the related files
                foreach (FileInfo item in dirInfo2.GetFiles())
                {
                    //replace all file contents related with the file name.
                    if (item.Name != filename)
                        content.Replace(item.Name, Path.GetFileNameWithoutExtension(filename) + "_files/" + item.Name);
                    else
                        File.Delete(url);
                }

                //rewriting the contents to the desired output
                File.WriteAllText(Path.Combine(dirInfo.FullName, filename), content.ToString());

            }
        }

        #endregion

        /// <summary>
        /// printes the document in a given source (works with multiple documents as a list of strings)
        /// </summary>
        /// <param name="sources">list of strings to </param>
        #region Print
        public static void Print(List<string> sources)
        {
            // Prints each path in list order, each with its own load, print and close; a null list
            // throws before anything is printed.
            foreach (string x in sources)
                Print(x);
        }

        /// <summary>
        /// Loads the file hidden, prints it with default settings and then closes it.
        /// </summary>
        public static void Print(string source)
        {
            //getting the component context
            XComponentContext oContext = uno.util.Bootstrap.bootstrap();

            //retrieving the service for working with openoffice library
            XMultiServiceFactory oServiceManager = (XMultiServiceFactory)oContext.getServiceManager();

            //retrieving the component loader that enables the loading of existings doc
            XComponentLoader oComponentLoader = (XComponentLoader)
                                                    oServiceManager.createInstance("com.sun.star.frame.Desktop");
            //opening the openoffice document in background without being seen
            XComponent oComponent =
                oComponentLoader.loadComponentFromURL(PathConverter(source), "_blank", 0, new PropertyValue[] { MakePropertyValue("Hidden", true) });

            //downcasting component for printing capabilities
            XPrintable oPrinter = oComponent as XPrintable;
            //printing the document
            oPrinter.print(new PropertyValue[0]);

            //disposing the printed document
            bool bDispose = true;
            // Makes one close or dispose attempt; close passes ownership to a vetoing listener, which
            // closes the document when it is done, and any exception is swallowed and ends the loop.
            while (bDispose)
            {
                try
                {
                    XCloseable closer = oComponent as XCloseable;
                    if (closer != null)
                    {
                        // preferred way of closing the document.
                        closer.close(true);
                    }
                    else
                    {
                        // no ownership at this document - cannot close it.
                        // Let's dispose it to avoid a memory leak....
                        oComponent.dispose();
                    }
                    bDispose = false;
                }
                catch (System.Exception)
                {
                    bDispose = false;
                }
            }
        }
        #endregion

        #region Reflexion Wrapper Methods
        //	wrapper methods for cross-dependency reseanns
        //

        /// <summary>
        /// a method that wraps the functionality to export a given document to various
        /// file formats using OpenOffice libraries
        /// </summary>
        /// <param name="source">the filepath of the original document</param>
        /// <param name="output">the filepath of the output document</param>
        /// <param name="format">the conversion output format</param>
        #region Reflection Exporter
        public static void ExportByReflexion(string source, string output, ExportFormat format)
        {
            //creating the service manger
            Type oServiceManagerType = Type.GetTypeFromProgID("com.sun.star.ServiceManager", true);

            //creating the servide manager type based in the assemblie related with it
            object oServiceManager = Activator.CreateInstance(oServiceManagerType);

            //creating the component loader by calling the attributes of the service manager
            object oComponentLoader = Invoke(oServiceManager, "createinstance", BindingFlags.InvokeMethod,
                new object[] { "com.sun.star.frame.Desktop" });

            //loading the document by calling the component loader
            object oComponent = Invoke(oComponentLoader, "loadComponentFromUrl", BindingFlags.InvokeMethod, new object[] { PathConverter(source), "_blank", 0,
                new object[] { CreatePropertyValue(oServiceManager, "Hidden", true) }});

            //saving to the output format
            SaveDocumentByReflection(oServiceManager, oComponent, output, format);

            //If document has a controller object => it has a frame and must be closed
            if (oComponent.GetType().GetMethod("close") != null)
            {
                // Closes with false, the same ownership rule as Exporter, when the runtime type
                // exposes close; otherwise the document is disposed.
                Invoke(oComponent, "close", BindingFlags.InvokeMethod, new object[] { false });
            }
            //closing the document
            else
            {
                Invoke(oComponent, "dispose", BindingFlags.InvokeMethod, new object[] { });
            }
        }

        /// <summary>
        /// Late-bound counterpart of OpenFile: reaches the office through the COM registration of
        /// its service manager and loads without the Hidden property, leaving the document open.
        /// </summary>
        public static void OpenFileByReflection(string source)
        {
            #region openingFiles
            //creating the service manger
            Type oServiceManagerType = Type.GetTypeFromProgID("com.sun.star.ServiceManager", true);

            //creating the servide manager type based in the assemblie related with it
            object oServiceManager = Activator.CreateInstance(oServiceManagerType);

            //creating the component loader by calling the attributes of the service manager
            object oComponentLoader = Invoke(oServiceManager, "createinstance", BindingFlags.InvokeMethod,
                new object[] { "com.sun.star.frame.Desktop" });

            //loading the document by calling the component loader
            object oComponent = Invoke(oComponentLoader, "loadComponentFromUrl", BindingFlags.InvokeMethod, new object[] { PathConverter(source), "_blank", 0,
                new object[] {} });
            #endregion
        }

        /// <summary>
        /// a wrapper method to save the documens by using reflextion 
        /// </summary>
        /// <param name="oServiceManager">object reference to the serviceManager of openoffice</param>
        /// <param name="oComponent">object reference to the component of openoffice</param>
        /// <param name="url">the file path</param>
        /// <param name="format"> the output desired format</param>
        internal static void SaveDocumentByReflection(object oServiceManager, object oComponent, string url, ExportFormat format)
        {
            // Same subfolder and link rewriting as SaveDocument, with the UNO calls made through
            // reflection.
            string filename = null;
            DirectoryInfo dirInfo = null;
            if (format == ExportFormat.Html)
            {
                filename = Path.GetFileName(url);
                dirInfo = new DirectoryInfo(Path.GetDirectoryName(url));
                url = Path.Combine(dirInfo.CreateSubdirectory(Path.GetFileNameWithoutExtension(url) + "_files").
                        FullName, filename);
            }
            //setting the properties to the save method
            object[] sProperties = new object[2];
            // Argument list for storeToUrl: the target URL, then one array holding both property
            // structs.
            sProperties[0] = PathConverter(url);
            sProperties[1] = new object[]{
                                        //creating the ovewrite options
                                        CreatePropertyValue(oServiceManager, "Overwrite", true),
                                        //creating the output format options
                                        CreatePropertyValue(oServiceManager, "FilterName", ExportFormats[format])
                                        };

            //saving the document to url
            Invoke(oComponent, "storeToUrl", BindingFlags.InvokeMethod, sProperties);


            //needed if output to an html file (encodes the images as diferent objects)
            if (format == ExportFormat.Html)
            {
                StringBuilder content = new StringBuilder(File.ReadAllText(url));

                DirectoryInfo dirInfo2 = new DirectoryInfo(Path.GetDirectoryName(url));
                foreach (FileInfo item in dirInfo2.GetFiles())
                {
                    if (item.Name != filename)
                        content.Replace(item.Name, Path.GetFileNameWithoutExtension(filename) + "_files/" + item.Name);
                    else
                        File.Delete(url);
                }

                File.WriteAllText(Path.Combine(dirInfo.FullName, filename), content.ToString());
            }

        }

        /// <summary>
        /// creates a property value struct for a invoking any assembly by reflection 
        /// </summary>
        /// <param name="serviceManager">object reference of the related ServiceManager</param>
        /// <param name="name"> the name of the parameter</param>
        /// <param name="value">object reference of the oppenoffice document component</param>
        /// <returns>the struct with the appropiate parameters</returns>
        private static object CreatePropertyValue(object serviceManager, string name, object value)
        {
            // The struct is obtained from the service manager through Bridge_GetStruct and then
            // filled field by field by name.
            object struc = Invoke(serviceManager, "Bridge_GetStruct", BindingFlags.GetProperty | BindingFlags.CreateInstance, new object[] { "com.sun.star.beans.PropertyValue" });
            Invoke(struc, "Name", BindingFlags.SetProperty, new object[] { name });
            Invoke(struc, "Value", BindingFlags.SetProperty, new object[] { value });
            return struc;
        }

        /// <summary>
        /// method for executing methods into assemblies by using reflection
        /// </summary>
        /// <param name="obj">the object reference did an assembly</param>
        /// <param name="method">the name of the method you you want to invoke</param>
        /// <param name="binding">the flags you want to use for your object</param>
        /// <param name="par">array of objects with the desired parameters</param>
        /// <returns>returns the method invoked</returns>
        private static object Invoke(object obj, string method, BindingFlags binding, params object[] par)
        {
            // obj must not be null. Exceptions thrown by the invoked member arrive wrapped in
            // TargetInvocationException.
            return obj.GetType().InvokeMember(method, binding, null, obj, par);
        }

        #endregion
        #endregion

        #region ApplicationAutomation

        /// <summary>
        /// Member names become executable names, so each must match a program file in the office
        /// folder; swriter gives swriter.exe.
        /// </summary>
        public enum OOApplications { swriter, scalc, sdraw, simpress, smath };

        public static void OpenWith(string source, OOApplications app)
        {
            //retrieving the OpenOffice installation path
            RegistryKey keyapp = Registry.LocalMachine.OpenSubKey("SOFTWARE\\OpenOffice.org\\OpenOffice.org\\");

            double version = 0;
            string versionKey = null;
            //checking for if the OpenOffice installation is not present in the computer
            if (keyapp == null)
            {
                // Thrown when the office registry key is missing entirely.
                throw new ReportUtils.OpenOfficeDetection.OpenOfficeException();
            }

            //checking if more that one version is installed is the computer
            foreach (string value in keyapp.GetSubKeyNames())
            {
                // Subkey names are parsed as numbers with the invariant culture; a name that does
                // not parse counts as 0, and the largest value wins. Example: subkeys 2.4 and 3
                // select 3.
                double parsedVersion = -1;
                double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedVersion);
                if (parsedVersion > version)
                    versionKey = value;
                version = parsedVersion > version ? parsedVersion : version;
            }

            //opening the key with the highest version number
            RegistryKey subkeyapp = keyapp.OpenSubKey(versionKey ?? version.ToString());
            // The subkey is opened before the parent key is closed.
            keyapp.Close();

            //bulding the program string to executr the OpenOffice API
            string ruta = Path.GetDirectoryName(subkeyapp.GetValue("Path").ToString());

            // Quotes are stripped from the path and the whole path wrapped in one pair, so spaces
            // stay inside a single argument; a null source passes an empty quoted argument.
            // GetDirectoryName drops the last segment of the Path value.
            Process.Start(Path.Combine(ruta, app + ".exe"), "\"" + (source ?? string.Empty).Replace("\"", string.Empty) + "\"");

        }

        #endregion
    }
}
