using System;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Values a new database starts with (DbHelper.CreateOrUpdatePmsSettings) and the settings fall
    /// back to when a value is missing (Settings.Server).
    /// </summary>
    public static class Defaults
    {
        public static class Pms
        {
            public static class DbSettings
            {
                // Session IDs are logged only for Oracle (DbInstance); the portal turns it on for itself.
                public static readonly bool LogDbSessionID = false;
            }

            public static class ServerSettings
            {
                /// <summary>
                /// The newest DbUpdateVNNN: the shipped empty database (Schema/Rm.sql) already holds
                /// what V002..V056 add, so ApplyUpdates runs none of them on a new database.
                /// </summary>
                public static readonly int SchemaVersion = 56;

                // "Example: with an interval of 365, max is at least today + 365 days" (DbHelper.SetMinMaxMatrixDate).
                public static readonly int MatrixPopluationIntervalDays = 365;

                // One month of history, as the importers assume when the old data holds no dates.
                public static DateTime MinDateInMatrixes
                {
                    get { return DateTime.Now.AddMonths(-1).Date; }
                }

                public static DateTime MaxDateInMatrixes
                {
                    get { return DateTime.Now.Date.AddDays(MatrixPopluationIntervalDays); }
                }

                public static readonly bool AutoCheckForUpdates = true;

                // No movement in progress (MovementTicket clears the setting to "").
                public static readonly string CurrentMovementTicket = "";

                public static readonly decimal LastUpdateId = 0m;

                // Same as ServerSettings_NorvedexPortalTimeout; nothing reads it yet.
                public static readonly int ProcessTimeoutMS = 120000;

                // DbUpdateV044: "add MachineID required attribute - default to false".
                public static readonly bool CheckMachineIdForPaid = false;

                // The portal account is enabled until the portal reports it disabled (Desktop).
                public static readonly bool PaidEnabled = true;

                // As ServerSettings_PmsLoginRequired false and SettingsStartup's fallbacks.
                public static readonly LoginScreenOption PmsLoginOption = LoginScreenOption.Disabled;

                public static readonly InitialViewOption PmsInitialViewOption = InitialViewOption.CustomerList;
            }

            public static class InitializationSettings
            {
                /// <summary>
                /// One entry per demo scenario (1 to 3, Demo1..3.backup). The maker's demo keys are not
                /// in the repository and none is made here: these placeholders are no activation key
                /// (Activation.DecryptActivationKey refuses them), so the demo choice cannot activate.
                /// </summary>
                public static readonly string[] DemoActivationKeys = { "NO-DEMO-KEY-1", "NO-DEMO-KEY-2", "NO-DEMO-KEY-3" };
            }
        }
    }
}
