using System;

namespace Norvedex.Common
{
    /// <summary>
    /// Kind of program that configures logging; picks the default log4net configuration.
    /// </summary>
    public enum ApplicationCategory
    {
        WebApp,
        ConsoleApp,
        WindowsApp,
        WindowsService,
        UnitTest,
        Plugin,
        Installer,
        PMS,
        Server,
        JobService,
        Tools
    }

    /// <summary>
    /// Trace switch of CommonSettings.TraceLevel; stored by name and read back with Enum.Parse.
    /// </summary>
    public enum TraceLevels
    {
        None,
        Off,
        On,
        Verbose
    }

    public enum SortDirection
    {
        Ascending,
        Descending
    }

    /// <summary>
    /// Card brands as flags, so a set of accepted brands can be tested with &amp;.
    /// </summary>
    [Flags]
    public enum CreditCardType
    {
        Unknown = 1,
        Amex = 2,
        MasterCard = 4,
        VISA = 8,
        DinersClub = 16,
        enRoute = 32,
        Discover = 64,
        JCB = 128,
        All = Unknown | Amex | MasterCard | VISA | DinersClub | enRoute | Discover | JCB
    }

    public enum PaymentFrequency
    {
        Monthly,
        Yearly
    }

    public enum DirectoryInfoCompareByOptions
    {
        DirectoryName,
        LastWriteTime
    }

    public enum FileInfoCompareByOptions
    {
        FileName,
        LastWriteTime,
        Length
    }

    /// <summary>
    /// Image formats accepted for uploads. The names give the file extensions. Jpg is the spelling
    /// the business layer uses for the same format as JPG.
    /// </summary>
    public enum SupportedImageType
    {
        GIF,
        JPG,
        Jpg = JPG
    }

    /// <summary>
    /// Names of the events that EventMonitor counts.
    /// </summary>
    public enum ExceptionEvent
    {
        Global
    }
}
