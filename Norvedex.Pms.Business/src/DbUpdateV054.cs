/*
 * Update step that drops one stored procedure if it exists, creates a procedure that rebuilds the
 * indexes of every base table, records a stopped rebuild state as a job setting, and schedules an
 * index rebuild job. Any exception is logged and swallowed, so a failure here does not stop the
 * caller of ApplyUpdate. Statements already run in the transaction are not undone by this code.
 */
using System;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV054 : DbUpdateBase
    {
        public DbUpdateV054(int schemaVersion) : base(schemaVersion) { }

		public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            try
            {
                string cmdText = @"IF EXISTS (SELECT name FROM sysobjects
                WHERE name = 'GetForeignKeyCreationScripts' AND type = 'P')
                BEGIN
                DROP PROCEDURE GetForeignKeyCreationScripts
                END";

                Db.Run(trans, cmdText);

                // CREATE PROCEDURE must be the first statement of its batch, so it runs as a
                // separate command after the drop. DBCC DBREINDEX with an empty index name
                // rebuilds every index on the table, using a fill factor of 90.
                cmdText = @"CREATE PROCEDURE RebuildIndexes AS
                        BEGIN
                        DECLARE @TableName varchar(255) 

                        DECLARE TableCursor CURSOR FOR 
                        SELECT table_name FROM information_schema.tables 
                        WHERE table_type = 'base table' 

                        OPEN TableCursor 

                        FETCH NEXT FROM TableCursor INTO @TableName 
                        WHILE @@FETCH_STATUS = 0 
                        BEGIN 
                        DBCC DBREINDEX(@TableName,' ',90) 
                        FETCH NEXT FROM TableCursor INTO @TableName 
                        END 

                        CLOSE TableCursor 

                        DEALLOCATE TableCursor
                        END";
                Db.Run(trans, cmdText);

                MetaAttribute rebuild = MetaAttribute.New(stateToken);

                rebuild.Category = MetaCategory.JobSettings.ToString();
                rebuild.Name = "RebuildIndexes";
                rebuild.NumberValueInt = 0;
                rebuild.StringValue = RebuildIndexesState.Stopped.ToString();
                rebuild.Save();

                Job job = Job.New(stateToken);
                job.Name = Job.PmsJobs.RebuildDBIndexes.ToString();
                job.Type = Job.JobType.PmsOnly;
                // DateTime.Today is midnight, so the job is due at 02:00 the following day
                // whatever time the update runs.
                job.ExecuteDate = DateTime.Today.AddDays(1).AddHours(2);
                job.Save();
            }
            catch (Exception ex)
            {
                Log.ErrorFormat(ex, "Failed to create DisableEnableNonClusteredIndexes sp");
            }
			
        }
    }
}
