// Stands in for SQL Server's batch and procedure execution: runs T-SQL statements one by one, control of flow, variables,
// procedures and system procedures in the stand-in, every query and DML statement translated and run on PostgreSQL.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStub
{
    class Var { public SqlType Type; public object Value; }
    class Scope { public readonly Dictionary<string, Var> Vars = new(StringComparer.OrdinalIgnoreCase); public long RowCount; }
    class Ctx
    {
        public TdsWriter W; public Scope Scope; public bool InProc;
        public int DoneToken => InProc ? 0xFF : 0xFD;
    }
    class ReturnException : Exception { public int Value; }
    class BreakException : Exception { }
    class ContinueException : Exception { }

    class Result
    {
        public List<string> Names = new(), Types = new(); public List<object[]> Rows = new(); public long Affected;
        public bool HasRows => Types.Count > 0;
    }

    partial class Session
    {
        static readonly ConcurrentDictionary<string, TSqlScript> Parsed = new();

        static TSqlScript Parse(string sql)
        {
            if (Parsed.TryGetValue(sql, out var s)) return s;
            if (Parsed.Count > 10000) Parsed.Clear();
            return Parsed[sql] = PgEmit.Parse(sql);
        }

        public void RunScript(string sql, Ctx ctx)
        {
            var script = Parse(sql);
            foreach (var b in script.Batches)
                foreach (var st in b.Statements) Run(st, script.ScriptTokenStream, ctx);
        }

        PgEmit Emitter(IList<TSqlParserToken> t, Ctx ctx, bool ddl = false) => new PgEmit(t) { VarType = n => ctx.Scope.Vars.TryGetValue(n, out var v) ? v.Type : null, Ddl = ddl };

        void Run(TSqlStatement st, IList<TSqlParserToken> t, Ctx ctx)
        {
            var w = ctx.W;
            switch (st)
            {
                case SelectStatement s when s.QueryExpression is QuerySpecification q && q.SelectElements.Any(e => e is SelectSetVariable):
                {
                    var em = Emitter(t, ctx);
                    foreach (var v in q.SelectElements.OfType<SelectSetVariable>()) em.Replace(v.FirstTokenIndex, v.Expression.FirstTokenIndex - 1, "");
                    var r = Query(em.Emit(s), em, ctx);
                    if (r.Rows.Count > 0)
                    {
                        var last = r.Rows[^1]; int i = 0;
                        foreach (var v in q.SelectElements.OfType<SelectSetVariable>()) Assign(ctx, v.Variable.Name, last[i++]);
                    }
                    ctx.Scope.RowCount = r.Rows.Count;
                    Done(ctx, 0xC1, r.Rows.Count);
                    break;
                }
                case SelectStatement s:
                {
                    var em = Emitter(t, ctx);
                    if (s.Into != null && s.Into.BaseIdentifier.Value.StartsWith("#")) { TempTables = true; if (!s.Into.BaseIdentifier.Value.StartsWith("##")) em.Replace(s.Into, "TEMP " + PgEmit.Name(s.Into)); }
                    Send(ctx, Query(em.Emit(s), em, ctx), Shape(s.QueryExpression), 0xC1);
                    if (s.Into != null) Catalog.Invalidate(Database);
                    break;
                }
                case InsertStatement or UpdateStatement or DeleteStatement or TruncateTableStatement or MergeStatement:
                {
                    var em = Emitter(t, ctx);
                    var r = Query(em.Emit(st), em, ctx);
                    if (em.Returning.Count > 0 && r.Rows.Count > 0)
                        for (int i = 0; i < em.Returning.Count; i++) Assign(ctx, em.Returning[i], r.Rows[^1][i]);
                    long n = r.HasRows ? r.Rows.Count : r.Affected;
                    ctx.Scope.RowCount = n;
                    Done(ctx, st is InsertStatement ? 0xC3 : st is DeleteStatement ? 0xC4 : 0xC5, n);
                    break;
                }
                case CreateTableStatement c:
                {
                    var em = Emitter(t, ctx, true);
                    string sql = em.Emit(c), name = c.SchemaObjectName.BaseIdentifier.Value, table = PgEmit.Name(c.SchemaObjectName);
                    if (name.StartsWith("#")) { TempTables = true; if (!name.StartsWith("##")) sql = Regex.Replace(sql, @"^CREATE\s+TABLE", "CREATE TEMP TABLE", RegexOptions.IgnoreCase); }
                    Ddl(sql);
                    if (!name.StartsWith("#")) Comments(table, name, c.Definition.ColumnDefinitions, c.Definition.TableConstraints);
                    Done(ctx, 0, 0, false);
                    break;
                }
                case AlterTableAddTableElementStatement a:
                {
                    var em = Emitter(t, ctx, true); string table = PgEmit.Name(a.SchemaObjectName);
                    var parts = a.Definition.ColumnDefinitions.Select(c => "ADD " + em.Emit(c)).Concat(a.Definition.TableConstraints.Select(k => "ADD " + em.Emit(k)));
                    Ddl("ALTER TABLE " + table + " " + string.Join(", ", parts));
                    Comments(table, null, a.Definition.ColumnDefinitions, a.Definition.TableConstraints);
                    Done(ctx, 0, 0, false);
                    break;
                }
                case AlterTableAlterColumnStatement a:
                {
                    var em = Emitter(t, ctx, true); string col = PgEmit.Ident(a.ColumnIdentifier.Value), type = em.Type(a.DataType);
                    Ddl($"ALTER TABLE {PgEmit.Name(a.SchemaObjectName)} ALTER COLUMN {col} TYPE {type} USING {col}::{type}" +
                        (a.AlterTableAlterColumnOption == AlterTableAlterColumnOption.NotNull ? $", ALTER COLUMN {col} SET NOT NULL" :
                         a.AlterTableAlterColumnOption == AlterTableAlterColumnOption.Null ? $", ALTER COLUMN {col} DROP NOT NULL" : ""));
                    Done(ctx, 0, 0, false);
                    break;
                }
                case AlterTableDropTableElementStatement d:
                    Ddl("ALTER TABLE " + PgEmit.Name(d.SchemaObjectName) + " " + string.Join(", ", d.AlterTableDropTableElements.Select(e =>
                        (e.TableElementType == TableElementType.Column ? "DROP COLUMN " : "DROP CONSTRAINT ") + (e.IsIfExists ? "IF EXISTS " : "") + PgEmit.Ident(e.Name.Value))));
                    Done(ctx, 0, 0, false);
                    break;
                case DropIndexStatement d:
                    foreach (var c in d.DropIndexClauses)
                        Ddl("DROP INDEX " + (d.IsIfExists ? "IF EXISTS " : "") + PgEmit.Ident(c is DropIndexClause x ? x.Index.Value : ((BackwardsCompatibleDropIndexClause)c).Index.Identifiers.Last().Value));
                    Done(ctx, 0, 0, false);
                    break;
                case CreateIndexStatement or AlterTableStatement or DropTableStatement or CreateViewStatement or AlterViewStatement or DropViewStatement:
                {
                    var em = Emitter(t, ctx, true);
                    Ddl(em.Emit(st));
                    Done(ctx, 0, 0, false);
                    break;
                }
                case ProcedureStatementBody p:
                {
                    string name = p.ProcedureReference.Name.BaseIdentifier.Value, text = string.Concat(Enumerable.Range(p.FirstTokenIndex, p.LastTokenIndex - p.FirstTokenIndex + 1).Select(i => t[i].Text));
                    Query("INSERT INTO mssql.procs (name, definition) VALUES ($1, $2)" + (p is CreateProcedureStatement ? "" : " ON CONFLICT (name) DO UPDATE SET definition = excluded.definition"),
                        null, ctx, new object[] { name, text });
                    Done(ctx, 0, 0, false);
                    break;
                }
                case DropProcedureStatement d:
                    foreach (var o in d.Objects)
                        if (Query("DELETE FROM mssql.procs WHERE name = $1", null, ctx, new object[] { o.BaseIdentifier.Value }).Affected == 0 && !d.IsIfExists)
                            throw new TdsException(3701, $"Cannot drop the procedure '{o.BaseIdentifier.Value}', because it does not exist or you do not have permission.", 11);
                    Done(ctx, 0, 0, false);
                    break;
                case TriggerStatementBody tr: Trigger(tr, t); Done(ctx, 0, 0, false); break;
                case DropTriggerStatement d:
                    foreach (var o in d.Objects)
                    {
                        var found = Query("SELECT tgname, tgrelid::regclass::text FROM pg_trigger WHERE tgname ~ $1", null, ctx, new object[] { "^" + Regex.Escape(o.BaseIdentifier.Value.ToLowerInvariant()) + "__(ins|upd|del)$" });
                        if (found.Rows.Count == 0 && !d.IsIfExists) throw new TdsException(3701, $"Cannot drop the trigger '{o.BaseIdentifier.Value}', because it does not exist or you do not have permission.", 11);
                        foreach (var row in found.Rows) Exec($"DROP TRIGGER {PgEmit.Ident((string)row[0])} ON {row[1]}");
                        Exec("DROP FUNCTION IF EXISTS mssql." + PgEmit.Ident("tr_" + o.BaseIdentifier.Value) + "()");
                    }
                    Done(ctx, 0, 0, false);
                    break;
                case ExecuteStatement e: Execute(e.ExecuteSpecification, t, ctx); break;
                case BeginTransactionStatement: Begin(2, w); Done(ctx, 0, 0, false); break;
                case CommitTransactionStatement: Commit(w); Done(ctx, 0, 0, false); break;
                case RollbackTransactionStatement r:
                    Rollback(w, r.Name != null && _savepoints.Contains(r.Name.Value) ? r.Name.Value : null); Done(ctx, 0, 0, false); break;
                case SaveTransactionStatement sv: _savepoints.Add(sv.Name.Value); Exec("SAVEPOINT " + PgEmit.Ident(sv.Name.Value)); Done(ctx, 0, 0, false); break;
                case IfStatement i:
                    if (Test(i.Predicate, t, ctx)) Run(i.ThenStatement, t, ctx);
                    else if (i.ElseStatement != null) Run(i.ElseStatement, t, ctx);
                    break;
                case WhileStatement wh:
                    while (Test(wh.Predicate, t, ctx))
                    {
                        try { Run(wh.Statement, t, ctx); }
                        catch (BreakException) { break; }
                        catch (ContinueException) { }
                    }
                    break;
                case BeginEndBlockStatement b: foreach (var s in b.StatementList.Statements) Run(s, t, ctx); break;
                case DeclareVariableStatement d:
                    foreach (var v in d.Declarations)
                    {
                        ctx.Scope.Vars[v.VariableName.Value] = new Var { Type = TypeOf(v.DataType) };
                        if (v.Value != null) Assign(ctx, v.VariableName.Value, Eval(v.Value, t, ctx));
                    }
                    break;
                case SetVariableStatement s:
                {
                    if (!ctx.Scope.Vars.ContainsKey(s.Variable.Name)) throw new TdsException(137, $"Must declare the scalar variable \"{s.Variable.Name}\".", 15);
                    object v = Eval(s.Expression, t, ctx), old = ctx.Scope.Vars[s.Variable.Name].Value;
                    if (s.AssignmentKind != AssignmentKind.Equals)
                        v = Query("SELECT $1 " + s.AssignmentKind switch { AssignmentKind.AddEquals => ctx.Scope.Vars[s.Variable.Name].Type.IsString ? "||" : "+",
                            AssignmentKind.SubtractEquals => "-", AssignmentKind.MultiplyEquals => "*", AssignmentKind.DivideEquals => "/", _ => "%" } + " $2",
                            null, ctx, new[] { old, v }).Rows[0][0];
                    Assign(ctx, s.Variable.Name, v);
                    break;
                }
                case ReturnStatement r: throw new ReturnException { Value = r.Expression == null ? 0 : Convert.ToInt32(Eval(r.Expression, t, ctx)) };
                case BreakStatement: throw new BreakException();
                case ContinueStatement: throw new ContinueException();
                case PrintStatement p: w.Message(false, 0, 1, 0, Column.Text(Eval(p.Expression, t, ctx) ?? "")); break;
                case RaiseErrorStatement r:
                {
                    int sev = r.SecondParameter == null ? 16 : Convert.ToInt32(Eval(r.SecondParameter, t, ctx));
                    var m = Eval(r.FirstParameter, t, ctx);
                    if (sev <= 10) { w.Message(false, 50000, 1, sev, Column.Text(m)); break; }
                    // An integer message is used as the error number, and its text is the number
                    // itself. SQL Server looks that number up in sys.messages instead. The state
                    // argument is ignored, and state 1 is always sent.
                    throw new TdsException(m is int n ? n : 50000, Column.Text(m), (byte)Math.Min(sev, 25));
                }
                case InsertBulkStatement b:   // SqlBulkCopy: the rows follow in a BULKLOAD message (Session.BulkLoad)
                    _bulk = (PgEmit.Name(b.To), b.Options.Any(o => o.OptionKind == BulkInsertOptionKind.KeepIdentity));
                    break;
                // Only NOCOUNT is honoured, and every other option in the statement is ignored,
                // unlike SQL Server, which applies them all.
                case PredicateSetStatement p: if ((p.Options & SetOptions.NoCount) != 0) NoCount = p.IsOn; break;
                case UseStatement u: Use(u.DatabaseName.Value, w); break;
                case BackupDatabaseStatement b:
                    // Only the first device is written. SQL Server stripes a backup across every
                    // device listed.
                    Catalog.Backup(b.DatabaseName.Value ?? (string)Eval(b.DatabaseName.ValueExpression, t, ctx), Column.Text(Eval(b.Devices[0].PhysicalDevice, t, ctx)));
                    w.Message(false, 3014, 1, 0, "BACKUP DATABASE successfully processed.");
                    break;
                case RestoreStatement r:
                {
                    string file = Column.Text(Eval(r.Devices[0].PhysicalDevice, t, ctx));
                    var moves = r.Options.OfType<MoveRestoreOption>().Select(m => Column.Text(Eval(m.OSFileName, t, ctx))).ToList();
                    Catalog.Restore(r.DatabaseName.Value ?? (string)Eval(r.DatabaseName.ValueExpression, t, ctx), file, moves.FirstOrDefault(m => !m.EndsWith(".ldf", StringComparison.OrdinalIgnoreCase)) ?? "");
                    w.Message(false, 3014, 1, 0, "RESTORE DATABASE successfully processed.");
                    break;
                }
                case AlterDatabaseSetStatement a:
                    // Options other than SINGLE_USER are ignored here. SQL Server applies them.
                    if (a.Options.Any(o => o.OptionKind == DatabaseOptionKind.SingleUser)) Catalog.Terminate(a.DatabaseName.Value, Pg.ProcessID);
                    break;
                // These statements have no effect in this stub. SET ROWCOUNT does not limit rows
                // here and SET TRANSACTION ISOLATION LEVEL does not change the isolation level,
                // unlike SQL Server, which applies both.
                case AlterDatabaseStatement or DbccStatement or CheckpointStatement or SetTransactionIsolationLevelStatement or SetCommandStatement
                    or SetRowCountStatement or SetIdentityInsertStatement or SetStatisticsStatement or SetOnOffStatement: break;   // no meaning on PostgreSQL
                case UpdateStatisticsStatement u: Exec("ANALYZE " + PgEmit.Name(u.SchemaObjectName)); break;
                case KillStatement k: Query("SELECT pg_terminate_backend($1)", null, ctx, new[] { (object)Convert.ToInt32(Eval(k.Parameter, t, ctx)) }); break;
                default:
                    if (Regex.IsMatch(string.Concat(Enumerable.Range(st.FirstTokenIndex, st.LastTokenIndex - st.FirstTokenIndex + 1).Select(i => t[i].Text)), @"^\s*RECONFIGURE\b", RegexOptions.IgnoreCase)) break;
                    var g = Emitter(t, ctx);
                    Send(ctx, Query(g.Emit(st), g, ctx), null, 0);
                    break;
            }
        }

        readonly HashSet<string> _savepoints = new(StringComparer.OrdinalIgnoreCase);

        void Ddl(string sql) { Query(sql, null, null); Catalog.Invalidate(Database); }

        /// <summary>Keeps the declared names of a table, its columns and named constraints (PostgreSQL folds them to lower case).</summary>
        void Comments(string table, string declared, IEnumerable<ColumnDefinition> cols, IEnumerable<ConstraintDefinition> keys)
        {
            static string Q(string s) => "'" + s.Replace("'", "''") + "'";
            var sql = cols.Select(c => $"COMMENT ON COLUMN {table}.{PgEmit.Ident(c.ColumnIdentifier.Value)} IS {Q(c.ColumnIdentifier.Value)}")
                .Concat(cols.SelectMany(c => c.Constraints).Concat(keys).Where(k => k.ConstraintIdentifier != null && k is not DefaultConstraintDefinition && k is not NullableConstraintDefinition)
                    .Select(k => $"COMMENT ON CONSTRAINT {PgEmit.Ident(k.ConstraintIdentifier.Value)} ON {table} IS {Q(k.ConstraintIdentifier.Value)}")).ToList();
            if (declared != null) sql.Insert(0, $"COMMENT ON TABLE {table} IS {Q(declared)}");
            if (sql.Count > 0) Query(string.Join("; ", sql), null, null);
        }

        // ---- expressions and variables ----
        object Eval(ScalarExpression e, IList<TSqlParserToken> t, Ctx ctx)
        {
            switch (e)
            {
                case NullLiteral: return null;
                case IntegerLiteral i when int.TryParse(i.Value, out var n): return n;
                case StringLiteral s: return s.Value;
                case VariableReference v when ctx.Scope.Vars.TryGetValue(v.Name, out var var): return var.Value;
            }
            var em = Emitter(t, ctx);
            return Query("SELECT " + em.Emit(e), em, ctx).Rows[0][0];
        }

        bool Test(BooleanExpression p, IList<TSqlParserToken> t, Ctx c)
        {
            var em = Emitter(t, c);
            return Query("SELECT coalesce((" + em.Emit(p) + "), false)", em, c).Rows[0][0] is true;
        }

        void Assign(Ctx ctx, string name, object value)
        {
            if (!ctx.Scope.Vars.TryGetValue(name, out var v)) throw new TdsException(137, $"Must declare the scalar variable \"{name}\".", 15);
            v.Value = To(v.Type, value);
        }

        static object To(SqlType t, object v)
        {
            if (v == null || v is DBNull) return null;
            return t.Name switch
            {
                "int" or "smallint" or "tinyint" => Convert.ToInt32(v is bool b ? (b ? 1 : 0) : v),
                "bigint" => Convert.ToInt64(v),
                "float" or "real" => Convert.ToDouble(v),
                "decimal" or "numeric" or "money" or "smallmoney" => Convert.ToDecimal(v),
                "bit" => v is string s ? s != "0" : Convert.ToBoolean(v),
                "datetime" or "smalldatetime" or "date" or "datetime2" => v is string s ? DateTime.Parse(s, System.Globalization.CultureInfo.GetCultureInfo("en-US")) : v,
                _ when t.IsString => Column.Text(v) is var x && t.Length > 0 && t.Length < x.Length ? x.Substring(0, t.Length) : Column.Text(v),
                _ => v
            };
        }

        static SqlType TypeOf(DataTypeReference d)
        {
            var t = SqlType.Of(d is SqlDataTypeReference s ? s.SqlDataTypeOption.ToString() : d.Name.BaseIdentifier.Value);
            if (t.Name == "sysname") t.Name = "nvarchar";
            if (d is ParameterizedDataTypeReference p && p.Parameters.Count > 0 && int.TryParse(p.Parameters[0].Value, out var len)) { t.Length = len; t.Precision = len; }
            if (d is ParameterizedDataTypeReference p2 && p2.Parameters.Count > 1 && int.TryParse(p2.Parameters[1].Value, out var sc)) t.Scale = sc;
            if (t.Length == 0 && t.IsString && !(d is ParameterizedDataTypeReference p3 && p3.Parameters.Count > 0)) t.Length = 1;
            return t;
        }

        static NpgsqlDbType PgType(SqlType t) => t.Name switch
        {
            "int" or "tinyint" => NpgsqlDbType.Integer, "smallint" => NpgsqlDbType.Smallint, "bigint" => NpgsqlDbType.Bigint,
            "float" or "real" => NpgsqlDbType.Double, "decimal" or "numeric" or "money" or "smallmoney" => NpgsqlDbType.Numeric,
            "bit" => NpgsqlDbType.Boolean, "datetime" or "smalldatetime" or "datetime2" or "date" => NpgsqlDbType.Timestamp,
            "uniqueidentifier" => NpgsqlDbType.Uuid, "image" or "varbinary" or "binary" or "timestamp" => NpgsqlDbType.Bytea,
            "time" => NpgsqlDbType.Time, _ => NpgsqlDbType.Citext
        };

        object Special(string name, Ctx ctx) => name.ToLowerInvariant() switch
        {
            "@@rowcount" => (int)ctx.Scope.RowCount, "@@trancount" => TranCount, "@@error" => 0, "@@fetch_status" => -1,
            "@@version" => "Microsoft SQL Server 2016 - 13.0.4096 (SQL Server stand-in on PostgreSQL)", "@@servername" => "SQLSTUB",
            "@@language" => "us_english", "@@datefirst" => 7, "@@options" => 0,
            _ => throw new TdsException(137, $"Must declare the scalar variable \"{name}\".", 15)
        };

        /// <summary>Runs one PostgreSQL statement; variables named by the emitter become typed parameters. Inside a transaction a
        /// failing statement is rolled back alone (a savepoint), as SQL Server keeps the transaction open.</summary>
        Result Query(string sql, PgEmit em, Ctx ctx, object[] values = null)
        {
            if (em != null && TranCount > 0) foreach (var (table, mode) in em.Locks) Exec($"LOCK TABLE {table} IN {mode} MODE");
            if (Program.Trace) Console.WriteLine(sql);
            using var cmd = new NpgsqlCommand(sql, Pg) { CommandTimeout = 0 };
            if (values != null) foreach (var v in values) cmd.Parameters.Add(new NpgsqlParameter { Value = v ?? DBNull.Value });
            if (em != null)
                foreach (var name in em.Params)
                {
                    var p = new NpgsqlParameter();
                    if (ctx.Scope.Vars.TryGetValue(name, out var v)) { p.NpgsqlDbType = PgType(v.Type); p.Value = v.Value ?? DBNull.Value; }
                    else { var s = Special(name, ctx); p.Value = s; }
                    cmd.Parameters.Add(p);
                }
            bool sp = TranCount > 0;
            if (sp) Exec("SAVEPOINT __stmt");
            try
            {
                var r = new Result();
                using (var rd = cmd.ExecuteReader())
                {
                    for (int i = 0; i < rd.FieldCount; i++) { r.Names.Add(rd.GetName(i)); r.Types.Add(rd.GetDataTypeName(i)); }
                    while (rd.Read())
                    {
                        var row = new object[rd.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = rd.IsDBNull(i) ? null : r.Types[i].StartsWith("numeric") ? (object)rd.GetDecimal(i) : rd.GetValue(i);
                        r.Rows.Add(row);
                    }
                    rd.Close();
                    r.Affected = rd.RecordsAffected;
                }
                if (sp) Exec("RELEASE SAVEPOINT __stmt");
                return r;
            }
            catch (PostgresException) when (sp) { Exec("ROLLBACK TO SAVEPOINT __stmt"); Exec("RELEASE SAVEPOINT __stmt"); throw; }
        }

        void Done(Ctx ctx, int curCmd, long rows, bool count = true) =>
            ctx.W.Done(TdsWriter.DoneMore | InXact | (count && !NoCount ? TdsWriter.DoneCount : 0), curCmd, rows, ctx.DoneToken);

        /// <summary>Writes a result set (or the row count of a statement without one) with T-SQL's column names and types.</summary>
        void Send(Ctx ctx, Result r, List<(string name, bool star, bool colref)> shape, int curCmd)
        {
            ctx.Scope.RowCount = r.HasRows ? r.Rows.Count : r.Affected;
            if (!r.HasRows) { Done(ctx, curCmd == 0xC1 ? 0xC1 : curCmd, r.Affected, r.Affected >= 0); return; }
            var names = Catalog.Names(Database, Pg);
            string Declared(string n) => names.TryGetValue(n, out var d) ? d : n;
            var cols = new List<Column>();
            int stars = shape?.Count(s => s.star) ?? 0, fixedCols = (shape?.Count ?? 0) - stars, si = 0;
            for (int i = 0; i < r.Types.Count; i++)
            {
                string name;
                if (shape == null || stars > 1 || (stars == 0 && shape.Count != r.Types.Count)) name = r.Names[i] == "?column?" ? "" : Declared(r.Names[i]);
                else if (shape[si].star) { name = Declared(r.Names[i]); if (i - si + 1 >= r.Types.Count - fixedCols) si++; }
                else { var s = shape[si++]; name = s.name == null ? "" : s.colref ? Declared(s.name.ToLowerInvariant()) is var d && d != s.name.ToLowerInvariant() ? d : s.name : s.name; }
                var c = Column.For(name, Regex.Replace(r.Types[i], @"\(.*?\)", ""), null);
                if (c.Tds == 0x6A)
                    c.Scale = (byte)Math.Min(38, r.Rows.Where(x => x[i] != null).Select(x => (decimal.GetBits((decimal)x[i])[3] >> 16) & 0xFF).DefaultIfEmpty(0).Max());
                cols.Add(c);
            }
            var w = ctx.W;
            w.ColMetadata(cols);
            foreach (var row in r.Rows) { w.U8(0xD1); for (int i = 0; i < cols.Count; i++) w.Value(cols[i], row[i]); }
            Done(ctx, 0xC1, r.Rows.Count);
        }

        /// <summary>The output names of a query as T-SQL gives them: alias, column name, or none for an expression.</summary>
        static List<(string, bool, bool)> Shape(QueryExpression q)
        {
            while (q is BinaryQueryExpression b) q = b.FirstQueryExpression;
            while (q is QueryParenthesisExpression p) q = p.QueryExpression;
            if (q is not QuerySpecification s) return null;
            return s.SelectElements.Select(e => e switch
            {
                SelectStarExpression => ((string)null, true, false),
                SelectScalarExpression x when x.ColumnName != null => (x.ColumnName.Value, false, false),
                SelectScalarExpression { Expression: ColumnReferenceExpression c } when c.MultiPartIdentifier != null => (c.MultiPartIdentifier.Identifiers.Last().Value, false, true),
                _ => ((string)null, false, false)
            }).ToList();
        }
    }
}
