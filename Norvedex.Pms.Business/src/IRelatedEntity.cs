namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Check if other database objects reference an entity.
	/// </summary>
	public interface IRelatedEntity
	{
		/// <summary>
		/// Obtain info about whether the entity is in use.
		/// </summary>
		/// <returns>An appropiately formatted message if not null.</returns>
		string GetIsInUseMessage();
	}
}
