// Stands in for SQL Server's TDS 7.4 wire protocol (the server side): packet framing, the request
// readers (PRELOGIN, LOGIN7, RPC parameters with their TYPE_INFO) and the response token writer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStub
{
    /// <summary>Reads whole TDS messages (all packets up to EOM) and writes responses split into packets.</summary>
    class TdsStream
    {
        readonly Stream _s;
        public int PacketSize = 4096;
        public TdsStream(Stream s) { _s = s; }

        /// <summary>Returns the message type and payload, or null at end of stream. Status carries RESETCONNECTION.</summary>
        public byte[] Read(out byte type, out byte status)
        {
            var ms = new MemoryStream(); type = 0; status = 0; bool first = true;
            var h = new byte[8];
            while (true)
            {
                if (!Fill(h, 8)) return null;
                if (first) { type = h[0]; status = h[1]; first = false; }
                int len = (h[2] << 8) | h[3];
                var body = new byte[len - 8];
                if (!Fill(body, body.Length)) return null;
                ms.Write(body, 0, body.Length);
                if ((h[1] & 1) != 0) return ms.ToArray();
            }
        }

        bool Fill(byte[] b, int n)
        {
            int got = 0;
            while (got < n) { int r = _s.Read(b, got, n - got); if (r <= 0) return false; got += r; }
            return true;
        }

        public void Write(byte type, byte[] data)
        {
            int max = PacketSize - 8, off = 0; byte id = 1;
            do
            {
                int n = Math.Min(max, data.Length - off);
                var p = new byte[n + 8];
                p[0] = type; p[1] = (byte)(off + n >= data.Length ? 1 : 0);
                // This stub leaves header bytes 4 and 5 (the SPID) and byte 7 (the window) at
                // zero, whereas SQL Server writes the session's SPID into the header of every
                // response packet.
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = id++;
                Array.Copy(data, off, p, 8, n);
                _s.Write(p, 0, p.Length);
                off += n;
            } while (off < data.Length);
            _s.Flush();
        }
    }

    /// <summary>Little-endian reader over a request payload.</summary>
    class TdsReader
    {
        public readonly byte[] B; public int Pos;
        public TdsReader(byte[] b, int pos = 0) { B = b; Pos = pos; }
        public bool End => Pos >= B.Length;
        public byte U8() => B[Pos++];
        public ushort U16() { var v = BitConverter.ToUInt16(B, Pos); Pos += 2; return v; }
        public int I32() { var v = BitConverter.ToInt32(B, Pos); Pos += 4; return v; }
        public uint U32() { var v = BitConverter.ToUInt32(B, Pos); Pos += 4; return v; }
        public long I64() { var v = BitConverter.ToInt64(B, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var r = new byte[n]; Array.Copy(B, Pos, r, 0, n); Pos += n; return r; }
        public string Chars(int n) { var s = Encoding.Unicode.GetString(B, Pos, n * 2); Pos += n * 2; return s; }
        public string BVarChar() => Chars(U8());
        public string UsVarChar() => Chars(U16());

        /// <summary>Skips ALL_HEADERS and returns the transaction descriptor found there (0 if none).</summary>
        public long AllHeaders()
        {
            int start = Pos, total = I32(); long desc = 0;
            while (Pos < start + total)
            {
                int hs = Pos, len = I32(); ushort t = U16();
                if (t == 2) desc = I64();
                Pos = hs + len;
            }
            Pos = start + total;
            return desc;
        }

        /// <summary>Reads a TYPE_INFO followed by its value, as an RPC parameter carries it.</summary>
        public void TypedValue(out SqlType type, out object value)
        {
            byte t = U8(); type = new SqlType { Tds = t };
            switch (t)
            {
                case 0x1F: value = null; return;                                  // NULL
                case 0x30: type.Name = "tinyint"; value = (int)U8(); return;
                case 0x32: type.Name = "bit"; value = U8() != 0; return;
                case 0x34: type.Name = "smallint"; value = (int)(short)U16(); return;
                case 0x38: type.Name = "int"; value = I32(); return;
                case 0x7F: type.Name = "bigint"; value = I64(); return;
                case 0x3B: type.Name = "real"; value = (double)BitConverter.ToSingle(Bytes(4), 0); return;
                case 0x3E: type.Name = "float"; value = BitConverter.ToDouble(Bytes(8), 0); return;
                case 0x3C: type.Name = "money"; value = Money(8); return;
                case 0x7A: type.Name = "money"; value = Money(4); return;
                case 0x3D: type.Name = "datetime"; value = DateTime8(); return;
                case 0x3A: type.Name = "datetime"; value = DateTime4(); return;
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                {
                    U8(); int len = U8();
                    type.Name = t switch { 0x68 => "bit", 0x6D => "float", 0x6E => "money", 0x6F => "datetime", 0x24 => "uniqueidentifier",
                        _ => len == 8 ? "bigint" : len == 2 ? "smallint" : len == 1 ? "tinyint" : "int" };
                    if (len == 0) { value = null; return; }
                    value = t switch
                    {
                        0x68 => U8() != 0,
                        0x6D => len == 4 ? (double)BitConverter.ToSingle(Bytes(4), 0) : BitConverter.ToDouble(Bytes(8), 0),
                        0x6E => Money(len),
                        0x6F => len == 4 ? DateTime4() : DateTime8(),
                        0x24 => new Guid(Bytes(16)),
                        _ => len == 8 ? I64() : len == 4 ? I32() : len == 2 ? (int)(short)U16() : (int)U8()
                    };
                    if (t == 0x26 && len == 8) type.Name = "bigint";
                    return;
                }
                case 0x6A: case 0x6C:
                {
                    U8(); type.Precision = U8(); type.Scale = U8(); type.Name = "decimal";
                    int len = U8(); if (len == 0) { value = null; return; }
                    bool pos = U8() == 1; var mag = new BigInteger(Bytes(len - 1), true);
                    decimal d = (decimal)mag; for (int i = 0; i < type.Scale; i++) d /= 10m;
                    value = pos ? d : -d; return;
                }
                case 0x28: { type.Name = "date"; int len = U8(); if (len == 0) { value = null; return; }
                    var b = Bytes(3); value = new DateTime(1, 1, 1).AddDays(b[0] | b[1] << 8 | b[2] << 16); return; }
                case 0x29: case 0x2A: case 0x2B:
                {
                    int scale = U8(); int len = U8(); type.Name = t == 0x29 ? "time" : "datetime";
                    if (len == 0) { value = null; return; }
                    int tl = scale <= 2 ? 3 : scale <= 4 ? 4 : 5; var tb = Bytes(tl); long ticks = 0;
                    for (int i = tl - 1; i >= 0; i--) ticks = ticks << 8 | tb[i];
                    for (int i = scale; i < 7; i++) ticks *= 10;
                    if (t == 0x29) { value = new TimeSpan(ticks); return; }
                    var db = Bytes(3); var dt = new DateTime(1, 1, 1).AddDays(db[0] | db[1] << 8 | db[2] << 16).AddTicks(ticks);
                    // The offset is added to the UTC time and then dropped, so a datetimeoffset
                    // parameter arrives as a plain local-time DateTime typed datetime. SQL Server
                    // keeps the offset with the value.
                    if (t == 0x2B) { short off = (short)U16(); dt = dt.AddMinutes(off); }
                    value = dt; return;
                }
                case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD:
                {
                    int max = U16(); bool text = t != 0xA5 && t != 0xAD, uni = t == 0xE7 || t == 0xEF;
                    // The five collation bytes are skipped, and varchar values are then decoded as
                    // Latin-1 whatever code page the collation names, unlike SQL Server, which
                    // decodes with the collation's own code page.
                    if (text) Bytes(5);
                    type.Name = text ? (uni ? "nvarchar" : "varchar") : "varbinary"; type.Length = max;
                    byte[] data;
                    if (max == 0xFFFF) data = Plp();
                    else { int len = U16(); data = len == 0xFFFF ? null : Bytes(len); }
                    value = data == null ? null : !text ? data : uni ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
                    return;
                }
                case 0x22: case 0x23: case 0x63:
                {
                    I32(); if (t != 0x22) Bytes(5);
                    type.Name = t == 0x22 ? "image" : t == 0x63 ? "ntext" : "text";
                    int len = I32(); if (len == -1) { value = null; return; }
                    var data = Bytes(len);
                    value = t == 0x22 ? data : t == 0x63 ? Encoding.Unicode.GetString(data) : (object)Encoding.Latin1.GetString(data);
                    return;
                }
                default: throw new TdsException(8009, $"The incoming TDS RPC protocol stream is incorrect: type 0x{t:X2} is not supported.");
            }
        }

        byte[] Plp()
        {
            ulong total = (ulong)I64(); if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true) { int n = I32(); if (n == 0) break; ms.Write(B, Pos, n); Pos += n; }
            return ms.ToArray();
        }

        decimal Money(int len)
        {
            if (len == 4) return I32() / 10000m;
            long hi = I32(); long lo = U32(); return (hi << 32 | lo) / 10000m;
        }
        static readonly DateTime Base = new DateTime(1900, 1, 1);
        DateTime DateTime8() { int days = I32(); uint ticks = U32(); return Base.AddDays(days).AddMilliseconds(Math.Round(ticks * 10 / 3.0)); }
        DateTime DateTime4() { int days = U16(); int mins = U16(); return Base.AddDays(days).AddMinutes(mins); }
    }

    /// <summary>A T-SQL type as the stand-in carries it for parameters and variables.</summary>
    class SqlType
    {
        public byte Tds; public string Name = "nvarchar"; public int Length, Precision, Scale;
        public bool IsString => Name.Contains("char") || Name.Contains("text");
        public static SqlType Of(string name) => new SqlType { Name = name.ToLowerInvariant() };
    }

    class TdsException : Exception
    {
        public readonly int Number; public readonly byte Class;
        public TdsException(int number, string msg, byte cls = 16) : base(msg) { Number = number; Class = cls; }
    }

    /// <summary>Builds a response message from TDS tokens.</summary>
    class TdsWriter
    {
        public readonly MemoryStream Ms = new MemoryStream();
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };   // Latin1_General_CI_AS
        public void U8(int v) => Ms.WriteByte((byte)v);
        public void U16(int v) { U8(v); U8(v >> 8); }
        public void I32(int v) { U16(v); U16(v >> 16); }
        public void I64(long v) { I32((int)v); I32((int)(v >> 32)); }
        public void Bytes(byte[] b) => Ms.Write(b, 0, b.Length);
        public void BVarChar(string s) { s ??= ""; U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { s ??= ""; U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public byte[] ToArray() => Ms.ToArray();

        /// <summary>Writes a token whose body is built by f and prefixed by its 2-byte length.</summary>
        public void Token(int tok, Action<TdsWriter> f)
        {
            var w = new TdsWriter(); f(w); var b = w.ToArray();
            U8(tok); U16(b.Length); Bytes(b);
        }

        public void EnvChange(int type, string nv, string ov) => Token(0xE3, w => { w.U8(type); w.BVarChar(nv); w.BVarChar(ov); });
        public void EnvChangeBytes(int type, byte[] nv, byte[] ov) =>
            Token(0xE3, w => { w.U8(type); w.U8(nv.Length); w.Bytes(nv); w.U8(ov.Length); w.Bytes(ov); });

        /// <summary>
        /// The server name field is always SQLSTUB here, whereas SQL Server sends its own server
        /// name.
        /// </summary>
        public void Message(bool error, int number, int state, int cls, string msg, string proc = "", int line = 1) =>
            Token(error ? 0xAA : 0xAB, w => { w.I32(number); w.U8(state); w.U8(cls); w.UsVarChar(msg); w.BVarChar("SQLSTUB"); w.BVarChar(proc); w.I32(line); });

        public const int DoneMore = 1, DoneError = 2, DoneInXact = 4, DoneCount = 0x10, DoneAttn = 0x20;
        public void Done(int status, int curCmd, long rows, int token = 0xFD) { U8(token); U16(status); U16(curCmd); I64(rows); }
        public void ReturnStatus(int v) { U8(0x79); I32(v); }

        // ---- result sets ----
        /// <summary>Writes COLMETADATA for the columns.</summary>
        public void ColMetadata(IList<Column> cols)
        {
            U8(0x81); U16(cols.Count);
            // Every column gets user type 0 and the same flags, whatever its actual nullability,
            // whereas SQL Server sets the flags for each column separately.
            foreach (var c in cols) { I32(0); U16(0x0009); TypeInfo(c); BVarChar(c.Name); }
        }

        public void TypeInfo(Column c)
        {
            U8(c.Tds);
            switch (c.Tds)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: U8(c.Len); break;
                // Decimal columns are always described with precision 38 and a 17-byte length,
                // whatever the column's declared precision; SQL Server reports the declared
                // precision and the length that matches it.
                case 0x6A: U8(17); U8(38); U8(c.Scale); break;
                // Character columns are always described as nvarchar(max) with one fixed
                // collation, whatever their declared length or collation, where SQL Server reports
                // each column's own.
                case 0xE7: U16(0xFFFF); Bytes(Collation); break;
                // Binary columns are likewise always described as varbinary(max), whatever their
                // declared length.
                case 0xA5: U16(0xFFFF); break;
            }
        }

        static readonly DateTime Base = new DateTime(1900, 1, 1);
        public void Value(Column c, object v)
        {
            if (v == null || v is DBNull)
            {
                if (c.Tds == 0xE7 || c.Tds == 0xA5) I64(-1); else U8(0);
                return;
            }
            switch (c.Tds)
            {
                case 0x26:
                    U8(c.Len); long l = Convert.ToInt64(v);
                    if (c.Len == 1) U8((int)l); else if (c.Len == 2) U16((int)l); else if (c.Len == 4) I32((int)l); else I64(l);
                    break;
                case 0x68: U8(1); U8(Convert.ToBoolean(v) ? 1 : 0); break;
                case 0x6D:
                    if (c.Len == 4) { U8(4); Bytes(BitConverter.GetBytes(Convert.ToSingle(v))); }
                    else { U8(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); }
                    break;
                case 0x6E: { U8(8); long m = (long)decimal.Round(Convert.ToDecimal(v) * 10000m); I32((int)(m >> 32)); I32((int)m); break; }
                case 0x6F:
                {
                    var dt = v is DateTimeOffset o ? o.DateTime : v is DateOnly d0 ? d0.ToDateTime(TimeOnly.MinValue) : (DateTime)v;
                    int days = (int)(dt.Date - Base).TotalDays; long ticks = (long)Math.Round(dt.TimeOfDay.Ticks / 10000.0 * 0.3);
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    U8(8); I32(days); I32((int)ticks); break;
                }
                case 0x6A:
                {
                    decimal d = Convert.ToDecimal(v); bool neg = d < 0; if (neg) d = -d;
                    var bits = decimal.GetBits(d); int vs = (bits[3] >> 16) & 0xFF;
                    var mag = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
                    if (c.Scale >= vs) mag *= BigInteger.Pow(10, c.Scale - vs); else mag /= BigInteger.Pow(10, vs - c.Scale);
                    var mb = mag.ToByteArray(true, false); var buf = new byte[16]; Array.Copy(mb, buf, Math.Min(16, mb.Length));
                    U8(17); U8(neg ? 0 : 1); Bytes(buf); break;
                }
                case 0x24: U8(16); Bytes(((Guid)v).ToByteArray()); break;
                case 0xA5: Plp((byte[])v); break;
                default: Plp(Encoding.Unicode.GetBytes(Column.Text(v))); break;
            }
        }

        void Plp(byte[] b) { I64(b.Length); if (b.Length > 0) { I32(b.Length); Bytes(b); } I32(0); }
    }

    /// <summary>A result or output column with its TDS type.</summary>
    class Column
    {
        public string Name; public byte Tds; public byte Len; public byte Scale;
        public static string Text(object v) => v switch
        {
            string s => s, bool b => b ? "1" : "0",
            DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff"), double f => f.ToString("R", System.Globalization.CultureInfo.InvariantCulture),
            IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture), _ => v.ToString()
        };

        /// <summary>The TDS type for a PostgreSQL result type (T-SQL's types: int, bit, float, decimal, datetime, nvarchar(max), varbinary(max)).</summary>
        public static Column For(string name, string pgType, Type clr)
        {
            var c = new Column { Name = name };
            switch (pgType)
            {
                case "integer": c.Tds = 0x26; c.Len = 4; break;
                case "smallint": c.Tds = 0x26; c.Len = 2; break;
                case "bigint": c.Tds = 0x26; c.Len = 8; break;
                case "boolean": c.Tds = 0x68; c.Len = 1; break;
                case "double precision": c.Tds = 0x6D; c.Len = 8; break;
                case "real": c.Tds = 0x6D; c.Len = 4; break;
                case "money": c.Tds = 0x6E; c.Len = 8; break;
                case "numeric": c.Tds = 0x6A; break;
                case "uuid": c.Tds = 0x24; c.Len = 16; break;
                case "bytea": c.Tds = 0xA5; break;
                default:
                    if (pgType.StartsWith("timestamp") || pgType == "date") { c.Tds = 0x6F; c.Len = 8; }
                    else c.Tds = 0xE7;
                    break;
            }
            return c;
        }

        /// <summary>The TDS type of a T-SQL type name (for output parameters).</summary>
        public static Column ForSql(string name, SqlType t)
        {
            string pg = t.Name switch
            {
                "int" => "integer", "smallint" or "tinyint" => "smallint", "bigint" => "bigint", "bit" => "boolean",
                "float" => "double precision", "real" => "real", "money" or "smallmoney" => "money",
                "decimal" or "numeric" => "numeric", "datetime" or "smalldatetime" or "date" or "datetime2" => "timestamp",
                "uniqueidentifier" => "uuid", "image" or "varbinary" or "binary" => "bytea", _ => "text"
            };
            var c = For(name, pg, null); c.Scale = (byte)t.Scale; return c;
        }
    }
}
