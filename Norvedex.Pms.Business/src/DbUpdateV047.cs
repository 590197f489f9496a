/*
 * Schema update that replaces the GetForeignKeyCreationScripts stored procedure. Both statements
 * run through Db.Run inside the supplied transaction. Any exception is logged and swallowed, so
 * ApplyUpdate returns normally even when the procedure was not created.
 */
namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Used to make incremental changes to the database structure
	/// </summary>
	public class DbUpdateV047 : DbUpdateBase
	{
		public DbUpdateV047(int schemaVersion) : base(schemaVersion) { }
		
        public override void ApplyUpdate(StateToken stateToken, System.Data.IDbTransaction trans)
		{
			try 
			{
                // CREATE PROCEDURE fails if the procedure already exists, so any existing copy is
                // dropped first; this lets the update run again on a database that already has it.
                string cmdText="IF EXISTS (SELECT name FROM sysobjects\r\n                WHERE name = 'GetForeignKeyCreationScripts' AND type = 'P')\r\n                BEGIN\r\n                DROP PROCEDURE GetForeignKeyCreationScripts\r\n                END";
                Norvedex.Common.Data.Db.Run(trans,cmdText);
                // Every user table (xtype 'U') is passed to sp_fkeys, which fills #Temp with one
                // row per foreign key column. Distinct key names go into #Temp1. For each key, its
                // columns are read in KEY_SEQ order and joined as bracketed comma lists: a key on
                // A (seq 1) and B (seq 2) gives FTFields "[A],[B]", and the referenced columns are
                // joined the same way. After that column loop, the update and delete rule values
                // from its last fetched row are checked, and a value of 0 appends ON UPDATE
                // CASCADE or ON DELETE CASCADE. The final SELECT returns one ALTER TABLE ... ADD
                // CONSTRAINT ... FOREIGN KEY ... REFERENCES statement per key.
                cmdText="CREATE PROCEDURE GetForeignKeyCreationScripts AS            \r\n                /*\r\n                Stolen from the internet:\r\n                Author : Sam Example\r\n                This procedure is used for Generating Foreign Key script.\r\n                */\r\n\r\n                SET NOCOUNT ON\r\n                DECLARE @FKName NVARCHAR(128)\r\n                DECLARE @FKColumnName NVARCHAR(128)\r\n                DECLARE @PKColumnName NVARCHAR(128)\r\n                DECLARE @fTableName NVARCHAR(128)\r\n                DECLARE @fUpdateRule INT\r\n                DECLARE @fDeleteRule INT\r\n                DECLARE @FieldNames NVARCHAR(500)\r\n\r\n                CREATE TABLE #Temp(\r\n                PKTABLE_QUALIFIER NVARCHAR(128),\r\n                PKTABLE_OWNER NVARCHAR(128),\r\n                PKTABLE_NAME NVARCHAR(128),\r\n                PKCOLUMN_NAME NVARCHAR(128),\r\n                FKTABLE_QUALIFIER NVARCHAR(128),\r\n                FKTABLE_OWNER NVARCHAR(128),\r\n                FKTABLE_NAME NVARCHAR(128),\r\n                FKCOLUMN_NAME NVARCHAR(128),\r\n\r\n                KEY_SEQ INT,\r\n                UPDATE_RULE INT,\r\n                DELETE_RULE INT,\r\n                FK_NAME NVARCHAR(128),\r\n                PK_NAME NVARCHAR(128),\r\n                DEFERRABILITY INT)\r\n                DECLARE TTableNames CURSOR FOR\r\n\r\n                SELECT name\r\n                FROM sysobjects\r\n                WHERE xtype = 'U'\r\n\r\n                OPEN TTableNames\r\n                FETCH NEXT\r\n                FROM TTableNames\r\n                INTO @fTableName\r\n                WHILE @@FETCH_STATUS = 0\r\n\r\n                BEGIN\r\n                INSERT #Temp\r\n                EXEC dbo.sp_fkeys @fTableName\r\n                FETCH NEXT\r\n                FROM TTableNames\r\n                INTO @fTableName\r\n                END\r\n\r\n                CLOSE TTableNames\r\n                DEALLOCATE TTableNames\r\n\r\n                SET @FieldNames = ''\r\n                SET @fTableName = ''\r\n\r\n                SELECT DISTINCT FK_NAME AS FKName,FKTABLE_NAME AS FTName,\r\n                @FieldNames AS FTFields,PKTABLE_NAME AS STName,\r\n                @FieldNames AS STFields,@FieldNames AS FKType\r\n                INTO #Temp1\r\n                FROM #Temp\r\n                ORDER BY FK_NAME,FKTABLE_NAME,PKTABLE_NAME\r\n\r\n                DECLARE FK_CUSROR CURSOR FOR\r\n                SELECT FKName\r\n                FROM #Temp1\r\n                OPEN FK_CUSROR\r\n\r\n                FETCH\r\n                FROM FK_CUSROR INTO @FKName\r\n                WHILE @@FETCH_STATUS = 0\r\n                BEGIN\r\n                DECLARE FK_FIELDS_CUSROR CURSOR FOR\r\n                SELECT FKCOLUMN_NAME,PKCOLUMN_NAME,UPDATE_RULE,DELETE_RULE\r\n                FROM #TEMP\r\n                WHERE FK_NAME = @FKName\r\n                ORDER BY KEY_SEQ\r\n\r\n                OPEN FK_FIELDS_CUSROR\r\n                FETCH\r\n                FROM FK_FIELDS_CUSROR INTO @FKColumnName,@PKColumnName,\r\n                @fUpdateRule,@fDeleteRule\r\n                WHILE @@FETCH_STATUS = 0\r\n                BEGIN\r\n                UPDATE #Temp1 SET FTFields = CASE WHEN LEN(FTFields) = 0 THEN '['+@FKColumnName+']'\r\n                ELSE FTFields\r\n                +',['+@FKColumnName+']' END\r\n                WHERE FKName = @FKName\r\n\r\n                UPDATE #Temp1 SET STFields = CASE WHEN LEN(STFields)\r\n                = 0 THEN '['+@PKColumnName+']'\r\n                ELSE STFields\r\n                +',['+@PKColumnName+']' END\r\n                WHERE FKName = @FKName\r\n\r\n                FETCH NEXT\r\n                FROM FK_FIELDS_CUSROR INTO @FKColumnName,@PKColumnName,\r\n                @fUpdateRule,@fDeleteRule\r\n                END\r\n\r\n                UPDATE #Temp1 SET FKType = CASE WHEN @fUpdateRule = 0\r\n                THEN FKType + ' ON UPDATE CASCADE'\r\n                ELSE FKType END\r\n                WHERE FKName = @FKName\r\n\r\n                UPDATE #Temp1 SET FKType = CASE WHEN @fDeleteRule = 0\r\n                THEN FKType + ' ON DELETE CASCADE'\r\n                ELSE FKType END\r\n                WHERE FKName = @FKName\r\n                CLOSE FK_FIELDS_CUSROR\r\n\r\n                DEALLOCATE FK_FIELDS_CUSROR\r\n                FETCH next\r\n                FROM FK_CUSROR INTO @FKName\r\n                END\r\n\r\n                CLOSE FK_CUSROR\r\n                DEALLOCATE FK_CUSROR\r\n                SELECT 'ALTER TABLE [dbo].['+FTName+'] ADD\r\n                CONSTRAINT ['+FKName+'] FOREIGN KEY ('+FTFields+')\r\n                REFERENCES ['+STName+'] ('+STFields+') '+FKType\r\n                FROM #Temp1\r\n\r\n                SET NOCOUNT OFF\r\n                RETURN";
                Norvedex.Common.Data.Db.Run(trans,cmdText);
			}
			catch(System.Exception e)
			{
                // The exception is logged but not rethrown, so the caller is not told that the
                // update failed.
                Norvedex.Common.Log.ErrorFormat(e,"Failed to create DisableEnableNonClusteredIndexes sp");
			}
        }
    }
}
