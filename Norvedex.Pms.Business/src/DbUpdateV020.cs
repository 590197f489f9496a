using System;
using System.Data;
using Norvedex;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV020 : DbUpdateBase
    {
        public DbUpdateV020(int schemaVersion) : base(schemaVersion)
        { }

        /// <summary>
        /// Applies only to databases with a demo or null activation key (see DbHelper.IsDemoDatabase)
        /// or whose company has the IsFirstUppercase flag set (see Company.IsFirstUppercase).
        /// If the MaxDaysToDeposit distribution setting is below 14 it is set to 351, and if the
        /// DataImported history date is older than 14 days it is moved to 14 days ago.
        /// </summary>
        /// <param name="stateToken"></param>
        /// <param name="trans"></param>
        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {            
            Company company = Company.Get();
            // Only demo databases or companies flagged IsFirstUppercase are changed; all others
            // pass through untouched.
            if (DbHelper.IsDemoDatabase(company.ActivationKey) || company.IsFirstUppercase)
            {
                decimal currentLastScheduleNotification = Db.SelectDecimal("select NumberValue from MetaAttributes where " +
                        "Category='DistributionSettings' " +
                        "and Name = 'MaxDaysToDeposit'");               
                // Only values below 14 are raised to 351; values of 14 or more are kept as they
                // are.
                if (currentLastScheduleNotification < 14)
                {
                    Db.Run("update MetaAttributes set NumberValue = 351 where Category='DistributionSettings' and Name = 'MaxDaysToDeposit';");
                }

                DateTime currentDataImported = Db.SelectDateTime("select LocalTime from EntityHistory where TableName = 'MetaAttributes' " +
                        "and RecordID in( select ID from MetaAttributes where Category='ServerSettings' and Name = 'DataImported' )");                

                // Clamps the DataImported history time so it is never older than 14 days before
                // now; newer values are left alone.
                if (currentDataImported < DateTime.Now.AddDays(-14))
                {
                    Db.Run("update EntityHistory set LocalTime = getdate() - 14 where TableName = 'MetaAttributes' and " +
                          "RecordID in( select ID from MetaAttributes where Category='ServerSettings' and Name = 'DataImported' );");
                }
            }            
        }
    }
}
