/*
 * Wraps another IDataReader, forwarding reads to it and keeping rough counters of the data read.
 * Before moving past a row it had, Read adds the text length, or byte-array length, of every field
 * in that row to a per-row total, and it also counts calls and rows found. Typed getters add their
 * own per-value estimate to a separate column total: fixed sizes for 16-, 32- and 64-bit integers
 * and Guids, and text length for most other types. Several members return fixed values instead of
 * forwarding: Close and Dispose do nothing, IsClosed and NextResult return false, GetName,
 * GetDataTypeName, GetSchemaTable and GetData return null, and GetValues and RecordsAffected
 * return 0.
 */
using System;
using System.Data;
using Norvedex.Common.Logging;

namespace Norvedex.Common.Data
{
	/// <summary>
	/// Summary description for InterceptingDataReader.
	/// </summary>
	/// <remarks />
	public class InterceptingDataReader : IDataReader, IDataRecord
	{
		private IDataReader _innerReader;

		private long _colBytesRead = 0;
		private long _modBytesRead = 0;

		private int _colOpenRecords = 0;
		private int _modOpenRecords = 0;

		private int _colTotalRecords = 0;
		private int _modTotalRecords = 0;

		/// <summary>
		/// True while the inner reader is positioned on a row; Read uses it to tally that row
		/// before moving on.
		/// </summary>
		private bool _hasRow = false;

		
		/// <remarks />
		/// <param name="reader"></param>
		public InterceptingDataReader( IDataReader reader )
		{
			_innerReader = reader;
		}

		#region IDataReader Members

		public void Close()
		{
		}

		/// <remarks />
		public DataTable GetSchemaTable()
		{
		    return null;
		}

		/// <remarks />
		public bool IsClosed
		{
			get
			{
                return false;
			}
		}

		/// <remarks />
		public bool NextResult()
		{
		    return false;
		}

		/// <remarks />
		public bool Read()
		{
			if ( _hasRow )
			{
				// Byte arrays count by length and other values by the length of their text, so
				// DBNull adds 0 and an Int32 value of 12345 adds 5.
				int fieldCount = _innerReader.FieldCount;
				for ( int i = 0; i < fieldCount; ++i )
				{
					object o = _innerReader.GetValue( i );
					if ( o is byte[] )
						_modBytesRead += ((byte[]) o).Length;
					else
						_modBytesRead += o.ToString().Length;
				}
			}
			
			bool hasRow = _innerReader.Read();
			// Counts every call, including the final one that returns false.
			++_modTotalRecords;
			if ( hasRow )
				++_modOpenRecords;			

			_hasRow = hasRow;
			return hasRow;
		}

		/// <remarks />
		public int RecordsAffected
		{
			get
			{
				return 0;
			}
		}

		/// <remarks />
		public int Depth
		{
			get
			{
				return _innerReader.Depth;
			}
		}

		#endregion

		#region IDisposable Members

		/// <remarks />
		public void Dispose()
		{
		}

		#endregion

		#region IDataRecord Members

		/// <remarks />
		public bool GetBoolean(int i)
		{
			object o = _innerReader.GetValue( i );
			if ( o is byte[] )
				_colBytesRead += ((byte[]) o).Length;
			else
				_colBytesRead += o.ToString().Length;
			return _innerReader.GetBoolean( i );
		}

		/// <remarks />
		public byte GetByte(int i)
		{
			object o = _innerReader.GetValue( i );
			if ( o is byte[] )
				_colBytesRead += ((byte[]) o).Length;
			else
				_colBytesRead += o.ToString().Length;
			return _innerReader.GetByte( i );
		}

		/// <remarks />
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			return _innerReader.GetBytes(  i,  fieldOffset,  buffer,  bufferoffset, length  );
		}

		/// <remarks />
		public char GetChar(int i)
		{
			object o = _innerReader.GetValue( i );
			if ( o is byte[] )
				_colBytesRead += ((byte[]) o).Length;
			else
				_colBytesRead += o.ToString().Length;
			return _innerReader.GetChar( i );
		}

		/// <remarks />
		public long GetChars(int i, long fieldOffset, char[] buffer, int bufferoffset, int length)
		{
			return _innerReader.GetChars( i, fieldOffset, buffer, bufferoffset, length  );
		}

		/// <remarks />
		public IDataReader GetData(int i)
		{
		    return null;
		}

		/// <remarks />
		public string GetDataTypeName(int i)
		{
		    return null;
		}

		/// <remarks />
		public DateTime GetDateTime(int i)
		{
			DateTime d = _innerReader.GetDateTime( i );
			// The length of a date's text depends on the current culture's format.
			_colBytesRead += d.ToString().Length;
			return d;
		}

		/// <remarks />
		public decimal GetDecimal(int i)
		{
			decimal d = _innerReader.GetDecimal( i );
			_colBytesRead += d.ToString().Length;
			return d;
		}

		/// <remarks />
		public double GetDouble(int i)
		{
			double d = _innerReader.GetDouble( i );
			_colBytesRead += d.ToString().Length;
			return d;
		}

		/// <remarks />
		/// <param name="i"></param>
		/// <returns></returns>
		public Type GetFieldType(int i)
		{
			return _innerReader.GetFieldType( i );
		}

		/// <remarks />
		public float GetFloat(int i)
		{
			float f = _innerReader.GetFloat( i );
			_colBytesRead += f.ToString().Length;
			return f;
		}

		/// <remarks />
		public Guid GetGuid(int i)
		{
			Guid g = _innerReader.GetGuid( i );
			// A Guid always counts as 16 bytes.
			_colBytesRead += g.ToByteArray().Length;
			return g;
		}

		/// <remarks />
		public short GetInt16(int i)
		{
			short s = _innerReader.GetInt16( i );
			_colBytesRead += 2;
			return s;
		}

		/// <remarks />
		public int GetInt32(int i)
		{
			int x = _innerReader.GetInt32( i );
			_colBytesRead += 4;
			return x;
		}

		/// <remarks />
		public long GetInt64(int i)
		{
			long l = _innerReader.GetInt64( i );
			_colBytesRead += 8;
			return l;
		}

		/// <remarks />
		public string GetName(int i)
		{
		    return null;
		}

		/// <remarks />
		public int GetOrdinal(string name)
		{
			// Gives the wrapped reader's ordinal.
			return _innerReader.GetOrdinal( name );
		}

		/// <remarks />
		public string GetString(int i)
		{
			string s = _innerReader.GetString( i );
			_colBytesRead += s.Length;
			return s;
		}

		/// <remarks />
		public object GetValue(int i)
		{
			object o = _innerReader.GetValue( i );

			if ( o != null )
			{
				if ( o is byte[] )
					_colBytesRead += ((byte[]) o).Length;
				else
					_colBytesRead += o.ToString().Length;
			}

			return o;
		}

		/// <remarks />
		public int GetValues(object[] values)
		{
		    return 0;
		}

		/// <remarks />
		public bool IsDBNull(int i)
		{
			return _innerReader.IsDBNull( i );
		}

		/// <remarks />
		public int FieldCount
		{
			get
			{
				return _innerReader.FieldCount;
			}
		}

		/// <remarks />
		public object this[string name]
		{
			get
			{
				// Access by name is forwarded without counting.
				return _innerReader[ name ];
			}
		}

		/// <remarks />
		public object this[int i]
		{
			get
			{
			    object o = _innerReader[ i ];
				if ( o is byte[] )
					_colBytesRead += ((byte[])o).Length;
				else
					_colBytesRead += (o == null) ? 4 : o.ToString().Length;	// NULL = 4
				return o;
			}
		}

		#endregion
	}
}
