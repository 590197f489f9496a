/*
 * Works out at startup whether a report preview can be shown. It also builds a shared ZipUS object
 * from an embedded compressed resource. VerifyDsoFramer first tries to create the DsoFramer COM
 * control by its CLSID. If that fails, it unpacks the control from a bzip2 resource into the
 * system directory, registers it through its DllRegisterServer export and tries again. It then
 * checks that Word can be started. The outcome is kept in _hasDsoFramer, which
 * ReportPreviewAvailable reads, so VerifyDsoFramer has to run first or preview is reported as
 * unavailable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;

using Norvedex.Common;
using Norvedex.Common.Data;
using ICSharpCode.SharpZipLib.BZip2;
using Norvedex.Pms.Business;
using Norvedex.Pms.ImmediateJobs;

namespace Norvedex.Pms.Client
{    
	internal static class Globals
	{
        /// <summary>
        /// Created once in the static constructor from the embedded us2.txt.bz2 resource and shared
        /// for the life of the process.
        /// </summary>
        public static ZipUS ZipUS;

        // Hook for function in Kernel32.dll
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern IntPtr LoadLibrary(string lpFileName);
        /// <summary>
        /// GetProcAddress takes export names only as ANSI strings, so this import uses
        /// CharSet.Ansi, unlike LoadLibrary.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool FreeLibrary(IntPtr hModule);
        
        //----------------------------------------------------------------------
        public static void Init()
		{
		}

        //--------------------------------------------------------
        static Globals()
        {
            // Globals has an explicit static constructor, so this runs once, before any member of
            // Globals is first used; calling the empty Init is enough to make it run.
            ZipUS = new ZipUS(Assembly.GetExecutingAssembly().
                GetManifestResourceStream("Norvedex.Pms.Client.Resources.us2.txt.bz2"));
        }

        //-------------------------------------------------------------------
        private static bool DoVerifyDsoFramer()
        {
            Log.Debug("In DoVerifyDsoFramer");

            try
            {
                // The DsoFramer control's CLSID is looked up under HKCR\CLSID in its braced "B"
                // form.
                Guid guid = new Guid("{00460182-9e5e-11d5-b7c8-b8269041dd57}");
                Log.Debug("Constructing Type from CLSID " + guid.ToString());
                // An unregistered CLSID comes back as null; CreateInstance then throws on null, so an
                // unregistered control still ends in the catch and a false result.
                Type tFramerControl = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLSID\\" + guid.ToString("B")) == null ? null : Type.GetTypeFromCLSID(guid, false);
                Log.Debug("Calling Activator.CreateInstance");
                // The instance is created only to prove the control can be activated, and is
                // released at once.
                object obj = Activator.CreateInstance(tFramerControl);

                Log.Debug("Calling InteropServices to release the COM object");
                // Releases the runtime callable wrapper so the test instance does not stay alive
                // until garbage collection.
                Marshal.ReleaseComObject(obj);
            }
            catch (Exception e)
            {
                Log.Error("DoVerifyDsoFramer is returning false because the test failed with exception: " + e.ToString());
                return false;
            }

            Log.Debug("DoVerifyDsoFramer was able to create the object!");
            return true;
        }
        // There are three possible outcomes to this VerifyDsoFramer routine:
        // 1)   DsoFramer can't be found/instantiated on the client machine.
        // 2)   DsoFramer is located but MS Word is not installed. The Report Viewer will not be available.
        // 3)   Report viewer is working 
public static void VerifyDsoFramer()
{
    Log.Debug("VerifyDsoFramer is trying to create the com object");

    bool foundCOM = DoVerifyDsoFramer();
    if (foundCOM)
    {
        _hasDsoFramer = true;
        Log.Debug("VerifyDsoFramer confirmed on first try that DsoFramer is available");
    }
    else
    {
        Log.Debug("DoVerifyDsoFramer returned false. try installing");
        // The result of the install is not used here; the second DoVerifyDsoFramer call alone sets
        // the flag.
        InstallDsoFramer();

        Log.Debug("Installation finished - let's try another verification...");
        _hasDsoFramer = DoVerifyDsoFramer();
        Log.Debug("DoVerifyDsoFramer returned " + _hasDsoFramer);
    }

    // Check to see if MS Word is installed - if it's not, disable the Report Viewer.
    if (_hasDsoFramer)
    {
        try
        {
            // A Word application is created and disposed straight away to prove Word automation
            // works; any exception turns preview off.
            using (new Norvedex.Common.Reporting.ReportUtils.WordApplication())
            {
                Log.Debug("Word application was created with no exceptions");
            }
        }
        catch (Exception e)
        {
            Log.Error("Resetting _hasDsoFramer to 'false' because WordApplication failed to create with exception: " + e.ToString());
            _hasDsoFramer = false;
        }
    }
    else
        Log.Debug("Skipping MS Word verification because DSOFramer is not installed.");
}

public static bool ReportPreviewAvailable
{
    get
    {
        // When OpenOffice is enabled, only its installation is checked and the DsoFramer flag is
        // ignored; otherwise the flag must be true.
        if (Session.State.Server.EnableOpenOffice)
        {
            if (!Norvedex.Common.Reporting.ReportUtils.OpenOfficeDetection.DetectedInstallation())
                return false;
        }
        else
        {
            if (!_hasDsoFramer)
                return false;
        }

        // The server's meta attributes are fetched on every read of this property, and the
        // PreviewEmailEnabled setting then makes the final decision.
        MetaAttributeCollection attrs = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, new MetaCategory[] { MetaCategory.PropertySettings, MetaCategory.AutoEmailSettings, MetaCategory.AutoEmailSettings }));
        return attrs.ByCategoryByName[MetaCategory.PropertySettings]["PreviewEmailEnabled"].BoolValue;
    }
}

//---------------------------------------------------------------
private static bool _hasDsoFramer = false;

/// <summary>
/// Returns true only when the control was written out and its DllRegisterServer export was found
/// and called; any exception is logged and gives false.
/// </summary>
public static bool InstallDsoFramer()
{
    Log.Debug("In InstallDsoFramer");

    try
    {
        // Writing into the system directory needs write rights there; without them File.Create
        // throws and the catch reports failure.
        string dsoframerFileName = Path.Combine(Environment.SystemDirectory, "dsoframer.ocx");       
        Log.Debug("InstallDsoFramer is creating a Zip input stream Norvedex.Pms.Client.Resources.dsoframer.ocx.bz2 from the asembly resource.");
        // Unpacks the bzip2-compressed OCX embedded in this assembly.
        BZip2InputStream inputStream = new BZip2InputStream(Assembly.GetExecutingAssembly().
            GetManifestResourceStream("Norvedex.Pms.Client.Resources.dsoframer.ocx.bz2"));
        Log.Debug("InstallDsoFramer is opening for write the target file: " + dsoframerFileName);
        int totalBytes = 0;

        // File.Create truncates any existing file, so no trailing bytes from an older copy remain.
        using (FileStream fileStream = File.Create(dsoframerFileName))
        {
            while (true)
            {
                // Copies one byte at a time until ReadByte returns -1 at the end of the stream,
                // counting the bytes for the log.
                int next = inputStream.ReadByte();
                if (next == -1)
                    break;

                fileStream.WriteByte((byte)next);
                totalBytes++;
            }
            Log.Debug("InstallDsoFramer has written " + totalBytes + " to the target file.");
        }

        inputStream.Close();
        
        Log.Debug("Stream is closed. Loading the library...");
        IntPtr dllHandle = LoadLibrary(dsoframerFileName);

        Log.Debug("Library is loaded. Locating the entry point to DllRegisterServer...");
        IntPtr fnPtr = GetProcAddress(dllHandle, "DllRegisterServer");
        if (fnPtr == IntPtr.Zero)
        {
            Log.Debug("Entry point not found! Ubnormal exit :(");
            return false;
        }
        Log.Debug("Entry point found. Creating the invoker...");

        // Turns the raw export address into a delegate that can be called from managed code.
        DllRegisterServerInvoker invoker = (DllRegisterServerInvoker)
            Marshal.GetDelegateForFunctionPointer(fnPtr, typeof(DllRegisterServerInvoker));
        Log.Debug("Invoker constructed. Calling it");
        // Registers the control's COM classes; the follow-up DoVerifyDsoFramer shows whether this
        // worked.
        invoker();
        Log.Debug("Invoker call completed. Releasing the library...");
        // The registration stays in the registry after this, so the library does not need to stay
        // loaded.
        FreeLibrary(dllHandle);
        Log.Debug("DsoFramer successfully installed!");
        return true;
    }
    catch (Exception e)
    {
        Log.Error("DsoFramer failed to install because of exception: " + e.ToString());
        return false;
    }
}

/// <summary>
/// Matches DllRegisterServer's signature: no arguments, and an HRESULT returned as int.
/// </summary>
private delegate int DllRegisterServerInvoker();
	}
}
