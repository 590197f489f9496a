using System;
using JetBrains.Annotations;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Represents a room/package line item.
	/// </summary>
	[Serializable]
	public class PackageRoomLink : PackageProductLinkBase
	{
		/// <summary>
		/// Prevents a default instance of the <see cref="PackageRoomLink"/> class from being created.
		/// </summary>
		private PackageRoomLink()
		{
		}

		#region Internals
		/// <summary>
		/// Gets the specified package room link with the given record.
		/// </summary>
		/// <param name="row">The database record.</param>
		/// <returns>A room link.</returns>
		[NotNull]
		internal static PackageRoomLink Get( [NotNull] Model.PackageProductLinkRow row )
		{
			PackageRoomLink roomLink = new PackageRoomLink( );
			SetFields( roomLink, row );
			// Marked old and as a child: the row exists already, and the owning package saves it.
			roomLink.MarkOld( );
			roomLink.MarkAsChild( );

			return roomLink;
		}
		#endregion
    }
}
