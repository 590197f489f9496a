/*
 * Opens a Microsoft Access .mdb database through one OLE DB connection and reads tables, row
 * counts and single values from it. The source can be a file path, a byte array or a server
 * stream; the last two are first written to a temporary file. One Load overload must be called
 * before any read method, because all of them use _conn. Dispose closes the connection and deletes
 * the temporary file if one was made.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// For use with .MDB files.
    /// </summary>
    public class MDBDecoder : IDisposable
    {
        /// <summary>
        /// Holds only the file-name part of the loaded path; for byte or stream loads this is the
        /// temporary file's name.
        /// </summary>
        public string DatabaseFileName = "";

        public void Dispose()
        {
            if (_conn != null) _conn.Dispose();
            if (_tempfile != null)
            {
                // Retries every millisecond for as long as File.Delete throws IOException, such as
                // while the file is still in use, so Dispose blocks until deletion succeeds. Other
                // exception types propagate.
                while (true)
                {
                    try
                    {
                        File.Delete(_tempfile);
                    }
                    catch (IOException)
                    {
                        System.Threading.Thread.Sleep(1);
                        continue;
                    }
                    break;
                }
            }
        }

        public void Load(string fname) {
            // A caller's own file leaves _tempfile unset, so Dispose never deletes it.
            if (!File.Exists(fname)) throw new FileNotFoundException("Specified filename does not exist", Path.GetFullPath(fname));
            LoadInternal(fname);
        }

        public void Load(byte[] mdb) {
            // The temporary path is kept so that Dispose can delete it later.
            _tempfile = Common.Lib.WriteBinaryFileToTemp(mdb);
            LoadInternal(_tempfile);
        }

        public void Load(Common.ServerStreamConnection stream)
        {
            _tempfile = Common.Lib.WriteStreamToTemp(new Common.ServerStream(stream));
            LoadInternal(_tempfile);
        }

        /// <summary>
        /// TableDirect opens the table by name without SQL. The row count comes from a separate
        /// count query and is passed to the reader.
        /// </summary>
        public TableReader GetTableReader(string name)
        {
            IDataReader dataReader;
            using (
                var cmd = new OleDbCommand {Connection = _conn, CommandType = CommandType.TableDirect, CommandText = name}
                )
            {
                dataReader = cmd.ExecuteReader();
            }
            return new TableReader(dataReader, GetTableRowCount(name));
        }

        public int GetTableRowCount(string name)
        {
            using (
                var cmd = new OleDbCommand
                              {
                                  Connection = _conn,
                                  CommandType = CommandType.Text,
                                  CommandText = string.Format("select count(*) from [{0}]", name.Replace("[", "").Replace("]", ""))
                              }
                )
            {
                return (int)cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// A DBNull result gives null, and so does a query with no rows, because unboxing null to
        /// T? yields null. Any other value must be boxed exactly as T, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public T? SelectNullableScalar<T>(string query) where T : struct
        {
            using (var cmd = new OleDbCommand { Connection = _conn, CommandType = CommandType.Text, CommandText = query })
            {
                object o = cmd.ExecuteScalar();
                if (o is DBNull)
                {
                    return null;
                }
                return (T?)o;
            }
        }

        public DataTable ReadTable(string name)
        {
            using (var cmd = new OleDbCommand())
            {
                cmd.Connection = _conn;
                cmd.CommandType = CommandType.TableDirect;
                cmd.CommandText = name;
                using (var adapter = new OleDbDataAdapter(cmd))
                {
                    // The returned table is named after the source table.
                    var table = new DataTable(name);
                    adapter.Fill(table);
                    return table;
                }
            }
        }

        void LoadInternal(string fname)
        {
            var fileInfo = new FileInfo(fname);
            DatabaseFileName = fileInfo.Name;
            var builder = new OleDbConnectionStringBuilder();
            // The Jet 4.0 OLE DB provider works only in 32-bit processes.
            builder.Provider = "Microsoft.Jet.OLEDB.4.0";
            builder.DataSource = fname;
            string connStr = builder.ToString();
            var conn = new OleDbConnection(connStr);
            conn.Open();
            // Assigned only after Open succeeds, so a failed open leaves the decoder without a
            // connection.
            _conn = conn;
        }

        OleDbConnection _conn;
        string _tempfile;
    }
}
