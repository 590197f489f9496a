using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    /// <summary>
	/// This class is designed to update the database instance tied to a client
	/// upon Dll version update and server restart.
	/// 
	/// Follow the style below to add to the update process:
	///		create a 'override void AddToThis(StateToken token)' method
	///		then call that method within the override ApplyUpdate below
	/// </summary>
	public class DbUpdateV027 : DbUpdateBase
    {
		public DbUpdateV027(int versionSerialNumber)
	  	 	: base(versionSerialNumber) {}

		/// <summary>
		/// This makes updates only when the current version for this instance
		/// is stale, that is, this number is higher than the old version.
		/// 
		/// If 2 updates are needed, then set this class to be 2 numbers higher,
		/// that is, '27' to '29'.  This will point to the previous version to
		/// which another base must be created called Base28.cs which should re-direct
		/// Base27 to Base29.
		/// 
		/// </summary>
		public override void ApplyUpdate(StateToken stateToken, System.Data.IDbTransaction trans)
		{
		}
	}
}
