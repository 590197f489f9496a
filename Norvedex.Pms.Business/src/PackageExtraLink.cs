using System;
using JetBrains.Annotations;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Represents an extra/package line item
	/// </summary>
	[Serializable]
	public class PackageExtraLink : PackageProductLinkBase
	{
		/// <summary>
		/// Prevents a default instance of the <see cref="PackageExtraLink"/> class from being created.
		/// </summary>
		private PackageExtraLink()
		{
		}

		/// <summary>
		/// Specifies the guests to charge the extra for.
		/// </summary>
		/// <value>The charged to.</value>
		public GuestsToCharge ChargedTo
		{
			// Stored in the meta XML, not in its own column, so it is saved through @MetaXml.
			get { return GetMetaProperty<GuestsToCharge>( "ChargedTo" ); }
			set { SetMetaProperty( "ChargedTo", value ); }
		}

		/// <summary>
		/// Specifies when to charge for an extra
		/// </summary>
		/// <value>The charge for dates.</value>
		public WhenToCharge ChargeForDates
		{
			// Also stored in the meta XML along with ChargedTo.
			get { return GetMetaProperty<WhenToCharge>( "ChargeForDates" ); }
			set { SetMetaProperty( "ChargeForDates", value ); }
		}

		#region Internals

		/// <summary>
		/// Gets the specified package extra link based upon the given database record.
		/// </summary>
		/// <param name="row">The database record.</param>
		/// <returns>A new package extra link.</returns>
		[NotNull]
		internal static PackageExtraLink Get( [NotNull] Model.PackageProductLinkRow row )
		{
			PackageExtraLink extraLink = new PackageExtraLink( );
			SetFields( extraLink, row );
			extraLink.MarkOld( );
			// Marked old and as a child: the row exists already, and the owning package saves it.
			extraLink.MarkAsChild( );

			return extraLink;
		}
		#endregion
	}
}
