namespace Norvedex.Common.Data
{
    using System;
    /// -----------------------------------------------------------------------------
    /// <summary>
    /// This <see cref="T:System.Attribute"/> is used to represent a storage mapping 
    /// for a value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class DbColumnAttribute : Attribute
    {
        #region Declarations

        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        private readonly string storage;

        #endregion

        #region Properties
        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Gets the storage for the attribute.
        /// </summary>
        /// <returns>The name of the storage.</returns>
        /// -----------------------------------------------------------------------------
        public string Storage
        {
            get { return storage; }
        }
        #endregion

        #region Constructors
        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Constructs the attribute with no storage.
        /// </summary>
        /// -----------------------------------------------------------------------------
        public DbColumnAttribute()
        {
        }

        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Constructs the attribute with the specified storage.
        /// </summary>
        /// <param name="mapping">The storage for the value.</param>
        /// -----------------------------------------------------------------------------
        public DbColumnAttribute(string mapping)
        {
            storage = mapping;
        }
        #endregion
    }
}
