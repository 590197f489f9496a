// Stands in for SQL Server's T-SQL compiler: rewrites a parsed T-SQL fragment (Microsoft.SqlServer.TransactSql.ScriptDom)
// into PostgreSQL's dialect by patching its token stream (tokens that need no change pass through as written).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStub
{
    /// <summary>Rewrites one fragment of a parsed script. Variables become $n parameters (or plpgsql names), in order of first use.</summary>
    class PgEmit : TSqlFragmentVisitor
    {
        readonly IList<TSqlParserToken> T;
        readonly Dictionary<int, (int end, string text)> _rep = new();
        readonly Dictionary<int, string> _before = new(), _after = new();
        readonly HashSet<int> _claimed = new();
        public readonly List<string> Params;                 // variable names for $1..$n
        public Func<string, string> PlVar;                   // plpgsql mode: @x -> v_x
        public Func<string, SqlType> VarType = _ => null;
        public bool Ddl;                                     // string types become citext (table columns, variables)
        public readonly List<(string table, string mode)> Locks = new();
        public readonly List<string> Returning = new();      // UPDATE ... SET @v = col = expr

        public PgEmit(IList<TSqlParserToken> tokens, List<string> parms = null) { T = tokens; Params = parms ?? new List<string>(); }
        PgEmit Sub() => new PgEmit(T, Params) { PlVar = PlVar, VarType = VarType, Ddl = Ddl };

        public static TSqlScript Parse(string sql)
        {
            // Only the first parser error is raised, as error 102 with severity 15 and the
            // parser's own message, not SQL Server's "Incorrect syntax near" wording.
            var script = (TSqlScript)new TSql160Parser(true).Parse(new StringReader(sql), out var errors);
            if (errors.Count > 0)
                throw new TdsException(102, $"{errors[0].Message} (line {errors[0].Line}).", 15);
            return script;
        }

        /// <summary>The PostgreSQL text of the fragment.</summary>
        public string Emit(TSqlFragment f)
        {
            if (Ddl) DdlCleanup(f.FirstTokenIndex, f.LastTokenIndex);
            f.Accept(this);
            string text = Text(f.FirstTokenIndex, f.LastTokenIndex).Trim().TrimEnd(';');
            return f is ExistsPredicate && !Is(f.FirstTokenIndex, "EXISTS") ? "EXISTS " + text : text;   // IF EXISTS (..): the parser leaves EXISTS out
        }

        public string Text(int a, int b)
        {
            var sb = new StringBuilder();
            for (int i = a; i <= b; i++)
            {
                if (_before.TryGetValue(i, out var pre)) sb.Append(pre);
                if (_rep.TryGetValue(i, out var r)) { sb.Append(r.text); i = r.end; }
                else sb.Append(T[i].TokenType == TSqlTokenType.Variable && !_claimed.Contains(i) ? Var(T[i].Text) : T[i].Text);
                if (_after.TryGetValue(i, out var post)) sb.Append(post);
            }
            return sb.ToString();
        }

        public bool Replace(int a, int b, string text)
        {
            for (int i = a; i <= b; i++) if (_claimed.Contains(i)) return false;
            for (int i = a; i <= b; i++) _claimed.Add(i);
            _rep[a] = (b, text);
            return true;
        }
        public bool Replace(TSqlFragment f, string text) => f != null && Replace(f.FirstTokenIndex, f.LastTokenIndex, text);
        void Before(int i, string s) => _before[i] = (_before.TryGetValue(i, out var o) ? o : "") + s;
        void After(int i, string s) => _after[i] = s + (_after.TryGetValue(i, out var o) ? o : "");
        int Next(int i) { do i++; while (i < T.Count && IsSpace(T[i])); return i; }
        int Prev(int i) { do i--; while (i >= 0 && IsSpace(T[i])); return i; }
        static bool IsSpace(TSqlParserToken t) => t.TokenType is TSqlTokenType.WhiteSpace or TSqlTokenType.SingleLineComment or TSqlTokenType.MultilineComment;
        bool Is(int i, string text) => i >= 0 && i < T.Count && string.Equals(T[i].Text, text, StringComparison.OrdinalIgnoreCase);

        // ---- names ----
        static readonly HashSet<string> Reserved = new(("all analyse analyze and any array as asc asymmetric both case cast check collate column constraint create " +
            "current_catalog current_date current_role current_time current_timestamp current_user default deferrable desc distinct do else end except " +
            "false fetch for foreign from grant group having in initially intersect into lateral leading limit localtime localtimestamp not null offset on " +
            "only or order placing primary references returning select session_user some symmetric table then to trailing true union unique user using " +
            "variadic when where window with authorization binary collation concurrently cross current_schema freeze full ilike inner is isnull join left " +
            "like natural notnull outer overlaps right similar tablesample verbose between bigint bit boolean char character coalesce dec decimal exists " +
            "extract float greatest grouping inout int integer interval least national nchar none normalize nullif numeric out overlay position precision " +
            "real row setof smallint substring time timestamp treat trim values varchar xmlattributes xmlconcat xmlelement xmlexists xmlforest xmlnamespaces " +
            "xmlparse xmlpi xmlroot xmlserialize xmltable").Split(' '));

        /// <summary>A T-SQL identifier as PostgreSQL names it: folded to lower case, quoted where needed.</summary>
        public static string Ident(string name)
        {
            var l = name.ToLowerInvariant();
            return Regex.IsMatch(l, "^[a-z_][a-z0-9_]*$") && !Reserved.Contains(l) ? l : "\"" + l.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>A table/procedure name without server, database and dbo parts; sys and INFORMATION_SCHEMA map to the stand-in's views.</summary>
        public static string Name(SchemaObjectName n)
        {
            // Server and database parts are dropped, so a three- or four-part name resolves in the
            // current database, where SQL Server uses the named database or linked server.
            var b = Ident(n.BaseIdentifier.Value); var s = n.SchemaIdentifier?.Value?.ToLowerInvariant();
            return s switch { null or "" or "dbo" => b, "sys" => "sys." + b, "information_schema" => "mssql_is." + b, _ => Ident(s) + "." + b };
        }

        string Var(string name)
        {
            if (PlVar != null) return PlVar(name);
            int i = Params.FindIndex(p => string.Equals(p, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) { Params.Add(name); i = Params.Count - 1; }
            return "$" + (i + 1);
        }

        // ---- types ----
        public string Type(DataTypeReference d)
        {
            if (d is not SqlDataTypeReference s) return d.Name.BaseIdentifier.Value.ToLowerInvariant() switch { "sysname" => Ddl ? "citext" : "varchar(128)", "xml" => "text", var x => Ident(x) };
            var p = s.Parameters.Select(x => x is MaxLiteral ? "max" : x.Value).ToList();
            switch (s.SqlDataTypeOption)
            {
                case SqlDataTypeOption.Int: return "integer";
                case SqlDataTypeOption.BigInt: return "bigint";
                // tinyint becomes smallint, which accepts negative values and values above 255
                // that SQL Server's tinyint rejects.
                case SqlDataTypeOption.SmallInt: case SqlDataTypeOption.TinyInt: return "smallint";
                case SqlDataTypeOption.Bit: return "boolean";
                case SqlDataTypeOption.Float: return p.Count > 0 && int.Parse(p[0]) <= 24 ? "real" : "double precision";
                case SqlDataTypeOption.Real: return "real";
                case SqlDataTypeOption.Decimal: case SqlDataTypeOption.Numeric:
                    return $"numeric({(p.Count > 0 ? p[0] : "18")},{(p.Count > 1 ? p[1] : "0")})";
                case SqlDataTypeOption.Money: case SqlDataTypeOption.SmallMoney: return "numeric(19,4)";
                // All three become millisecond timestamps: smalldatetime keeps the seconds SQL
                // Server rounds away, and datetime2 loses its default 100-nanosecond precision.
                case SqlDataTypeOption.DateTime: case SqlDataTypeOption.SmallDateTime: case SqlDataTypeOption.DateTime2: return "timestamp(3)";
                case SqlDataTypeOption.DateTimeOffset: return "timestamptz";
                case SqlDataTypeOption.Date: return "date";
                case SqlDataTypeOption.Time: return "time";
                // char and nchar become varchar, so values are not blank-padded to the declared
                // length as SQL Server pads them.
                case SqlDataTypeOption.Char: case SqlDataTypeOption.NChar: case SqlDataTypeOption.VarChar: case SqlDataTypeOption.NVarChar:
                    if (Ddl) return "citext";
                    return p.Count == 0 ? "varchar(30)" : p[0] == "max" ? "text" : $"varchar({p[0]})";
                case SqlDataTypeOption.Text: case SqlDataTypeOption.NText: return Ddl ? "citext" : "text";
                case SqlDataTypeOption.UniqueIdentifier: return "uuid";
                // sql_variant becomes text and loses the base type that SQL Server keeps with each
                // value.
                case SqlDataTypeOption.Sql_Variant: return "text";
                // timestamp and rowversion become plain bytea, which is not filled in and changed
                // on each row write as SQL Server does.
                default: return "bytea";    // binary, varbinary, image, timestamp, rowversion
            }
        }

        static bool IsCharType(DataTypeReference d) => d is SqlDataTypeReference s && s.SqlDataTypeOption is SqlDataTypeOption.Char or SqlDataTypeOption.NChar
            or SqlDataTypeOption.VarChar or SqlDataTypeOption.NVarChar or SqlDataTypeOption.Text or SqlDataTypeOption.NText;

        /// <summary>Whether T-SQL types the expression as a string, so that + concatenates.</summary>
        bool IsString(ScalarExpression e) => e switch
        {
            StringLiteral => true,
            CastCall c => IsCharType(c.DataType),
            ConvertCall c => IsCharType(c.DataType),
            ParenthesisExpression p => IsString(p.Expression),
            BinaryExpression b => b.BinaryExpressionType == BinaryExpressionType.Add && (IsString(b.FirstExpression) || IsString(b.SecondExpression)),
            LeftFunctionCall or RightFunctionCall => true,
            CoalesceExpression c => c.Expressions.Any(IsString),
            SearchedCaseExpression c => c.WhenClauses.Any(w => IsString(w.ThenExpression)) || (c.ElseExpression != null && IsString(c.ElseExpression)),
            SimpleCaseExpression c => c.WhenClauses.Any(w => IsString(w.ThenExpression)) || (c.ElseExpression != null && IsString(c.ElseExpression)),
            FunctionCall f => f.FunctionName.Value.ToUpperInvariant() switch
            {
                "LTRIM" or "RTRIM" or "UPPER" or "LOWER" or "SUBSTRING" or "REPLACE" or "STR" or "REVERSE" or "CHAR" or "NCHAR" or "SPACE"
                    or "REPLICATE" or "DATENAME" or "QUOTENAME" or "TRIM" or "CONCAT" or "DB_NAME" or "OBJECT_NAME" => true,
                "ISNULL" => f.Parameters.Any(IsString),
                _ => false
            },
            VariableReference v => VarType(v.Name)?.IsString == true,
            _ => false
        };

        // ---- token-level clean-up of DDL options PostgreSQL has no use for ----
        void DdlCleanup(int a, int b)
        {
            // Index options such as IGNORE_DUP_KEY and column COLLATE clauses are removed: a
            // duplicate key then fails rather than being skipped with a warning, and comparisons
            // no longer follow the declared collation.
            for (int i = a; i <= b; i++)
            {
                var t = T[i].Text.ToUpperInvariant();
                if (t is "CLUSTERED" or "NONCLUSTERED") Replace(i, i, "");
                else if ((t is "ON" or "TEXTIMAGE_ON") && (Is(Next(i), "[PRIMARY]") || Is(Next(i), "PRIMARY") || Is(Next(i), "\"PRIMARY\"")))
                    Replace(i, Next(i), "");
                else if (t == "WITH" && Is(Next(i), "(") && Regex.IsMatch(T[Next(Next(i))].Text, "^(PAD_INDEX|FILLFACTOR|STATISTICS_NORECOMPUTE|IGNORE_DUP_KEY|ALLOW_ROW_LOCKS|ALLOW_PAGE_LOCKS|DATA_COMPRESSION|SORT_IN_TEMPDB|ONLINE|DROP_EXISTING)$", RegexOptions.IgnoreCase))
                {
                    int j = Next(i); int depth = 0;
                    for (; j <= b; j++) { if (T[j].Text == "(") depth++; else if (T[j].Text == ")" && --depth == 0) break; }
                    Replace(i, j, "");
                }
                else if (t == "WITH" && Is(Next(i), "VALUES")) Replace(i, Next(i), "");
                else if (t == "COLLATE") Replace(i, Next(i), "");
            }
        }

        // ---- rules ----
        public override void Visit(SchemaObjectName n) { if (n.BaseIdentifier != null) Replace(n, Name(n)); }

        public override void Visit(Identifier id)
        {
            if (id.FirstTokenIndex >= 0 && id.FirstTokenIndex == id.LastTokenIndex) Replace(id, Ident(id.Value));
        }

        public override void Visit(VariableReference v) => Replace(v, Var(v.Name));

        public override void Visit(GlobalVariableExpression g) => Replace(g, g.Name.ToLowerInvariant() switch
        {
            "@@identity" => "lastval()", "@@spid" => "pg_backend_pid()", _ => Var(g.Name)
        });

        public override void Visit(StringLiteral s) { if (s.IsNational && T[s.FirstTokenIndex].Text.StartsWith("N", StringComparison.OrdinalIgnoreCase)) Replace(s, T[s.FirstTokenIndex].Text.Substring(1)); }

        public override void Visit(DataTypeReference d) => Replace(d, Type(d));

        public override void Visit(BinaryLiteral b) => Replace(b, "'\\x" + b.Value.Substring(2) + "'::bytea");

        public override void Visit(ColumnDefinition c)
        {
            if (c.DataType is SqlDataTypeReference { SqlDataTypeOption: SqlDataTypeOption.Bit })     // bit DEFAULT 0 -> boolean DEFAULT false
                foreach (var d in c.Constraints.OfType<DefaultConstraintDefinition>().Append(c.DefaultConstraint))
                    if (d?.Expression is IntegerLiteral il || (d?.Expression as ParenthesisExpression)?.Expression is IntegerLiteral il2 && (il = il2) != null)
                        Replace(d.Expression, il.Value == "0" ? "false" : "true");
            // The generated column is always STORED, where SQL Server computes it on read unless
            // it is PERSISTED. Its type is text unless the expression is a CAST or CONVERT, where
            // SQL Server infers the type from the expression.
            if (c.ComputedColumnExpression != null)      // Name AS expr: a stored generated column
            {
                var e = c.ComputedColumnExpression; var dt = (e as CastCall)?.DataType ?? (e as ConvertCall)?.DataType;
                string type = dt == null ? "text" : Type(dt), expr = new PgEmit(T, Params) { VarType = VarType }.Emit(e);
                Replace(c.ColumnIdentifier.LastTokenIndex + 1, c.LastTokenIndex, $" {type} GENERATED ALWAYS AS ({expr}) STORED");
            }
            // BY DEFAULT accepts explicit values in the column, which SQL Server's IDENTITY
            // refuses unless IDENTITY_INSERT is on.
            if (c.IdentityOptions != null)
                Replace(c.IdentityOptions, "GENERATED BY DEFAULT AS IDENTITY" + (c.IdentityOptions.IdentitySeed != null
                    ? $" (START WITH {Sub().Emit(c.IdentityOptions.IdentitySeed)} INCREMENT BY {Sub().Emit(c.IdentityOptions.IdentityIncrement)})" : ""));
        }

        public override void Visit(UniqueConstraintDefinition u)
        {
            foreach (var c in u.Columns) if (c.SortOrder != SortOrder.NotSpecified) Replace(c.LastTokenIndex, c.LastTokenIndex, "");
        }

        public override void Visit(FunctionCall f)
        {
            var name = f.FunctionName.Value.ToUpperInvariant();
            // SCOPE_IDENTITY and IDENT_CURRENT both become a bare lastval() with their arguments
            // dropped, so IDENT_CURRENT ignores its table. USER_NAME, SUSER_NAME and SUSER_SNAME
            // become current_user and ignore any id SQL Server would look up. SYSDATETIME goes to
            // the same getdate as GETDATE.
            string pg = name switch
            {
                "ISNULL" => "coalesce", "COUNT_BIG" => "count", "SCOPE_IDENTITY" or "IDENT_CURRENT" => "lastval", "NEWID" => "gen_random_uuid",
                "DATALENGTH" => "octet_length", "CEILING" => "ceiling", "GETUTCDATE" => "getutcdate", "SYSDATETIME" => "getdate",
                "SUSER_SNAME" or "USER_NAME" or "SUSER_NAME" => "current_user", "CHAR" or "NCHAR" => "chr", "TRIM" => "btrim",
                "REPLICATE" => "repeat", "LOG" => "ln", _ => name.ToLowerInvariant()
            };
            if (f.CallTarget == null) Replace(f.FunctionName, Regex.IsMatch(pg, "^[a-z_][a-z0-9_]*$") ? pg : "\"" + pg + "\"");
            if (pg == "current_user" || pg == "lastval") Replace(f.FunctionName.FirstTokenIndex + 1, f.LastTokenIndex, pg == "lastval" ? "()" : "");
            if (name == "ISNULL") LiteralsTyped(f.Parameters);
            if (name == "COUNT") { Before(f.FirstTokenIndex, "CAST("); After(f.LastTokenIndex, " AS integer)"); }
            if (name == "SUM" && f.OverClause == null) { Before(f.FirstTokenIndex, "mssql.sum_type("); After(f.LastTokenIndex, ")"); }   // SUM(int) is int
            if (name is "DATEADD" or "DATEDIFF" or "DATEPART" or "DATENAME" && f.Parameters.Count > 0)
            {
                if (f.Parameters[0] is ColumnReferenceExpression u) Replace(u, "'" + u.MultiPartIdentifier.Identifiers.Last().Value.ToLowerInvariant() + "'");
                if (f.Parameters[0] is IdentifierLiteral l) Replace(l, "'" + l.Value.ToLowerInvariant() + "'");
                // an integer where T-SQL wants a date counts days from 1900-01-01
                foreach (var p in f.Parameters.Skip(name == "DATEADD" ? 2 : 1))
                    if (p is IntegerLiteral il) Replace(il, $"(timestamp '1900-01-01' + interval '{il.Value} day')");
            }
        }

        /// <summary>
        /// UPDATE(column) is always true, whether or not the statement touched the column as SQL
        /// Server checks.
        /// </summary>
        public override void Visit(UpdateCall u) => Replace(u, "true");

        public override void Visit(CoalesceExpression c) => LiteralsTyped(c.Expressions);

        /// <summary>ISNULL(date, 0), COALESCE(float, ''): T-SQL converts the literal to the first argument's type (0 as a date is
        /// 1900-01-01, '' as a number is 0); PostgreSQL does not, so the literal goes through mssql.as_type(first, literal), and any
        /// other argument (ISNULL(date, string)) through mssql.as_first(first, argument).</summary>
        void LiteralsTyped(IList<ScalarExpression> args)
        {
            if (args.Count < 2 || args[0] is Literal) return;
            foreach (var a in args.Skip(1))
                if (a is IntegerLiteral || a is StringLiteral { Value: "" } || a is UnaryExpression { Expression: IntegerLiteral })
                    Replace(a, $"mssql.as_type({Sub().Emit(args[0])}, {Sub().Emit(a)})");
                else if (a is not Literal) { Before(a.FirstTokenIndex, $"mssql.as_first({Sub().Emit(args[0])}, "); After(a.LastTokenIndex, ")"); }
        }

        public override void Visit(ConvertCall c)
        {
            string type = Type(c.DataType);
            if (c.Style != null && IsCharType(c.DataType))
            {
                Replace(c.FirstTokenIndex, c.Parameter.FirstTokenIndex - 1, "CAST(convert_style(");
                Replace(c.Parameter.LastTokenIndex + 1, c.LastTokenIndex, ", " + Sub().Emit(c.Style) + ") AS " + type + ")");
            }
            else
            {
                Replace(c.FirstTokenIndex, c.Parameter.FirstTokenIndex - 1, "CAST(");
                Replace(c.Parameter.LastTokenIndex + 1, c.LastTokenIndex, " AS " + type + ")");
            }
        }

        public override void Visit(BinaryExpression b)
        {
            if (b.BinaryExpressionType != BinaryExpressionType.Add || !(IsString(b.FirstExpression) || IsString(b.SecondExpression))) return;
            for (int i = b.FirstExpression.LastTokenIndex + 1; i < b.SecondExpression.FirstTokenIndex; i++)
                if (T[i].Text == "+") Replace(i, i, "||");
            Before(b.FirstTokenIndex, "("); After(b.LastTokenIndex, ")");
        }

        public override void Visit(QuerySpecification q)
        {
            int end = q.LastTokenIndex;
            if (q.ForClause is XmlForClause x)
            {
                // (SELECT ', ' + Name FROM ... FOR XML PATH('')) concatenates the rows: string_agg over the same query
                int a = x.FirstTokenIndex;
                while (!Is(a, "FOR")) a--;
                Replace(a, x.LastTokenIndex, ") __x");
                // a named column makes an element per row: <name>value</name>; values are XML-escaped
                string el = q.SelectElements[0] is SelectScalarExpression se ? se.ColumnName?.Value ?? (se.Expression as ColumnReferenceExpression)?.MultiPartIdentifier.Identifiers.Last().Value : null;
                bool aliased = q.SelectElements[0] is SelectScalarExpression { ColumnName: not null };
                string v = $"replace(replace(replace(__x.{(aliased ? Ident(el) : "__v")}::text, '&', '&amp;'), '<', '&lt;'), '>', '&gt;')";
                Before(q.FirstTokenIndex, $"SELECT string_agg({(el == null ? v : $"'<{el}>' || {v} || '</{el}>'")}, '') FROM (");
                if (!aliased) After(q.SelectElements[0].LastTokenIndex, " AS __v");
                end = Prev(a);
            }
            if (q.TopRowFilter != null)
            {
                string n = Sub().Emit(q.TopRowFilter.Expression);
                Replace(q.TopRowFilter, "");
                After(end, " LIMIT " + n);
            }
        }

        public override void Visit(SelectScalarExpression e)
        {
            if (e.ColumnName == null) return;
            string alias = e.ColumnName.Value;
            if (e.ColumnName.FirstTokenIndex < e.Expression.FirstTokenIndex)          // alias = expr
            {
                Replace(e.ColumnName.FirstTokenIndex, e.Expression.FirstTokenIndex - 1, "");
                After(e.Expression.LastTokenIndex, " AS " + Ident(alias));
            }
            else if (e.ColumnName.ValueExpression != null)                            // expr 'alias'
                Replace(e.ColumnName, (Is(Prev(e.ColumnName.FirstTokenIndex), "AS") ? "" : "AS ") + Ident(alias));
        }

        public override void Visit(QueryDerivedTable d)
        {
            // a bare NULL column of a derived table is int in SQL Server (so it unions with numbers); PostgreSQL would make it text
            if (d.QueryExpression is QuerySpecification q)
                foreach (var e in q.SelectElements.OfType<SelectScalarExpression>())
                {
                    var x = e.Expression;
                    while (x is ParenthesisExpression p) x = p.Expression;
                    if (x is NullLiteral) Replace(x, "NULL::integer");
                }
        }

        public override void Visit(NamedTableReference t)
        {
            if (t.TableHints.Count == 0) return;
            // Hints other than TABLOCK, TABLOCKX, and UPDLOCK or XLOCK with HOLDLOCK or
            // SERIALIZABLE are only removed, so NOLOCK no longer reads uncommitted rows and
            // READPAST no longer skips locked ones.
            int a = Prev(t.TableHints[0].FirstTokenIndex), b = Next(t.TableHints.Last().LastTokenIndex);
            if (Is(a, "(") && Is(Prev(a), "WITH")) a = Prev(a);
            Replace(a, Is(b, ")") ? b : b - 1, "");
            var kinds = t.TableHints.Select(h => h.HintKind).ToList();
            // PostgreSQL has no key-range locks: a range held for update (UPDLOCK/XLOCK with HOLDLOCK) locks the table against other such writers
            bool held = kinds.Contains(TableHintKind.HoldLock) || kinds.Contains(TableHintKind.Serializable);
            string mode = kinds.Contains(TableHintKind.TabLockX) ? "EXCLUSIVE" : kinds.Contains(TableHintKind.TabLock) ? "SHARE"
                : held && (kinds.Contains(TableHintKind.UpdLock) || kinds.Contains(TableHintKind.XLock)) ? "SHARE ROW EXCLUSIVE" : null;
            if (mode != null) Locks.Add((Name(t.SchemaObject), mode));
        }

        public override void Visit(InsertSpecification i)
        {
            if (!Is(Next(i.FirstTokenIndex), "INTO") && i.Target != null) Before(i.Target.FirstTokenIndex, "INTO ");
        }

        public override void Visit(DeleteSpecification d)
        {
            if (!Is(Next(d.FirstTokenIndex), "FROM") && d.Target != null) Before(d.Target.FirstTokenIndex, "FROM ");
            if (d.FromClause != null && d.Target is NamedTableReference nt)
                MoveTargetOutOfFrom(d.FromClause, nt, d.WhereClause, d.LastTokenIndex, "USING");
        }

        public override void Visit(UpdateSpecification u)
        {
            foreach (var s in u.SetClauses.OfType<AssignmentSetClause>())
                if (s.Variable != null && s.Column != null)                          // SET @v = col = expr
                {
                    Replace(s.Variable.FirstTokenIndex, s.Column.FirstTokenIndex - 1, "");
                    Returning.Add(s.Variable.Name);
                    After(u.LastTokenIndex, (Returning.Count == 1 ? " RETURNING " : ", ") + Ident(s.Column.MultiPartIdentifier.Identifiers.Last().Value));
                }
            if (u.FromClause != null && u.Target is NamedTableReference nt) MoveTargetOutOfFrom(u.FromClause, nt, u.WhereClause, u.LastTokenIndex, null);
        }

        /// <summary>UPDATE T SET .. FROM T [alias] JOIN X ON c: PostgreSQL names the target once, so T leaves the FROM list and c joins the WHERE.</summary>
        void MoveTargetOutOfFrom(FromClause from, NamedTableReference target, WhereClause where, int last, string usingWord)
        {
            string tn = target.SchemaObject.BaseIdentifier.Value;
            QualifiedJoin join = null; NamedTableReference inner = null;
            for (var r = from.TableReferences[0]; r is QualifiedJoin q; r = q.FirstTableReference)
                if (q.FirstTableReference is NamedTableReference n) { join = q; inner = n; }
            if (inner == null) return;
            bool same(string s) => string.Equals(s, tn, StringComparison.OrdinalIgnoreCase);
            if (!same(inner.Alias?.Value) && !same(inner.SchemaObject.BaseIdentifier.Value)) return;
            string alias = inner.Alias?.Value;
            if (alias != null) Replace(target, Name(inner.SchemaObject) + " AS " + Ident(alias));
            string cond = Sub().Emit(join.SearchCondition);
            Replace(inner.FirstTokenIndex, join.SecondTableReference.FirstTokenIndex - 1, "");
            Replace(join.SecondTableReference.LastTokenIndex + 1, join.SearchCondition.LastTokenIndex, "");
            if (usingWord != null) Replace(from.FirstTokenIndex, from.FirstTokenIndex, usingWord);
            if (where != null) { Before(where.SearchCondition.FirstTokenIndex, "(" + cond + ") AND ("); After(where.LastTokenIndex, ")"); }
            else After(last, " WHERE " + cond);
        }
    }
}
