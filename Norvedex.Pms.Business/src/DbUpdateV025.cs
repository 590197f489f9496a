namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Used to make incremental changes to the database structure
	/// </summary>
	public class DbUpdateV025 : DbUpdateBase
	{
		public DbUpdateV025(int versionSerialNumber) : base(versionSerialNumber) { }
		
		/// <summary>
		/// This version makes no schema changes, but its number still counts in the update
		/// sequence.
		/// </summary>
		public override void ApplyUpdate(StateToken stateToken, System.Data.IDbTransaction trans)
		{
		}
	}
}
