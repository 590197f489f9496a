/*
 * Wraps an IDataReader so that callers read columns one after another by position and get null,
 * rather than an exception, for database NULL values. Each public Get method reads the column at
 * an internal cursor and then moves the cursor on. The private helpers check IsDBNull before
 * calling the typed getter.
 */
using System;
using System.Data;

namespace Norvedex.Common.Data
{
    /// <summary>
    /// A DataReader wrapper that handles nulls correctly
    /// </summary>
    public class NullableDataReader
    {
        private IDataReader _source;
        /// <summary>
        /// Column cursor: it starts at 0, goes up by one on every Get call and is never reset.
        /// Calls must therefore follow column order, and one wrapper covers a single run of
        /// columns; for example, GetInt32 then GetString reads columns 0 and 1.
        /// </summary>
        private int _currIndex = 0;
    
        public double? GetDouble()
        {
            return _getDouble(_currIndex++);
        }
        
        public int? GetInt32()
        {
            return _getInt32(_currIndex++);
        }
        
        public string GetString()
        {
            return _getString(_currIndex++);
        }
        
        public DateTime? GetDateTime()
        {
            return _getDateTime(_currIndex++);
        }

        public decimal? GetDecimal()
        {
            return _getDecimal(_currIndex++);
        }

        public byte[] GetBlob()
        {
            return _getBlob(_currIndex++);
        }

        public bool? GetBoolean()
        {
            return _getBoolean(_currIndex++);
        }

        /// <summary>
        /// Works like GetString, but turns a NULL column into an empty string.
        /// </summary>
        public string GetNonNullString()
        {
            string result = _getString(_currIndex++);
            return result == null ? "" : result;
        }
    
        public NullableDataReader(IDataReader source)
        {
            _source = source;
        }

        #region private helper methods
        
        private double? _getDouble(int index)
        {
            if(_source.IsDBNull(index))
            {
                return null;
            }
            return (_source.GetDouble(index));
        }   
        private decimal? _getDecimal(int index)
        {
            if (_source.IsDBNull(index))
            {
                return null;
            }
            return (_source.GetDecimal(index));
        }   
        
        private int? _getInt32(int index)
        {
            if(_source.IsDBNull(index))
            {
                return null;
            }
            return (_source.GetInt32(index));
        }
                
        private DateTime? _getDateTime(int index)
        {
            if(_source.IsDBNull(index))
            {
                return null;
            }
            return _source.GetDateTime(index);
        }

        private string _getString(int index)
        {
            if(_source.IsDBNull(index))
            {
                return null;
            }

            return _source.GetString(index);

        }

        /// <summary>
        /// The first GetBytes call, given a null buffer, returns the field length, which sizes the
        /// array. The second call copies the data into it, so a 5-byte value gives a 5-byte array.
        /// </summary>
        private byte[] _getBlob(int index)
        {
            if (_source.IsDBNull(index))
            {
                return null;
            }
            byte[] resultByte = new byte[_source.GetBytes(index, 0, null, 0, Int32.MaxValue)];
            _source.GetBytes(index, 0, resultByte, 0, resultByte.Length);

            return resultByte;
        }

        private bool? _getBoolean(int index)
        {
            if (_source.IsDBNull(index))
            {
                return null;
            }
            return _source.GetBoolean(index);
        }

        #endregion
    }
}
