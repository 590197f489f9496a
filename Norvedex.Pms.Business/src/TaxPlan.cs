using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business.Resources;
using JetBrains.Annotations;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Represents a collection of taxes used to calculate the output of a given property.
	/// </summary>
	[Serializable]
	public class TaxPlan : PmsBusinessBase<TaxPlan>, IRelatedEntity
	{
		private Status _status;
		/// <summary>
		/// Shared by every instance; the static constructor adds the fields and generates the SQL
		/// before first use.
		/// </summary>
		internal static QueryBuilder QueryBuilder = new QueryBuilder( EntityTypeMap.GetTableNameByEntityType( typeof( TaxPlan ) ) );

		/// <summary>
		/// Gets or sets the status.
		/// </summary>
		/// <value>The status.</value>
		public Status Status
		{
			get { return _status; }
			set { SetProperty( "Status", ref _status, value ); }
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[RequiredRule( "Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TaxPlanNameRequired" )]
		[LengthRule( "Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TaxPlanNameLength", 100 )]
		public string Name
		{
			get { return _name; }
			set { SetProperty( "Name", ref _name, value ); }
		}

		[NotNull]
		private string _name = string.Empty;

		[CanBeNull]
		private TaxPlanTaxLinkContainer _taxLinks = null; // don't want to create this right away, different than other tables.

		/// <summary>
		/// Returns a collection of taxids. Taxids can't be edited.
		/// </summary>
		/// <value>The tax ids.</value>
		[UsedImplicitly]
		public List<double> TaxIds
		{
			get
			{
				// The load uses the current ID, so reading this before a new plan has an ID loads
				// links for that unset ID.
				if( _taxLinks == null ) _taxLinks = TaxPlanTaxLinkContainer.Get( StateToken, ID );
				return _taxLinks.ChildIds;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is dirty.
		/// </summary>
		/// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
		public override bool IsDirty
		{
			get
			{
				if( base.IsDirty ) return true;
				// Links that were never loaded cannot have changed, so only the plan's own fields
				// decide the answer.
				if( _taxLinks == null ) return false;
				return _taxLinks.IsDirty;
			}
		}

		/// <summary>
		/// Sets up the fields of the query builder.
		/// </summary>
		static TaxPlan()
		{
			QueryBuilder.AddSimpleFields( new[] { "ID", "Status", "Name", "MetaXml" } );
			QueryBuilder.Generate( );
		}

		/// <summary>
		/// Prevents a default instance of the <see cref="TaxPlan"/> class from being created.
		/// </summary>
		private TaxPlan()
		{
		}

		/// <summary>
		/// Gets a new instance of the <see cref="TaxPlan"/> class.
		/// </summary>
		/// <param name="state">The state.</param>
		/// <returns></returns>
		[NotNull]
		public static TaxPlan New( StateToken state )
		{
			return (TaxPlan) ClientDataPortal.Create( new CreateCriteriaBase( state ) );
		}

		/// <summary>
		/// Gets the specified TaxPlan based upon its ID
		/// </summary>
		/// <param name="taxPlanID">The TaxPlan ID.</param>
		/// <returns>Returns the TaxPlan object.</returns>
		[CanBeNull]
		public static TaxPlan Get( double taxPlanID )
		{
			TaxPlan taxPlan = (TaxPlan) ClientDataPortal.Fetch( new Criteria( taxPlanID ) );

			// The fetch leaves the object marked new when no row matches, and that state is what
			// reports a missing plan as null.
			if( taxPlan.IsNew ) taxPlan = null;

			return taxPlan;
		}

		/// <summary>
		/// Gets the specified tax plan based upon a data row.
		/// </summary>
		/// <param name="row">The row containing the data.</param>
		/// <returns>The tax plan.</returns>
		[NotNull]
		internal static TaxPlan Get( [NotNull] Model.TaxPlansRow row )
		{
			TaxPlan taxPlan = new TaxPlan( );
			SetFields( taxPlan, row );
			taxPlan.MarkOld( );

			// Plans built from a row belong to a parent, which is then responsible for saving
			// them.
			taxPlan.MarkAsChild( );

			return taxPlan;
		}

		/// <summary>
		/// Gets the specified TaxPlan through the Data Portal based upon the criteria.
		/// </summary>
		/// <param name="criteria">The criteria include the TaxPlan ID.</param>
		protected override void DataPortal_Fetch( object criteria )
		{
            Criteria fetchCriteria = (Criteria)criteria;
            using (Model.TaxPlansDataTable table = new Model.TaxPlansDataTable())
            {
                Db.Select(table, QueryBuilder.Select("ID = @ID"), DbParam.DoubleIn("@ID", fetchCriteria.ID));

                // When no row is found the object is left new; Get relies on that.
                if (table.Rows.Count > 0)
                {
                    MarkOld();
                    SetFields(this, table[0]);
                }
            }
		}

        [UsedImplicitly]
        public string GetIsInUseMessage( )
        {
            return (string)ClientDataPortal.Invoke( this, "DataPortal_GetUsageMessage", new object[] { this.ID } );
        }

        [UsedImplicitly]
        protected string DataPortal_GetUsageMessage(double id)
        {
            // Deleted rate types do not count as uses; only rows whose status is not Deleted keep
            // the plan in use.
            int count = Db.SelectInteger( "SELECT COUNT(*) FROM RateTypes WHERE Status <> @Deleted AND TaxPlanID = @ID", DbParam.DoubleIn("@ID", id), DbParam.StringIn("@Deleted", Status.Deleted.ToString( ))); 
            string taxPlanInUseMessage = "";
            if (count > 0)
                taxPlanInUseMessage = string.Format(Messages.TaxPlanInUseByRateTypeMessage, count, Str.Pluralize(count));
            count = Db.SelectInteger("SELECT COUNT(*) FROM Products WHERE Status <> @Deleted AND TaxPlanID = @ID", DbParam.DoubleIn("@ID", id), DbParam.StringIn("@Deleted", Status.Deleted.ToString()));
            if (count > 0)
            {
                // Returns an empty string when nothing uses the plan; when both kinds do, the two
                // messages go on separate lines.
                if (!string.IsNullOrEmpty(taxPlanInUseMessage)) taxPlanInUseMessage += Environment.NewLine;
                taxPlanInUseMessage += string.Format(Messages.TaxPlanInUseByProductMessage, count, Str.Pluralize(count));
            }
            return taxPlanInUseMessage;
        }

		internal void Update( bool saveEntityHistory, bool ignoreCascade, [NotNull] IDbTransaction trans )
		{
			Update( saveEntityHistory, ignoreCascade, null, trans, null );
		}


		/// <summary>
		/// Updates the data row corresponding to this without saving the transaction.
		/// </summary>
		/// <param name="saveEntityHistory">Whether to save this entity's history or not.</param>
        /// <param name="ignoreCascade">When <c>true</c>, we don't need to worry about any dependent objects.</param>
		/// <param name="parameters">The parameters.</param>
		/// <param name="trans">Transaction to be executed</param>
		/// <param name="entityHistoryDate">The date of entity history to be saved</param>
		internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
		{
			if( !IsDirty ) return;

		    // Parameters are built only when the caller supplies none, so a caller can pass a set
		    // of its own.
		    parameters = parameters ?? CreateParameters();
			base.Update( saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate );
			if( IsNew )
				Db.Run( trans, QueryBuilder.Insert( ), parameters );
			else
			{
				Db.Run( trans, QueryBuilder.Update( "ID = @ID" ), parameters );
				// Deleting a plan removes its links too, unless the caller has asked for no
				// cascade; links that were never loaded stay as they are.
				if( Status == Status.Deleted && _taxLinks != null && !ignoreCascade)
					_taxLinks.ChildIds.Clear( );
			}

			// Links are saved after the plan, in the same transaction, so a new plan's row exists
			// before links refer to it.
			if( _taxLinks != null ) _taxLinks.Update( saveEntityHistory, ignoreCascade, trans );

			MarkOld( );
		}

		/// <summary>
		/// Gets the criteria for the update.
		/// </summary>
		/// <returns>The db prarams.</returns>
		protected override DbParam[] CreateParameters()
		{
			return new[]{
							DbParam.DoubleIn( "@ID", ID ),
							DbParam.StringIn( "@Status", Status.ToString( ) ), 
							DbParam.StringIn( "@Name", Name ),
							DbParam.StringIn( "@MetaXml", GetMetaXml( ) )
						};
		}

		/// <summary>
		/// Sets the fields.
		/// </summary>
		/// <param name="taxPlan">The tax plan.</param>
		/// <param name="row">The row.</param>
		private static void SetFields( [NotNull] TaxPlan taxPlan, [NotNull] Model.TaxPlansRow row )
		{
			taxPlan._id = row.ID;
			// Enum.Parse throws when the stored status text matches no Status member.
			taxPlan._status = (Status) Enum.Parse( typeof( Status ), row.Status );
			taxPlan._name = row.Name;
			if (!row.IsMetaXmlNull())
				taxPlan.SetMetaXml(row.MetaXml);
			taxPlan.BrokenRules.CheckRules( );
		}

		#region Nested type: Criteria

		/// <summary>
		/// Serialization class used for the Data Portal Fetch method.
		/// </summary>
		[Serializable]
		private class Criteria
		{
			public double ID;

			public Criteria( double ID )
			{
				this.ID = ID;
			}

			public Criteria( )
			{}
		}

		#endregion
	}
}
