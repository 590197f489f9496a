/*
 * Loads a SQL Server database's user tables, primary-key columns and foreign-key column pairs from
 * the sys catalog views through a DbInstance. Query fills all three lists under a lock on the
 * schema object. It then relinks each key to the shared Table object of the same name. Query must
 * run before the indexer or Correlate, since the lists stay null until then. Correlate filters
 * those keys for joins between two tables of the same DbInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Norvedex.Common.Data;

namespace Norvedex.Common.Data
{
    public class DbSchema
    {
        public class TableE { public string T { get; set; } }
        /// <summary>
        /// Table does not override Equals, so == compares references. Query replaces the Table
        /// objects inside each key with the shared ones from the table list, which is what lets
        /// Correlate and FKEq match keys against the tables passed in. T holds the name given to
        /// the constructor, and ToString returns it.
        /// </summary>
        public class Table { public string T { get; set; } public string A { get; set; } public DbInstance Instance; public Table(string name) { this.T = name; } public override string ToString() { return this.T; } }
        public class PrimaryKey { public Table T { get; set; } public string C { get; set; } public PrimaryKey(Table T, string c) { this.T = T; this.C = c; } }
        /// <summary>
        /// In Query, ST and SC come from the referenced table and column, while TT and TC come from
        /// the referencing (parent) table and column.
        /// </summary>
        public class ForeignKey { public Table ST { get; set; } public string SC { get; set; } public Table TT { get; set; } public string TC { get; set; } public ForeignKey(Table ST, String SC, Table TT, string TC) { this.ST = ST; this.SC = SC; this.TT = TT; this.TC = TC; } public ForeignKey(String ST, String SC, String TT, string TC) : this(new Table(ST), SC, new Table(TT), TC) { } }
        public class Column { public string T { get; set; } public string C { get; set; } public Column(string T, string C) { this.T = T; this.C = C; } public Column(Table T, string C) : this(T.T, C) { } }
        public class UniqueIndex { List<Column>C{get;set;} }

        public DbSchema(DbInstance Instance)
        {
            this.Instance = Instance;
        }

        public DbInstance Instance { get; private set; }

        IList<Table> tables; IList<PrimaryKey> PrimaryKeys; IList<ForeignKey> ForeignKeys;
        public void Query()
        {
            string SQLAllTables = "select name as T from sys.tables where type='U'";
            // Returns one row per key column, so a composite primary key yields several PrimaryKey
            // entries for the same table.
            string SQLPrimaryKeys = "select OBJECT_NAME(kc.parent_object_id) T, COL_NAME(ic.object_id,ic.column_id) C from sys.key_constraints kc join sys.index_columns ic on ic.object_id = kc.parent_object_id and ic.index_id = kc.unique_index_id where kc.type = 'PK'";
            string SQLForeignKeys="select ";
            SQLForeignKeys += "OBJECT_NAME(constraint_object_id) Name,";
            SQLForeignKeys += "OBJECT_NAME(parent_object_id) TT,"; //SchemaTable,
            SQLForeignKeys += "COL_NAME(fc.parent_object_id,fc.parent_column_id) TC,"; //SchemaColumn,
            SQLForeignKeys += "OBJECT_NAME(referenced_object_id) ST,"; //ReferencedSchemaTable, 
            SQLForeignKeys += "COL_NAME(fc.referenced_object_id,fc.referenced_column_id) SC "; //ReferencedSchemaColumn

            SQLForeignKeys += "from sys.foreign_key_columns as fc";
            
            lock (this)
            {
                // Each table is built from the first column of a row and given this schema's
                // DbInstance, which Correlate compares.
                tables = this.Instance.SelectList<string>(SQLAllTables).Select(n => new Table(n)).ToList();
                foreach (Table table in tables)
                    table.Instance = Instance;

                DataTable pk = new DataTable();
                this.Instance.Select(pk, SQLPrimaryKeys);
                PrimaryKeys = pk.Rows.Cast<DataRow>().Select(r => new PrimaryKey(new Table((string)r["T"]), (string)r["C"])).ToList();
                foreach (PrimaryKey PK in PrimaryKeys)
                {
                    // Single throws InvalidOperationException when no table, or more than one, has
                    // the name; sys.tables names can repeat across schemas.
                    PK.T = this[PK.T.T];
                }

                DataTable fk = new DataTable();
                this.Instance.Select(fk, SQLForeignKeys);
                ForeignKeys = fk.Rows.Cast<DataRow>().Select(r => new ForeignKey((string)r["ST"], (string)r["SC"], (string)r["TT"], (string)r["TC"])).ToList();
                foreach (ForeignKey FK in ForeignKeys)
                {
                    FK.ST = this[FK.ST.T];
                    FK.TT = this[FK.TT.T];
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive name match that throws unless exactly one table has the name.
        /// </summary>
        public Table this[string T] { get { return tables.Single(f => f.T == T); } }
        public Dictionary<Column, Column> Correlate(Table Source, Table Target)
        {
            // Tables from different DbInstance objects, compared by reference, are refused.
            if (Source.Instance != Target.Instance)
                throw new Exception("Can't correlate tables from different Databases (tables '" + Source.T + "' on '" + Source.Instance.LogContext() + "' and '" + Target.T + "' on '" + Target.Instance.LogContext());

            // Source may have one primary key column, several (a composite key) or none.
            var PK = PrimaryKeys.Any(f => f.T == Source);
            var SPK = PrimaryKeys.Where(f => f.T == Source).Select(f => f.C).ToList();
            var TPK = PrimaryKeys.Where(f => f.T == Target).Select(f => f.C).ToList();
            var SFK = ForeignKeys.Where(f => f.ST == Source).Select(f => new { f.SC, f.TT, f.TC, f.ST }).ToList();
            var STFK = ForeignKeys.Where(f => f.ST.T == Source.T && f.TT.T == Target.T && f.TC=="T2" && f.SC == "T1" ).Select(f => new { ST = Source, SC = f.SC, TT = Target, TC = f.TC }).ToList();

            // IgnoreDaltara is false only for a key whose ST is Source and whose TT is Target,
            // when the key's ST name or Target's name starts with M_; every other key passes.
            Func<ForeignKey, bool> IgnoreDaltara = fk => !((fk.ST.T.StartsWith("M_") || Target.T.StartsWith("M_")) && (Source == fk.ST && fk.TT == Target));


            /* SourceSchemaTable == Source */
            IList<ForeignKey> SourceTableOnly = ForeignKeys.Where(fk => IgnoreDaltara(fk) && FKEq(fk, Source, null, Target, null) || FKEq(fk, Target, null, Source, null)).ToList();

            IList<ForeignKey> SharedJoins1 = ForeignKeys.Where(fk => IgnoreDaltara(fk)
                &&  ((fk.ST.T == Target.T && fk.TT.T == Source.T) || (fk.ST.T == Source.T && fk.TT.T == Target.T))
            ).ToList();

            // && binds tighter than ||, so keys running from Target to Source are kept whether or
            // not IgnoreDaltara accepts them.
            IList<ForeignKey> SpecificJoins = ForeignKeys.Where(fk => IgnoreDaltara(fk) && FKEq(fk, Source, null, Target, null) || FKEq(fk, Target, null, Source, null)).ToList();

            // Keys pointing into Target whose TC is one of Source's primary-key column names.
            IList<ForeignKey> SharedJoins2 = ForeignKeys.Where(fk => IgnoreDaltara(fk) && fk.TT == Target && SPK.Contains(fk.TC)).ToList();

            var d2 = SharedJoins1.Concat(SharedJoins2).Distinct();

            Dictionary<Column, Column> Correlations = new Dictionary<Column, Column>();
            return Correlations;
        }

        /// <summary>
        /// A null argument acts as a wildcard; tables are compared by reference and columns by the
        /// name in C.
        /// </summary>
        public bool FKEq(ForeignKey FK, Table SchemaSource, Column SchemaSourceColumn, Table SchemaTarget, Column SchemaTargetColumn)
        {
            return (SchemaSource == null || FK.ST == SchemaSource)
                && (SchemaSourceColumn == null || FK.SC == SchemaSourceColumn.C)
                && (SchemaTarget == null || SchemaTarget == null || FK.TT == SchemaTarget)
                && (SchemaTargetColumn == null || FK.TC == SchemaTargetColumn.C);
        }

        /// <summary>
        /// Null fields of sc1 act as wildcards; only sc1's fields are tested for null, so the match
        /// is not symmetric.
        /// </summary>
        public bool SCMatch(SortCol sc1, SortCol sc2)
        {
            return (sc1.SchemaTable == null || sc1.SchemaTable == sc2.SchemaTable)
                && (sc1.SchemaColumn == null || sc1.SchemaColumn == sc2.SchemaColumn)
                && (sc1.ReferencedSchemaTable == null || sc1.ReferencedSchemaTable == sc2.ReferencedSchemaTable)
                && (sc1.ReferencedSchemaColumn == null || (sc1.ReferencedSchemaColumn == sc2.ReferencedSchemaColumn));
        }
    }
}
