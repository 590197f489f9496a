using System;
using System.Data;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Interface for serializing entities.
	/// </summary>
	public interface ISerializableEntity
	{
		/// <summary>
		/// Mark the entity as being externally old, not saveable.
		/// </summary>
		void MarkOld();

		/// <summary>
		/// Mark the entity as being dirty (saveable), but relies on another table for its parent.
		/// </summary>
		void MarkDirty();

        /// <summary>
        /// Create a parameter array for send queries within a transaction.
        /// </summary>
        DbParam[] CreateParameters();

        /// <summary>
        /// Update this record in its entirety.
        /// </summary>
        /// <param name="saveEntityHistory">True to save entity history; false to ignore.</param>
        /// <param name="ignoreCascade">True to update related records; false to ignore.</param>
        /// <param name="parameters">Array of db parameters.</param>
        /// <param name="trans">Database transaction.</param>
        /// <param name="entityHistoryDate">Specifies the EntityHistoryDate for the EntityHistoryChange.</param>
        void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate);
	}
}
