// Stands in for one SQL Server connection (SPID): login, SQL batches, RPC (sp_executesql and procedures by name) and
// transaction-manager requests, each client connection backed by one PostgreSQL connection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace SqlServerStub
{
    partial class Session
    {
        readonly TcpClient _client;
        TdsStream _io;
        public NpgsqlConnection Pg;
        public string Database = "master", LoginDatabase = "master";
        public int TranCount;
        long _tranDesc, _nextDesc;
        public bool NoCount, TempTables;

        public Session(TcpClient c) { _client = c; }
        public Session(NpgsqlConnection pg, string database) { Pg = pg; Database = LoginDatabase = database; }

        public void Run()
        {
            using var _ = _client;
            _io = new TdsStream(_client.GetStream());
            try
            {
                while (true)
                {
                    var msg = _io.Read(out byte type, out byte status);
                    if (msg == null) break;
                    // Only status bit 0x08 calls Reset; with 0x10, a reset that keeps the
                    // transaction, nothing here is reset, though SQL Server still resets the
                    // session's other state. Both bits get the reset acknowledgement (ENVCHANGE
                    // 18) on the next line.
                    if ((status & 0x08) != 0) Reset();
                    var w = new TdsWriter();
                    if ((status & 0x18) != 0) w.EnvChangeBytes(18, Array.Empty<byte>(), Array.Empty<byte>());
                    try
                    {
                        switch (type)
                        {
                            case 0x12: _io.Write(4, Prelogin()); continue;
                            case 0x10: if (!Login(msg, w)) { _io.Write(4, w.ToArray()); return; } continue;
                            case 0x01: Batch(msg, w); break;
                            case 0x03: Rpc(msg, w); break;
                            case 0x0E: TransactionManager(msg, w); break;
                            case 0x07: BulkLoad(msg, w); break;
                            case 0x06: w.Done(TdsWriter.DoneAttn, 0, 0); break;
                            default: throw new TdsException(4002, $"The incoming tabular data stream (TDS) protocol stream is incorrect (packet type {type}).");
                        }
                    }
                    catch (Exception e) { Error(w, e); w.Done(TdsWriter.DoneError, 0, 0); }
                    _io.Write(4, w.ToArray());
                }
            }
            catch (Exception e) when (e is System.IO.IOException or SocketException or ObjectDisposedException) { }
            catch (Exception e) { Console.Error.WriteLine(e); }
            finally { Pg?.Dispose(); }
        }

        byte[] Prelogin()
        {
            // VERSION 13.0.4096, ENCRYPTION = NOT_SUP (no TLS), INSTOPT, THREADID, MARS off
            var opts = new (byte tok, byte[] data)[] { (0, new byte[] { 13, 0, 0x10, 0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[4]), (4, new byte[] { 0 }) };
            var w = new TdsWriter(); int off = opts.Length * 5 + 1;
            foreach (var o in opts) { w.U8(o.tok); w.U8(off >> 8); w.U8(off); w.U8(0); w.U8(o.data.Length); off += o.data.Length; }
            w.U8(0xFF);
            foreach (var o in opts) w.Bytes(o.data);
            return w.ToArray();
        }

        bool Login(byte[] msg, TdsWriter w)
        {
            var r = new TdsReader(msg);
            int packetSize = BitConverter.ToInt32(msg, 8);
            string Field(int at) { int off = BitConverter.ToUInt16(msg, at), len = BitConverter.ToUInt16(msg, at + 2); return Encoding.Unicode.GetString(msg, off, len * 2); }
            string user = Field(40), database = Field(68), file = Field(82);
            var pw = msg.Skip(BitConverter.ToUInt16(msg, 44)).Take(BitConverter.ToUInt16(msg, 46) * 2)
                .Select(b => (byte)(((b ^ 0xA5) << 4 | (b ^ 0xA5) >> 4) & 0xFF)).ToArray();
            string password = Encoding.Unicode.GetString(pw);
            try
            {
                // Any user name and password log in when Program.Password is null, while SQL
                // Server checks the credentials of every login.
                if (Program.Password != null && (user != Program.User || password != Program.Password))
                    throw new TdsException(18456, $"Login failed for user '{user}'.", 14);
                string name = Catalog.Attach(database, file);
                Pg = Catalog.Open(name);
                Database = LoginDatabase = name;
            }
            catch (Exception e) { Error(w, e is TdsException ? e : new TdsException(4060, $"Cannot open database \"{database}{file}\" requested by the login. The login failed. {e.Message}", 11)); w.Done(TdsWriter.DoneError, 0, 0); return false; }
            w.EnvChange(1, Database, "master");
            w.Message(false, 5701, 2, 0, $"Changed database context to '{Database}'.");
            w.EnvChangeBytes(7, TdsWriter.Collation, Array.Empty<byte>());
            w.EnvChange(2, "us_english", "");
            w.Token(0xAD, t => { t.U8(1); t.Bytes(new byte[] { 0x74, 0, 0, 4 }); t.BVarChar("Microsoft SQL Server"); t.Bytes(new byte[] { 13, 0, 0x10, 0 }); });
            int size = Math.Clamp(packetSize == 0 ? 4096 : packetSize, 512, 32767);
            w.EnvChange(4, size.ToString(), "4096");
            w.Done(0, 0, 0);
            _io.Write(4, w.ToArray());
            _io.PacketSize = size;
            return true;
        }

        void Reset()
        {
            if (Pg == null) return;
            if (TranCount > 0) Rollback(null);
            if (TempTables) { Exec("DISCARD TEMP"); TempTables = false; }
            NoCount = false;
            if (!string.Equals(Database, LoginDatabase, StringComparison.OrdinalIgnoreCase)) Use(LoginDatabase, null);
        }

        void Batch(byte[] msg, TdsWriter w)
        {
            var r = new TdsReader(msg); r.AllHeaders();
            string sql = Encoding.Unicode.GetString(msg, r.Pos, msg.Length - r.Pos);
            var ctx = new Ctx { W = w, Scope = new Scope() };
            try { RunScript(sql, ctx); }
            catch (ReturnException) { }
            catch (Exception e) { Error(w, e); w.Done(TdsWriter.DoneError | InXact, 0, 0); return; }
            w.Done(InXact, 0, 0);
        }

        (string table, bool keepIdentity)? _bulk;

        /// <summary>BULKLOAD after INSERT BULK: COLMETADATA, then ROW tokens whose values are laid out as RPC values after their
        /// TYPE_INFO, inserted in one transaction (a savepoint inside the client's); identity columns get new values unless
        /// KEEP_IDENTITY, as SQL Server does.</summary>
        void BulkLoad(byte[] msg, TdsWriter w)
        {
            var (table, keepIdentity) = _bulk ?? throw new TdsException(4804, "The bulk load was not preceded by an INSERT BULK statement.");
            _bulk = null;
            var r = new TdsReader(msg);
            if (r.U8() != 0x81) throw new TdsException(4804, "The BULKLOAD stream does not begin with COLMETADATA.");
            int n = r.U16(); var names = new string[n]; var info = new byte[n][];
            for (int i = 0; i < n; i++)
            {
                r.I32(); r.U16(); byte t = r.B[r.Pos];
                info[i] = r.Bytes(t switch { 0x6A or 0x6C => 4, 0xA7 or 0xAF or 0xE7 or 0xEF => 8, 0xA5 or 0xAD => 3, 0x26 or 0x68 or 0x6D or 0x6E or 0x6F or 0x24 or 0x29 or 0x2A or 0x2B => 2, _ => 1 });
                names[i] = r.BVarChar();
            }
            var identity = keepIdentity ? new HashSet<string>() : Query("SELECT attname::text FROM pg_attribute WHERE attrelid = $1::regclass AND attidentity <> ''", null, null, new object[] { table })
                .Rows.Select(x => (string)x[0]).ToHashSet(StringComparer.OrdinalIgnoreCase);
            var cols = Enumerable.Range(0, n).Where(i => !identity.Contains(names[i])).ToList();
            string sql = $"INSERT INTO {table} ({string.Join(", ", cols.Select(i => PgEmit.Ident(names[i])))}) VALUES ({string.Join(", ", cols.Select((_, k) => "$" + (k + 1)))})";
            bool own = TranCount == 0; long rows = 0;
            Exec(own ? "BEGIN" : "SAVEPOINT __bulk");
            try
            {
                while (r.U8() == 0xD1)
                {
                    var values = new object[n];
                    for (int i = 0; i < n; i++)   // the value follows its column's TYPE_INFO, put back just before it in the consumed bytes
                    {
                        r.Pos -= info[i].Length; Array.Copy(info[i], 0, r.B, r.Pos, info[i].Length);
                        r.TypedValue(out _, out values[i]);
                    }
                    using var cmd = new NpgsqlCommand(sql, Pg) { CommandTimeout = 0 };
                    foreach (int i in cols) cmd.Parameters.Add(new NpgsqlParameter { Value = values[i] ?? DBNull.Value });
                    cmd.ExecuteNonQuery(); rows++;
                }
                Exec(own ? "COMMIT" : "RELEASE SAVEPOINT __bulk");
            }
            catch (Exception) { Exec(own ? "ROLLBACK" : "ROLLBACK TO SAVEPOINT __bulk"); throw; }
            w.Done(TdsWriter.DoneCount | InXact, 0, rows);
        }

        int InXact => TranCount > 0 ? TdsWriter.DoneInXact : 0;

        /// <summary>RPC: sp_executesql (ProcID 10) or a procedure by name; several calls may be batched.</summary>
        void Rpc(byte[] msg, TdsWriter w)
        {
            var r = new TdsReader(msg); r.AllHeaders();
            while (!r.End)
            {
                int nameLen = r.U16();
                string name = nameLen == 0xFFFF ? (r.U16() switch { 10 => "sp_executesql", var id => "#" + id }) : r.Chars(nameLen);
                r.U16();
                var args = new List<Arg>();
                while (!r.End && r.B[r.Pos] != 0xFF && r.B[r.Pos] != 0x80 && r.B[r.Pos] != 0xFE)
                {
                    var a = new Arg { Name = r.BVarChar() }; byte flags = r.U8(); a.Output = (flags & 1) != 0;
                    r.TypedValue(out a.Type, out a.Value); args.Add(a);
                }
                bool more = !r.End; if (more) r.U8();
                var ctx = new Ctx { W = w, Scope = new Scope(), InProc = true };
                try
                {
                    int status = Call(name, args, ctx);
                    w.ReturnStatus(status);
                    for (int i = 0; i < args.Count; i++)
                        if (args[i].Output)
                        {
                            var col = Column.ForSql(args[i].Name, args[i].Type); var val = args[i].Value;
                            w.U8(0xAC); w.U16(i); w.BVarChar(args[i].Name); w.U8(1); w.I32(0); w.U16(9); w.TypeInfo(col);
                            if (col.Tds == 0x6A) { var bits = val is decimal d ? (decimal.GetBits(d)[3] >> 16) & 0xFF : 0; col.Scale = (byte)Math.Max(col.Scale, bits); }
                            w.Value(col, val);
                        }
                    w.Done((more ? TdsWriter.DoneMore : 0) | InXact, 0, 0, 0xFE);
                }
                catch (Exception e) { Error(w, e); w.Done(TdsWriter.DoneError | InXact | (more ? TdsWriter.DoneMore : 0), 0, 0, 0xFE); if (!more) return; }
            }
        }

        void TransactionManager(byte[] msg, TdsWriter w)
        {
            var r = new TdsReader(msg); r.AllHeaders();
            int type = r.U16();
            switch (type)
            {
                case 5: Begin(r.U8(), w); break;
                case 7: case 8:
                {
                    string name = r.BVarChar(); bool again = !r.End && r.U8() != 0;
                    if (type == 7) Commit(w, true); else Rollback(w, string.IsNullOrEmpty(name) ? null : name);
                    if (again) { int iso = r.U8(); Begin(iso, w); }
                    break;
                }
                case 9: Exec("SAVEPOINT " + PgEmit.Ident(r.BVarChar())); break;
                default: throw new TdsException(8509, $"Transaction manager request {type} is not supported.");
            }
            w.Done(InXact, 0, 0);
        }

        public void Begin(int isolation, TdsWriter w)
        {
            if (TranCount++ > 0) return;
            // TDS isolation codes: 0 keeps the session's level in SQL Server, but here it gives
            // READ COMMITTED, as does 1 (read uncommitted). Snapshot (5) and repeatable read (3)
            // both map to PostgreSQL's REPEATABLE READ. That is a snapshot, so repeatable read
            // here does not lock rows the way SQL Server does.
            Exec("BEGIN ISOLATION LEVEL " + isolation switch { 3 or 5 => "REPEATABLE READ", 4 => "SERIALIZABLE", _ => "READ COMMITTED" });
            _tranDesc = ++_nextDesc;
            w?.EnvChangeBytes(8, BitConverter.GetBytes(_tranDesc), Array.Empty<byte>());
        }

        public void Commit(TdsWriter w, bool all = false)
        {
            if (TranCount == 0) throw new TdsException(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--TranCount > 0 && !all) return;
            TranCount = 0; Exec("COMMIT");
            w?.EnvChangeBytes(9, Array.Empty<byte>(), BitConverter.GetBytes(_tranDesc));
        }

        public void Rollback(TdsWriter w, string savepoint = null)
        {
            if (TranCount == 0) throw new TdsException(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (savepoint != null) { Exec("ROLLBACK TO SAVEPOINT " + PgEmit.Ident(savepoint)); return; }
            TranCount = 0; Exec("ROLLBACK");
            w?.EnvChangeBytes(10, Array.Empty<byte>(), BitConverter.GetBytes(_tranDesc));
        }

        /// <summary>USE db: this connection continues on another PostgreSQL database.</summary>
        public void Use(string name, TdsWriter w)
        {
            if (TranCount > 0) throw new TdsException(226, "USE statement not allowed within multi-statement transaction.");
            string resolved = Catalog.Attach(name, "");
            var pg = Catalog.Open(resolved);
            Pg?.Dispose(); Pg = pg;
            w?.EnvChange(1, resolved, Database);
            Database = resolved;
        }

        public void Exec(string sql)
        {
            using var cmd = new NpgsqlCommand(sql, Pg) { CommandTimeout = 0 };
            cmd.ExecuteNonQuery();
        }

        void Error(TdsWriter w, Exception e)
        {
            // Every PostgreSQL unique violation (23505) is reported as error 2627 with PRIMARY KEY
            // wording. SQL Server words a UNIQUE KEY constraint differently and raises 2601 for a
            // unique index.
            if (e is PostgresException { SqlState: "23505" } u)
            {
                string Declared(string n) { try { return n != null && Pg != null && Catalog.Names(Database, Pg).TryGetValue(n, out var d) ? d : n; } catch { return n; } }
                w.Message(true, 2627, 1, 14, $"Violation of PRIMARY KEY constraint '{Declared(u.ConstraintName)}'. Cannot insert duplicate key in object 'dbo.{Declared(u.TableName)}'. {u.Detail}");
            }
            else if (e is PostgresException p)
            {
                int n = p.SqlState switch
                {
                    "23505" => 2627, "23503" => 547, "23502" => 515, "42P01" => 208, "42703" => 207, "42601" => 102, "40P01" => 1205,
                    "42883" => 195, "22012" => 8134, "22001" => 8152, "42P07" => 2714, "57014" => 3617, "25P02" => 3930, _ => 50000
                };
                // Every mapped error gets severity 16, though SQL Server raises some of these
                // numbers at another severity, such as 1205 at 13. The text is PostgreSQL's
                // message, detail and hint, not SQL Server's wording for that number.
                w.Message(true, n, 1, 16, p.MessageText + (p.Detail != null ? " " + p.Detail : "") + (p.Hint != null ? " (" + p.Hint + ")" : ""));
            }
            else if (e is TdsException t) w.Message(true, t.Number, 1, t.Class, t.Message);
            else { Console.Error.WriteLine(e); w.Message(true, 50000, 1, 16, e.GetType().Name + ": " + e.Message); }
        }
    }

    class Arg { public string Name; public SqlType Type; public object Value; public bool Output; }
}
