// Stands in for SQL Server's stored procedures, system procedures (sp_executesql, sp_configure, sp_who, sp_detach_db,
// sp_fkeys) and DML triggers (translated to PostgreSQL statement triggers with transition tables inserted/deleted).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStub
{
    partial class Session
    {
        /// <summary>EXEC proc args / EXEC('sql') inside a batch.</summary>
        void Execute(ExecuteSpecification spec, IList<TSqlParserToken> t, Ctx ctx)
        {
            if (spec.ExecutableEntity is ExecutableStringList sl)
            {
                string sql = string.Concat(sl.Strings.Select(v => Column.Text(Eval(v, t, ctx) ?? "")));
                RunScript(sql, new Ctx { W = ctx.W, Scope = new Scope(), InProc = ctx.InProc });
                return;
            }
            var pr = (ExecutableProcedureReference)spec.ExecutableEntity;
            string name = pr.ProcedureReference.ProcedureReference?.Name.BaseIdentifier.Value ?? Column.Text(Eval(pr.ProcedureReference.ProcedureVariable, t, ctx));
            var args = pr.Parameters.Select(p =>
            {
                var v = Eval(p.ParameterValue, t, ctx);
                var type = p.ParameterValue is VariableReference vr && ctx.Scope.Vars.TryGetValue(vr.Name, out var var) ? var.Type : SqlType.Of(v switch
                    { null => "nvarchar", int => "int", long => "bigint", decimal => "decimal", double => "float", bool => "bit", DateTime => "datetime", byte[] => "varbinary", _ => "nvarchar" });
                return new Arg { Name = p.Variable?.Name ?? "", Value = v, Output = p.IsOutput, Type = type };
            }).ToList();
            int status = Call(name, args, new Ctx { W = ctx.W, Scope = ctx.Scope, InProc = true });
            for (int i = 0; i < args.Count; i++)
                if (args[i].Output && pr.Parameters[i].ParameterValue is VariableReference v) Assign(ctx, v.Name, args[i].Value);
            if (spec.Variable != null) Assign(ctx, spec.Variable.Name, status);
        }

        /// <summary>Calls a procedure by name with RPC or EXEC arguments; returns its return status.</summary>
        public int Call(string name, List<Arg> args, Ctx ctx)
        {
            bool noCount = NoCount;          // SET options made in a procedure end with it
            try { return CallProc(name, args, ctx); } finally { NoCount = noCount; }
        }

        int CallProc(string name, List<Arg> args, Ctx ctx)
        {
            name = Regex.Replace(name, @"[\[\]]", "");
            name = name.Substring(name.LastIndexOf('.') + 1);
            Arg A(string n, int pos) => args.FirstOrDefault(a => string.Equals(a.Name, n, StringComparison.OrdinalIgnoreCase)) ?? (args.Count > pos && string.IsNullOrEmpty(args[pos].Name) ? args[pos] : null);
            switch (name.ToLowerInvariant())
            {
                case "sp_executesql":
                {
                    var scope = new Scope();
                    foreach (var a in args.Skip(1).Where(a => !string.IsNullOrEmpty(a.Name))) scope.Vars[a.Name] = new Var { Type = a.Type, Value = a.Value };
                    if (args.Count > 1 && args[1].Value is string decl && decl.Length > 0)   // declared types and parameters not passed
                        foreach (var d in ((DeclareVariableStatement)Parse("DECLARE " + Regex.Replace(decl, @"\b(output|out|readonly)\b", "", RegexOptions.IgnoreCase)).Batches[0].Statements[0]).Declarations)
                            if (scope.Vars.TryGetValue(d.VariableName.Value, out var v)) { if (!v.Type.IsString || TypeOf(d.DataType).IsString) v.Type = TypeOf(d.DataType) is var dt && dt.Name != "" ? Keep(v.Type, dt) : v.Type; }
                            else scope.Vars[d.VariableName.Value] = new Var { Type = TypeOf(d.DataType) };
                    var c = new Ctx { W = ctx.W, Scope = scope, InProc = true };
                    try { RunScript((string)args[0].Value, c); } catch (ReturnException r) { return r.Value; }
                    foreach (var a in args.Where(a => a.Output)) a.Value = scope.Vars[a.Name].Value;
                    return 0;
                }
                case "sp_configure":
                {
                    string opt = A("@configname", 0)?.Value as string; var val = A("@configvalue", 1)?.Value;
                    if (opt != null && val != null)
                    {
                        if (Query("UPDATE mssql.config SET value = $2 WHERE name LIKE $1 || '%'", null, ctx, new object[] { opt, Convert.ToInt32(val) }).Affected == 0)
                            throw new TdsException(15123, $"The configuration option '{opt}' does not exist, or it may be an advanced option.");
                        ctx.W.Message(false, 15457, 1, 0, $"Configuration option '{opt}' changed. Run the RECONFIGURE statement to install.");
                        return 0;
                    }
                    Send(ctx, Query("SELECT name::text AS name, minimum, maximum, value AS config_value, value AS run_value FROM mssql.config WHERE $1::text IS NULL OR name LIKE $1 || '%' ORDER BY name",
                        null, ctx, new object[] { opt }), null, 0xC1);
                    return 0;
                }
                case "sp_who": case "sp_who2":
                    // This stub fixes loginame at sa and blk at '0' for every session, whereas SQL
                    // Server's sp_who reports each session's actual login and the spid that is
                    // blocking it.
                    Send(ctx, Query(@"SELECT pid AS spid, 0 AS ecid, coalesce(state, 'background') AS status, 'sa' AS loginame, coalesce(client_addr::text, '') AS hostname,
                        '0' AS blk, split_part(substr(shobj_description(datid, 'pg_database'), 7), '|', 1) AS dbname, coalesce(left(query, 16), '') AS cmd, 0 AS request_id
                        FROM pg_stat_activity WHERE shobj_description(datid, 'pg_database') LIKE 'mssql:%'", null, ctx), null, 0xC1);
                    return 0;
                case "sp_tablecollations_100": case "sp_tablecollations_90":   // SqlBulkCopy asks for its target's columns
                    // In this stub tds_collation and collation_name are always NULL, even for
                    // character columns; SQL Server's sp_tablecollations returns each character
                    // column's collation.
                    Send(ctx, Query(@"SELECT attnum::int AS colid, coalesce(col_description(attrelid, attnum), attname::text) AS name, NULL::bytea AS tds_collation,
                        NULL::text AS collation_name FROM pg_attribute WHERE attrelid = lower($1)::regclass AND attnum > 0 AND NOT attisdropped ORDER BY attnum",
                        null, ctx, new object[] { Regex.Replace(Column.Text(A("@object", 0).Value), @"^.*\.|[\[\]]", "") }), null, 0xC1);
                    return 0;
                case "sp_detach_db":
                    Catalog.Detach(Column.Text(A("@dbname", 0).Value), Pg.ProcessID);
                    return 0;
                // Only the first column of each foreign key is returned, with key_seq, update_rule
                // and delete_rule all fixed at 1. SQL Server's sp_fkeys gives one row per key
                // column and reports each key's actual update and delete rules.
                case "sp_fkeys":
                    Send(ctx, Query(@"SELECT current_database() AS pktable_qualifier, 'dbo' AS pktable_owner, obj_description(k.confrelid, 'pg_class') AS pktable_name,
                        col_description(k.confrelid, k.confkey[1]) AS pkcolumn_name, current_database() AS fktable_qualifier, 'dbo' AS fktable_owner,
                        obj_description(k.conrelid, 'pg_class') AS fktable_name, col_description(k.conrelid, k.conkey[1]) AS fkcolumn_name, 1 AS key_seq,
                        1 AS update_rule, 1 AS delete_rule, k.conname::text AS fk_name, NULL::text AS pk_name, 7 AS deferrability
                        FROM pg_constraint k WHERE k.contype = 'f' AND ($1::text IS NULL OR k.confrelid = lower($1)::regclass) AND ($2::text IS NULL OR k.conrelid = lower($2)::regclass)",
                        null, ctx, new object[] { A("@pktable_name", 0)?.Value, A("@fktable_name", 3)?.Value }), null, 0xC1);
                    return 0;
            }
            var def = Query("SELECT definition FROM mssql.procs WHERE name = $1", null, ctx, new object[] { name });
            if (def.Rows.Count == 0) throw new TdsException(2812, $"Could not find stored procedure '{name}'.");
            var script = Parse((string)def.Rows[0][0]);
            var proc = (ProcedureStatementBody)script.Batches[0].Statements[0];
            var tokens = script.ScriptTokenStream;
            var pc = new Ctx { W = ctx.W, Scope = new Scope(), InProc = true };
            for (int i = 0; i < proc.Parameters.Count; i++)
            {
                var p = proc.Parameters[i]; var a = A(p.VariableName.Value, i);
                var type = TypeOf(p.DataType);
                pc.Scope.Vars[p.VariableName.Value] = new Var { Type = type };
                if (a != null) pc.Scope.Vars[p.VariableName.Value].Value = To(type, a.Value);
                else if (p.Value != null) pc.Scope.Vars[p.VariableName.Value].Value = To(type, Eval(p.Value, tokens, pc));
                else if (p.Modifier != ParameterModifier.Output)
                    throw new TdsException(201, $"Procedure or function '{name}' expects parameter '{p.VariableName.Value}', which was not supplied.");
            }
            // a procedure runs atomically here (its own transaction when the caller has none), so that e.g. GetNextID's
            // read-and-increment of Sequences cannot interleave with another connection's
            bool own = TranCount == 0;
            if (own) Exec("BEGIN");
            int status = 0;
            try
            {
                foreach (var st in proc.StatementList.Statements) Run(st, tokens, pc);
            }
            catch (ReturnException r) { status = r.Value; }
            catch { if (own) Exec("ROLLBACK"); throw; }
            if (own) Exec("COMMIT");
            foreach (var a in args.Where(a => a.Output))
                if (pc.Scope.Vars.TryGetValue(a.Name, out var v)) { a.Value = v.Value; a.Type = v.Type; }
            return status;
        }

        static SqlType Keep(SqlType given, SqlType declared) { declared.Length = Math.Max(declared.Length, given.Length); return declared; }

        /// <summary>CREATE TRIGGER: the body becomes a plpgsql function run once per statement, with inserted/deleted as transition tables.
        /// A trigger does not fire again from its own statements (SQL Server's RECURSIVE_TRIGGERS OFF); UPDATE(col) is taken as true.</summary>
        void Trigger(TriggerStatementBody tr, IList<TSqlParserToken> t)
        {
            string name = tr.Name.BaseIdentifier.Value, table = PgEmit.Name(tr.TriggerObject.Name), fn = "mssql." + PgEmit.Ident("tr_" + name);
            var decl = new StringBuilder(); var body = new StringBuilder();
            string V(string n) => "v_" + n.TrimStart('@').ToLowerInvariant();
            string E(TSqlFragment f) => new PgEmit(t) { PlVar = V }.Emit(f);
            void S(TSqlStatement st)
            {
                switch (st)
                {
                    // SET options and SET TRANSACTION ISOLATION LEVEL in a trigger body are
                    // dropped here, so they have no effect, unlike SQL Server, where they apply
                    // until the trigger ends.
                    case PredicateSetStatement or SetTransactionIsolationLevelStatement: break;
                    case BeginEndBlockStatement b: foreach (var s in b.StatementList.Statements) S(s); break;
                    case DeclareVariableStatement d:
                        foreach (var v in d.Declarations)
                        {
                            decl.Append($"{V(v.VariableName.Value)} {new PgEmit(t) { Ddl = true }.Type(v.DataType)};\n");
                            if (v.Value != null) body.Append($"{V(v.VariableName.Value)} := {E(v.Value)};\n");
                        }
                        break;
                    case SetVariableStatement s: body.Append($"{V(s.Variable.Name)} := {E(s.Expression)};\n"); break;
                    case IfStatement i:
                        body.Append("IF " + E(i.Predicate) + " THEN\n"); S(i.ThenStatement);
                        if (i.ElseStatement != null) { body.Append("ELSE\n"); S(i.ElseStatement); }
                        body.Append("END IF;\n");
                        break;
                    case ReturnStatement: body.Append("RETURN NULL;\n"); break;
                    // Only RAISERROR's message argument is used, and the statement always raises
                    // an exception. In SQL Server, a severity of 10 or lower only sends an
                    // informational message, and execution goes on.
                    case RaiseErrorStatement r: body.Append($"RAISE EXCEPTION '%', {E(r.FirstParameter)};\n"); break;
                    case RollbackTransactionStatement: body.Append("RAISE EXCEPTION 'The transaction ended in the trigger. The batch has been aborted.';\n"); break;
                    case SelectStatement s when s.QueryExpression is QuerySpecification q && q.SelectElements.Any(e => e is SelectSetVariable):
                    {
                        var em = new PgEmit(t) { PlVar = V }; var vars = q.SelectElements.OfType<SelectSetVariable>().ToList();
                        foreach (var v in vars) em.Replace(v.FirstTokenIndex, v.Expression.FirstTokenIndex - 1, "");
                        string sql = em.Emit(s); int from = q.FromClause == null ? -1 : q.FromClause.FirstTokenIndex;
                        body.Append(from < 0 ? sql + " INTO " + string.Join(", ", vars.Select(v => V(v.Variable.Name))) + ";\n"
                            : Regex.Replace(sql, @"\bFROM\b", "INTO " + string.Join(", ", vars.Select(v => V(v.Variable.Name))) + " FROM", RegexOptions.IgnoreCase).Insert(0, "") + ";\n");
                        break;
                    }
                    default: body.Append(E(st) + ";\n"); break;
                }
            }
            foreach (var s in tr.StatementList.Statements) S(s);
            var sql = new StringBuilder($"CREATE OR REPLACE FUNCTION {fn}() RETURNS trigger LANGUAGE plpgsql AS $__$\nDECLARE\n{decl}BEGIN\n" +
                $"IF pg_trigger_depth() > 1 THEN RETURN NULL; END IF;\n{body}RETURN NULL;\nEND $__$;\n");
            foreach (var a in tr.TriggerActions)
            {
                // The trigger's type is never read, so an INSTEAD OF trigger is created here as an
                // AFTER trigger that runs once the statement has already changed the table. In SQL
                // Server, an INSTEAD OF trigger runs in place of the statement.
                var (suffix, ev, refs) = a.TriggerActionType switch
                {
                    TriggerActionType.Insert => ("__ins", "INSERT", "NEW TABLE AS inserted"),
                    TriggerActionType.Update => ("__upd", "UPDATE", "OLD TABLE AS deleted NEW TABLE AS inserted"),
                    _ => ("__del", "DELETE", "OLD TABLE AS deleted")
                };
                string tg = PgEmit.Ident(name.ToLowerInvariant() + suffix);
                sql.Append($"DROP TRIGGER IF EXISTS {tg} ON {table};\nCREATE TRIGGER {tg} AFTER {ev} ON {table} REFERENCING {refs} FOR EACH STATEMENT EXECUTE FUNCTION {fn}();\n" +
                    $"COMMENT ON TRIGGER {tg} ON {table} IS '{name.Replace("'", "''")}';\n");
            }
            Exec(sql.ToString());
        }
    }
}
