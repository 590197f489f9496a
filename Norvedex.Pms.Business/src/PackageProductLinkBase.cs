using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business.Resources;
using JetBrains.Annotations;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Represents a link from one package to another.
	/// </summary>
	[Serializable]
	public abstract class PackageProductLinkBase : PmsBusinessBase<PackageProductLinkBase>
	{
		protected Status _status;

		protected double _packageId;
		protected double _productId;
		protected decimal _adjustment;

		/// <summary>
		/// Room links and extra links share the one PackageProductLink table and a single query
		/// builder.
		/// </summary>
		[NotNull]
		internal static QueryBuilder QueryBuilder = new QueryBuilder( "PackageProductLink" );

        /// <summary>
        /// Indicates whether or not an Extra or Room is deleted.
        /// </summary>
        public Status Status
		{
			get { return _status; }
			set { SetProperty( "Status", ref _status, value ); }
		}

        /// <summary>
        /// The ID attribute of the Package.
        /// </summary>
		public double PackageId
		{
			get { return _packageId; }
			set { SetProperty( "PackageId", ref _packageId, value ); }
		}

        /// <summary>
        /// The ID attribute of the Extra or Room.
        /// </summary>
		[RequiredRule( "Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "ItemRequired" )]
		public double ProductId
		{
			get { return _productId; }
			set { SetProperty( "ProductId", ref _productId, value ); }
		}

        /// <summary>
        /// Any adjustment on the Extra or Room.
        /// </summary>
		public decimal Adjustment
		{
			get { return _adjustment; }
			set { SetProperty( "Adjustment", ref _adjustment, value ); }
		}

        /// <summary>
        /// The adjustment type, i.e. whether it is based on percentage or amount.
        /// </summary>
		public AmountType AdjustmentType
		{
			get { return _adjustmentType; }
			set { SetProperty( "AdjustmentType", ref _adjustmentType, value ); }
		}

		/// <summary>
		/// A new link defaults to a percentage adjustment.
		/// </summary>
		protected AmountType _adjustmentType = AmountType.PercentageAdjust;

		/// <summary>
		/// Prevents a default instance of the <see cref="PackageProductLinkBase"/> class from being created.
		/// </summary>
		protected PackageProductLinkBase()
		{
		}

		/// <summary>
		/// Sets up the fields of the query builder.
		/// </summary>
		static PackageProductLinkBase()
		{
			QueryBuilder.AddSimpleFields( new[] { "ID", "Status", "PackageID", "ProductID", "Adjustment", "AdjustmentType", "MetaXml" } );
			QueryBuilder.Generate( );
		}

		internal void Update( bool saveEntityHistory, bool ignoreCascade, [NotNull]IDbTransaction trans )
		{
			Update( saveEntityHistory, ignoreCascade, null, trans, null );
		}

		internal override void Update( bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate )
		{
			if( !IsDirty ) return;

		    parameters = parameters ?? CreateParameters();
			base.Update( saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate );
			// Both the insert and the update go through RowLockActivator for this table before
			// running.
			if( IsNew )
				Db.Run( trans, RowLockActivator.AddRowLock( QueryBuilder.Table, RowLockActivator.QueryTypes.INSERT, QueryBuilder.Insert( ) ), parameters );
			else
				Db.Run( trans, RowLockActivator.AddRowLock( QueryBuilder.Table, RowLockActivator.QueryTypes.UPDATE, QueryBuilder.Update( "ID = @ID" ) ), parameters );

			MarkOld( );
		}

		protected override DbParam[] CreateParameters()
		{
			return new[]{
							DbParam.DoubleIn( "@ID", _id ),
							DbParam.StringIn( "@Status", _status.ToString( ) ),
							DbParam.DoubleIn( "@PackageID", _packageId ),
							DbParam.DoubleIn( "@ProductID", _productId ),
							DbParam.DecimalIn( "@Adjustment", _adjustment ),
							DbParam.StringIn( "@AdjustmentType", _adjustmentType.ToString( ) ),
							DbParam.StringIn( "@MetaXml", GetMetaXml( ) )
						};
		}

		protected static void SetFields( [NotNull] PackageProductLinkBase link, [NotNull] Model.PackageProductLinkRow row )
		{
			link._id = row.ID;
			// Enum.Parse throws when the stored text matches no member of the enum.
			link._status = (Status) Enum.Parse( typeof( Status ), row.Status );
			link._packageId = row.PackageID;
			link._productId = row.ProductID;
			link._adjustment = row.Adjustment;
			link._adjustmentType = (AmountType) Enum.Parse( typeof( AmountType ), row.AdjustmentType );
			if (!row.IsMetaXmlNull())
				link.SetMetaXml(row.MetaXml);
			// Rules are checked after loading, so a link read from the database shows broken rules
			// at once.
			link.BrokenRules.CheckRules( );
		}

		#region Nested type: Criteria

		[Serializable]
		protected class Criteria : CriteriaBase
		{
			public double PackageID;

			public Criteria( double packageId )
			{
				PackageID = packageId;
			}
		}
		#endregion

	}
}
