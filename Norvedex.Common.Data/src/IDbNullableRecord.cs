using System;
using System.Data;

namespace Norvedex.Common.Data
{
    /// <summary>
    /// Specifies that this class provides Nullable accessors to the underlying record, such as <see cref="System.Data.IDataReader"/>. 
    /// </summary>
    public interface IDbNullableRecord 
    {
        /// <summary>
        /// Returns a <see cref="System.Nullable{T}">Nullable&lt;Boolean&gt;</see> for the field given by the column name.
        /// </summary>
        Boolean? GetNullableBoolean(string name);

        /// <summary>
        /// Returns a <see cref="System.Nullable{T}">Nullable&lt;Byte&gt;</see> containing the value of the specified field.
        /// </summary>
        Byte? GetNullableByte(string name);

        /// <summary>
        /// Reads a stream of bytes from the specified column offset into the buffer an array starting at the
        /// given buffer offset 
        /// </summary>
        /// <param name="name">The column name.</param>
        /// <param name="fieldOffset">The index within the field from which to begin the read operation.</param>
        /// <param name="buffer">The buffer into which to read the stream of bytes.</param>
        /// <param name="bufferoffset">The index for buffer to begin the read operation.</param>
        /// <param name="length">The maximum length to copy into the buffer.</param>
        /// <returns>The actual number of bytes read or null if the underlying value is NULL.</returns>
        Int64? GetNullableBytes(string name, Int64 fieldOffset, Byte[] buffer, Int32 bufferoffset, Int32 length);

        /// <summary>
        /// Returns a <see cref="System.Nullable{T}">Nullable&lt;Char&gt;</see>  containing the value of the specified field.
        /// </summary>
        Char? GetNullableChar(string name);

        /// <summary>
        /// Reads a stream of characters from the specified field, starting at this location, and reads it into a buffer.
        /// </summary>
        /// <param name="name">The field to read.</param>
        /// <param name="fieldoffset">The offset within the field where the read operation begins.</param>
        /// <param name="buffer">The buffer to read into.</param>
        /// <param name="bufferoffset">The offset within the buffer where the copy operation should begin.</param>
        /// <param name="length">The maximum number of characters to read.</param>
        /// <returns>The actual number of characters read or null if the underlying value is NULL.</returns>
        Int64? GetNullableChars(string name, Int64 fieldoffset, Char[] buffer, Int32 bufferoffset, Int32 length);

        /// <summary>
        /// Returns a <see cref="System.Nullable{T}">Nullable&lt;Guid&gt;</see> containing the value of the specified field.
        /// </summary>
        Guid? GetNullableGuid(string name);

        /// <summary>
        /// Returns a <see cref="System.Nullable{T}">Nullable&lt;Int16&gt;</see> containing the value of the specified field.
        /// </summary>
        Int16? GetNullableInt16(string name);

        /// <summary>
        /// Returns a <see cref="System.Nullable{T}">Nullable&lt;Int32&gt;</see> containing the value of the specified field.
        /// </summary>
        Int32? GetNullableInt32(string name);

        /// <summary>
        /// Returns a <see cref="System.Nullable{T}">Nullable&lt;Int64&gt;</see> containing the value of the specified field.
        /// </summary>
        Int64? GetNullableInt64(string name);

        /// <summary>
        /// Returns a <see cref="System.Nullable{T}">Nullable&lt;Single&gt;</see> containing the value of the specified field.
        /// </summary>
        Single? GetNullableFloat(string name);

        /// <summary>
        /// Returns a <see cref="System.Nullable{T}">Nullable&lt;Double&gt;</see> containing the value of the specified field.
        /// </summary>
        Double? GetNullableDouble(string name);

        /// <summary>
        /// Returns a <see cref="System.String"/> containing the value of the specified field.
        /// </summary>
        String GetNullableString(string name);

        /// <summary>
        /// Returns a <see cref="System.Nullable{T}">Nullable&lt;Decimal&gt;</see> containing the value of the specified field.
        /// </summary>
        Decimal? GetNullableDecimal(string name);

        /// <summary>
        /// Returns a <see cref="System.Nullable{T}">Nullable&lt;DateTime&gt;</see> containing the value of the specified field.
        /// </summary>
        DateTime? GetNullableDateTime(string name);
    }
}
