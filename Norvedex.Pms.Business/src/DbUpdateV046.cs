/*
 * Installs three stored procedures through the update's transaction: one that disables or rebuilds
 * nonclustered indexes, one that returns ALTER TABLE statements recreating every foreign key, and
 * one that drops every foreign key. Each CREATE PROCEDURE runs as its own Db.Run call, since SQL
 * Server requires CREATE PROCEDURE to be alone in its batch. The three run in order inside one try
 * block, so an exception from any of them stops the remaining ones and is then logged and
 * swallowed.
 */
using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV046 : DbUpdateBase
    {
        public DbUpdateV046(int schemaVersion)
            : base(schemaVersion)
        {
        }

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            try
            {
                string sql;
                // DisableEnableNonClusteredIndexes takes a one-character mode: 1 disables and 2
                // rebuilds. It first drops the global temp table ##STOREINDEXINFORMATION if
                // present, then fills it with a numbered row per nonclustered index (type 2, index
                // id above 1) that backs neither a primary key nor a unique constraint, using
                // schema-qualified table names. It then walks IDENT from 1 to the row count,
                // building and executing one ALTER INDEX ... DISABLE or REBUILD per row; any other
                // mode value still walks the rows but runs nothing. The temp table is dropped at
                // the end.
                sql = @"
                CREATE PROCEDURE DisableEnableNonClusteredIndexes @MODEID CHAR(1) AS
                SET NOCOUNT ON

                -- MODEID = 1 SCRIPT DISABLES ALL NON-CLUSTERED INDEXES.
                -- MODEID = 2 SCRIPT ENABLES / REBUILD ALL NON-CLUSTERED INDEXES.

                DECLARE @RECOVERYMODEL VARCHAR(20)
                DECLARE @SQL1 VARCHAR(1000)
                DECLARE @SQL2 VARCHAR(1000)

                IF (SELECT COUNT(*) FROM TEMPDB..SYSOBJECTS WHERE NAME = '##STOREINDEXINFORMATION') > 0
                BEGIN 
	                DROP TABLE ##STOREINDEXINFORMATION 
                END

                SET  @SQL1 = 'SELECT	IDENT = IDENTITY (INT,1,1)
		                ,SC.[TABLE_SCHEMA]+''.''+SC.[TABLE_NAME] [FULLOBJECTNAME]
		                ,SI.[NAME] [INDEXNAME]
                INTO	##STOREINDEXINFORMATION
                FROM	SYS.INDEXES I JOIN SYS.TABLES T ON I.[OBJECT_ID] = T.[OBJECT_ID] JOIN SYSINDEXES SI ON SI.ID = T.[OBJECT_ID] JOIN INFORMATION_SCHEMA.TABLES SC ON SC.TABLE_NAME = OBJECT_NAME (T.[OBJECT_ID])
                WHERE	I.[INDEX_ID] > 1 
		                AND		I.[TYPE] = 2 
		                AND		I.[IS_PRIMARY_KEY] <> 1
		                AND		I.[IS_UNIQUE_CONSTRAINT] <> 1
		                AND		I.[INDEX_ID] = SI.INDID'

                EXEC (@SQL1)

                DECLARE @VAR1 INT
                DECLARE @TOTALCOUNT INT
                DECLARE @COUNT INT
                SET  	@TOTALCOUNT = 0
                SET		@COUNT  = 0
                DECLARE @MODEDESCRIPTION VARCHAR(50)
                SELECT @MODEDESCRIPTION  =	CASE	WHEN @MODEID = 1 THEN 'Disabl'
								                ELSE 'Enabl'
							                END	

                SET @VAR1 = 1
                WHILE @VAR1 < = ( SELECT COUNT(*) FROM ##STOREINDEXINFORMATION)
                BEGIN 
	                DECLARE @OBJECTNAME VARCHAR(256)
	                DECLARE @INDEXNAME VARCHAR(128)
	                DECLARE @SQLCMD VARCHAR(1000)
                	
	                SELECT	@OBJECTNAME = [FULLOBJECTNAME]
			                , @INDEXNAME = [INDEXNAME] 
	                FROM	##STOREINDEXINFORMATION 
	                WHERE	[IDENT] = @VAR1
                	
	                IF @MODEID = 1 -- DISABLE
	                  BEGIN
		                SET @SQLCMD ='ALTER INDEX '+@INDEXNAME +' ON '+@OBJECTNAME+' DISABLE '
		                EXEC (@SQLCMD)
                		
	                END

	                IF @MODEID = 2 -- ENABLE/REBUILD
	                  BEGIN
		                SET @SQLCMD ='ALTER INDEX '+@INDEXNAME +' ON '+@OBJECTNAME+' REBUILD'
		                EXEC (@SQLCMD)
	                END

		                SET @TOTALCOUNT = @TOTALCOUNT + @COUNT 

	                SET @VAR1 = @VAR1 + 1
                	
	                IF (SELECT COUNT(*) FROM ##STOREINDEXINFORMATION )= @VAR1 
	                 BEGIN
		                SET @TOTALCOUNT = @VAR1
	                 END
                END

                DROP TABLE ##STOREINDEXINFORMATION
                SET NOCOUNT OFF";

				// If a procedure with this name already exists, CREATE PROCEDURE raises an error
				// and control jumps to the catch block, so the later procedures are not created.
				Db.Run(trans, sql);

				// GetForeignKeyCreationScripts runs sp_fkeys for each user table (xtype 'U') and
				// collects the rows in #Temp. It then keeps one row per constraint in #Temp1 and,
				// walking each constraint's columns in KEY_SEQ order, appends bracketed names to
				// the foreign and referenced column lists; for example a key on columns A then B
				// gives "[A],[B]". A cascade clause is appended when the last-read update or
				// delete rule is 0, which sp_fkeys reports for CASCADE. The final SELECT returns
				// one ALTER TABLE ... ADD CONSTRAINT ... FOREIGN KEY ... REFERENCES statement per
				// constraint.
				sql = @"CREATE PROCEDURE GetForeignKeyCreationScripts AS            
                /*
                Stolen from the internet:
                Author : Jordan Patel
                This procedure is used for Generating Foreign Key script.
                */

                SET NOCOUNT ON
                DECLARE @FKName NVARCHAR(128)
                DECLARE @FKColumnName NVARCHAR(128)
                DECLARE @PKColumnName NVARCHAR(128)
                DECLARE @fTableName NVARCHAR(128)
                DECLARE @fUpdateRule INT
                DECLARE @fDeleteRule INT
                DECLARE @FieldNames NVARCHAR(500)

                CREATE TABLE #Temp(
                PKTABLE_QUALIFIER NVARCHAR(128),
                PKTABLE_OWNER NVARCHAR(128),
                PKTABLE_NAME NVARCHAR(128),
                PKCOLUMN_NAME NVARCHAR(128),
                FKTABLE_QUALIFIER NVARCHAR(128),
                FKTABLE_OWNER NVARCHAR(128),
                FKTABLE_NAME NVARCHAR(128),
                FKCOLUMN_NAME NVARCHAR(128),

                KEY_SEQ INT,
                UPDATE_RULE INT,
                DELETE_RULE INT,
                FK_NAME NVARCHAR(128),
                PK_NAME NVARCHAR(128),
                DEFERRABILITY INT)
                DECLARE TTableNames CURSOR FOR

                SELECT name
                FROM sysobjects
                WHERE xtype = 'U'

                OPEN TTableNames
                FETCH NEXT
                FROM TTableNames
                INTO @fTableName
                WHILE @@FETCH_STATUS = 0

                BEGIN
                INSERT #Temp
                EXEC dbo.sp_fkeys @fTableName
                FETCH NEXT
                FROM TTableNames
                INTO @fTableName
                END

                CLOSE TTableNames
                DEALLOCATE TTableNames

                SET @FieldNames = ''
                SET @fTableName = ''

                SELECT DISTINCT FK_NAME AS FKName,FKTABLE_NAME AS FTName,
                @FieldNames AS FTFields,PKTABLE_NAME AS STName,
                @FieldNames AS STFields,@FieldNames AS FKType
                INTO #Temp1
                FROM #Temp
                ORDER BY FK_NAME,FKTABLE_NAME,PKTABLE_NAME

                DECLARE FK_CUSROR CURSOR FOR
                SELECT FKName
                FROM #Temp1
                OPEN FK_CUSROR

                FETCH
                FROM FK_CUSROR INTO @FKName
                WHILE @@FETCH_STATUS = 0
                BEGIN
                DECLARE FK_FIELDS_CUSROR CURSOR FOR
                SELECT FKCOLUMN_NAME,PKCOLUMN_NAME,UPDATE_RULE,DELETE_RULE
                FROM #TEMP
                WHERE FK_NAME = @FKName
                ORDER BY KEY_SEQ

                OPEN FK_FIELDS_CUSROR
                FETCH
                FROM FK_FIELDS_CUSROR INTO @FKColumnName,@PKColumnName,
                @fUpdateRule,@fDeleteRule
                WHILE @@FETCH_STATUS = 0
                BEGIN
                UPDATE #Temp1 SET FTFields = CASE WHEN LEN(FTFields) = 0 THEN '['+@FKColumnName+']'
                ELSE FTFields
                +',['+@FKColumnName+']' END
                WHERE FKName = @FKName

                UPDATE #Temp1 SET STFields = CASE WHEN LEN(STFields)
                = 0 THEN '['+@PKColumnName+']'
                ELSE STFields
                +',['+@PKColumnName+']' END
                WHERE FKName = @FKName

                FETCH NEXT
                FROM FK_FIELDS_CUSROR INTO @FKColumnName,@PKColumnName,
                @fUpdateRule,@fDeleteRule
                END

                UPDATE #Temp1 SET FKType = CASE WHEN @fUpdateRule = 0
                THEN FKType + ' ON UPDATE CASCADE'
                ELSE FKType END
                WHERE FKName = @FKName

                UPDATE #Temp1 SET FKType = CASE WHEN @fDeleteRule = 0
                THEN FKType + ' ON DELETE CASCADE'
                ELSE FKType END
                WHERE FKName = @FKName
                CLOSE FK_FIELDS_CUSROR

                DEALLOCATE FK_FIELDS_CUSROR
                FETCH next
                FROM FK_CUSROR INTO @FKName
                END

                CLOSE FK_CUSROR
                DEALLOCATE FK_CUSROR
                SELECT 'ALTER TABLE [dbo].['+FTName+'] ADD
                CONSTRAINT ['+FKName+'] FOREIGN KEY ('+FTFields+')
                REFERENCES ['+STName+'] ('+STFields+') '+FKType
                FROM #Temp1

                SET NOCOUNT OFF
                RETURN";

				Db.Run(trans, sql);

				// DropAllForeignKeys repeatedly takes the alphabetically first table in the
				// current database that still has a foreign key constraint, then drops that
				// table's constraints in name order, re-querying after each drop for the next name
				// other than the one just dropped. Because the outer query is re-run after each
				// table, the loop ends only once no foreign key constraint remains in the
				// database; each drop is printed.
				sql = @"CREATE PROCEDURE [dbo].[DropAllForeignKeys]
                AS
                BEGIN
                SET NOCOUNT ON;
                DECLARE @name VARCHAR(128)
                DECLARE @constraint VARCHAR(254)
                DECLARE @SQL VARCHAR(254)
                SELECT @name = (SELECT TOP 1 TABLE_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE constraint_catalog=DB_NAME() AND CONSTRAINT_TYPE = 'FOREIGN KEY' ORDER BY TABLE_NAME)
                WHILE @name is not null
                BEGIN
                    SELECT @constraint = (SELECT TOP 1 CONSTRAINT_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE constraint_catalog=DB_NAME() AND CONSTRAINT_TYPE = 'FOREIGN KEY' AND TABLE_NAME = @name ORDER BY CONSTRAINT_NAME)
                    WHILE @constraint IS NOT NULL
                    BEGIN
                        SELECT @SQL = 'ALTER TABLE [dbo].[' + RTRIM(@name) +'] DROP CONSTRAINT ' + RTRIM(@constraint)
                        EXEC (@SQL)
                        PRINT 'Dropped FK Constraint: ' + @constraint + ' on ' + @name
                        SELECT @constraint = (SELECT TOP 1 CONSTRAINT_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE constraint_catalog=DB_NAME() AND CONSTRAINT_TYPE = 'FOREIGN KEY' AND CONSTRAINT_NAME <> @constraint AND TABLE_NAME = @name ORDER BY CONSTRAINT_NAME)
                    END
                    SELECT @name = (SELECT TOP 1 TABLE_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE constraint_catalog=DB_NAME() AND CONSTRAINT_TYPE = 'FOREIGN KEY' ORDER BY TABLE_NAME)	
                END
                SET NOCOUNT OFF
                END";

				Db.Run(trans, sql);
			}
			catch (Exception e)
			{
                // ApplyUpdate returns normally after any failure, and the same message is logged
                // whichever of the three creations failed.
                Log.ErrorFormat(e, "Failed to create DisableEnableNonClusteredIndexes sp");
			}
        }
    }
}
