using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Norvedex.Common.Interop
{
    /// <summary>
    /// Result of CreateProcess; only the process id is filled in.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PROCESS_INFORMATION
    {
        public int dwProcessId;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct STARTUPINFO
    {
        public int cb;
    }

    /// <summary>
    /// Kernel32 calls, written with their managed equivalents so that they also work under Mono.
    /// </summary>
    public static class Win32
    {
        /// <summary>
        /// High-resolution tick count (Stopwatch.GetTimestamp uses QueryPerformanceCounter on Windows).
        /// </summary>
        public static long QueryPerformanceCounter()
        {
            return Stopwatch.GetTimestamp();
        }

        /// <summary>
        /// Starts applicationName with the arguments that follow the program name in commandLine.
        /// Only the program, arguments and working directory are used; the handles stay zero.
        /// </summary>
        public static bool CreateProcess(string applicationName, string commandLine, IntPtr processAttributes, IntPtr threadAttributes,
            bool inheritHandles, uint creationFlags, IntPtr environment, string currentDirectory, ref STARTUPINFO startupInfo,
            ref PROCESS_INFORMATION processInformation)
        {
            string args = commandLine ?? "";
            string quoted = "\"" + applicationName + "\"";
            if (args.StartsWith(quoted))
                args = args.Substring(quoted.Length);
            else if (args.StartsWith(applicationName))
                args = args.Substring(applicationName.Length);
            var info = new ProcessStartInfo(applicationName, args.Trim()) { UseShellExecute = false };
            if (!string.IsNullOrEmpty(currentDirectory))
                info.WorkingDirectory = currentDirectory;
            try
            {
                using (Process p = Process.Start(info))
                    processInformation.dwProcessId = p.Id;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
