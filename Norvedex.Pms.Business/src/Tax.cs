using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using Model = Norvedex.Pms.Business.Model;
using System.Xml;
using Norvedex.Pms.Business.Entities;
using Norvedex.Common.Xml;
using GenericList = System.Collections.Generic.List<Norvedex.Pms.Business.Entities.TaxRateInformation>;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Provides a business object for tax transactions
	/// </summary>
	[Serializable]
	public class Tax : PmsBusinessBase<Tax>, IRelatedEntity
	{
		/// <summary>
		/// Lookup key for the data portal fetch. Exactly one of ID and Name is meaningful; a null
		/// or empty Name makes DataPortal_Fetch look up by ID.
		/// </summary>
		[Serializable]
		private class Criteria
		{
			public readonly double ID;
			public readonly string Name;

			public Criteria( double id )
			{
				this.ID = id;
				this.Name = null;
			}

			public Criteria( string name )
			{
				this.ID = 0;
				this.Name = name;
			}

			// Parameterless constructor for serialization
			public Criteria() { }
		}

		internal static QueryBuilder QueryBuilder;
		private Status _status;
		private string _name = String.Empty;
		private decimal _amount;
		private AmountType _amountType = AmountType.PercentageAdjust;
		private TaxCalculation _calculation = TaxCalculation.Once;
		private bool _isMatrixDirty;
		private string _errorMessage = String.Empty;
		private readonly GenericList _taxRates = new GenericList();

		/// <summary>
		/// Builds the shared select, insert and update SQL once per process. The field list here
		/// must match the parameter names produced by CreateParameters.
		/// </summary>
		static Tax()
		{
			QueryBuilder = new QueryBuilder( EntityTypeMap.GetTableNameByEntityType( typeof( Tax ) ) );
			QueryBuilder.AddSimpleFields( new string[] { "ID", "Status", "Name", "Amount", "AmountType", "Calculation", "MetaXml" } );
			QueryBuilder.Generate();
		}

		/// <summary>
		/// Constructor. Use <see cref="New">New</see> instead.
		/// </summary>
		private Tax() { }

		/// <summary>
		/// <see cref="Tax.New( StateToken )"/>
		/// </summary>
		public static Tax New( StateToken state )
		{
			return ( Tax )ClientDataPortal.Create( new CreateCriteriaBase( state ) );
		}
		/// <summary>
		/// <see cref="Tax.New( StateToken, string, decimal, AmountType, TaxCalculation )"/>
		/// </summary>
		public static Tax New( StateToken state, string name, decimal amount, AmountType amountType )
		{
			// A tax created without an explicit calculation defaults to PerNight, although a bare
			// New leaves the field at Once.
			return New( state, name, amount, amountType, TaxCalculation.PerNight );
		}
		/// <summary>
		/// Creates a new tax initialized with the specified values
		/// </summary>
		public static Tax New( StateToken state, string name, decimal amount, AmountType amountType, TaxCalculation calculation )
		{
			Tax o = New( state );
			o.Name = name;
			// These go through SetMatrixProperty so that a new tax is flagged for a rate table
			// rebuild when it is first saved.
			o.SetMatrixProperty( "Amount", ref o._amount, amount );
			o.SetMatrixProperty( "AmountType", ref o._amountType, amountType );
			o.SetMatrixProperty( "Calculation", ref o._calculation, calculation );
			return o;
		}

		/// <summary>
		/// Returns a Tax for the given ID; or null if no item exists, or if it is of a different type.
		/// </summary>
		public static Tax Get( double taxID )
		{
			Tax o = ( Tax )ClientDataPortal.Fetch( new Criteria( taxID ) );
			// The portal returns a fresh object when no row matches, so IsNew is what signals "not
			// found" here.
			if( o.IsNew ) o = null;
			return o;
		}

		/// <summary>
		/// Returns a Tax with the given name; or null if no item exists, or if it is of a different type.
		/// </summary>
		public static Tax Get( string name )
		{
			Tax o = ( Tax )ClientDataPortal.Fetch( new Criteria( name ) );
			if( o.IsNew ) o = null;
			return o;
		}

		internal static Tax Get( Model.TaxesRow row )
		{
			Tax o = new Tax();
			SetFields( o, row );
			// Rows loaded in bulk are owned by a parent list and are marked as children so that
			// they are saved through it.
			o.MarkOld();
			o.MarkAsChild();
			return o;
		}

		protected override void DataPortal_Fetch( object criteria )
		{
			Criteria c = ( Criteria )criteria;
			using( Model.TaxesDataTable t = new Model.TaxesDataTable() )
			{
				if( string.IsNullOrEmpty( c.Name ) )
					Db.Select( t, QueryBuilder.Select( "ID = @ID" ), DbParam.DoubleIn( "@ID", c.ID ) );
				else
					Db.Select( t, QueryBuilder.Select( "Name = @Name" ), DbParam.StringIn( "@Name", c.Name ) );
				// When nothing matches, the object stays new, and the public Get methods turn that
				// into null.
				if( t.Rows.Count > 0 )
				{
					MarkOld();
					SetFields( this, t[ 0 ] );
				}
			}
		}

		/// <summary>
		/// Returns the count of the lines in TaxPlanTaxeslink item where this tax is used and status is not deleted
		/// </summary>
		public string GetIsInUseMessage()
		{
			// Runs server-side through the data portal. Null means the tax is unused; otherwise it
			// returns a formatted message with the count of uses.
			return ( string )Norvedex.Common.ClientDataPortal.Invoke( this, "DataPortal_GetUsageMessage", this.ID );
		}

		/// <summary>
		/// Returns the count of the lines in TaxPlanTaxeslink item where this tax is used and status is not deleted
		/// </summary>
		protected string DataPortal_GetUsageMessage( double id )
		{
			int taxPlanCount = Norvedex.Common.Data.Db.SelectInteger(
				"SELECT COUNT(*) FROM TaxPlansTaxesLink WHERE Status <> @Deleted AND TaxID = @ID",
				Norvedex.Common.Data.DbParam.DoubleIn( "@ID", id ),
				Norvedex.Common.Data.DbParam.StringIn( "@Deleted", Norvedex.Pms.Business.Status.Deleted.ToString() )
			);
			string usageMessage = null;
			// Tax plans are checked first. Line items are only counted when no active tax plan
			// refers to the tax, so the message reports one source, never both.
			if( taxPlanCount > 0 )
				usageMessage = String.Format( Norvedex.Pms.Business.Resources.Messages.TaxInUseMessage, taxPlanCount, "TaxPlan", Norvedex.Common.Str.Pluralize( taxPlanCount ) );
			else
			{
				// Looks inside each line item's TaxBreakdown XML for a tb/ts element whose id
				// equals this tax; a non-empty result counts the line item as a use.
				int lineItemCount = Norvedex.Common.Data.Db.SelectInteger(
					"select COUNT(*) from lineitems where TaxBreakdown is not null and cast(CAST(TaxBreakdown as xml).query('data(tb/ts[id = sql:variable(\"@ID\")])') as varchar(2000)) != '' and Status != @Deleted",
					Norvedex.Common.Data.DbParam.StringIn( "@Deleted", Norvedex.Pms.Business.Status.Deleted.ToString() ),
					Norvedex.Common.Data.DbParam.DoubleIn( "@ID", id )
				);
				if( lineItemCount > 0 )
					usageMessage = String.Format( Norvedex.Pms.Business.Resources.Messages.TaxInUseMessage, lineItemCount, "Lineitem", Norvedex.Common.Str.Pluralize( lineItemCount ) );
			}
			return usageMessage;
		}

		internal void Update( bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans )
		{
			Update( saveEntityHistory, ignoreCascade, null, trans, null );
		}

		/// <summary>
		/// <see cref="Entity.Update(bool,bool,DbParam[],IDbTransaction,DateTime?)">Entity.Update</see>
		/// </summary>
		internal override void Update( bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate )
		{
			// A clean object does nothing, so no rate tables are rebuilt unless something was
			// changed.
			if( !IsDirty ) return;

			parameters = parameters ?? CreateParameters();

			// The date window must be read before the save, while IsNew still reflects the state
			// at the start of the save; MarkOld at the end clears it.
			State state; DateTime minDate = DateTime.MinValue, maxDate = DateTime.MaxValue;
			if( !ignoreCascade )
			{
				// The matrix bounds are only needed when the tables will be rebuilt below: for a
				// new tax, or for an existing one whose rate fields changed and is not being
				// deleted.
				if( this.IsNew || ( _status != Status.Deleted && _isMatrixDirty ) )
				{
					state = new State( this.StateToken.PortalAccountId, false );
					minDate = state.Server.MinDateInMatrixes;
					maxDate = state.Server.MaxDateInMatrixes;
				}
			}
			base.Update( saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate );

			// IsNew is still true at this point, and it picks INSERT versus UPDATE.
			if( this.IsNew )
				Db.Run( trans, QueryBuilder.Insert(), parameters );
			else
				Db.Run( trans, QueryBuilder.Update( "ID = @ID" ), parameters );

			if( !ignoreCascade )
			{
				// A deleted tax loses all its rate table rows; otherwise the tables are rebuilt
				// only for new or rate-changed taxes. With ignoreCascade set, the caller handles
				// the tables.
				if( _status == Status.Deleted )
					TaxMatrix.DeleteAllTaxes( this.StateToken, ID, trans );
				else if( this.IsNew || _isMatrixDirty )
					UpdateTaxMatrices( trans, minDate, maxDate );
			}
			MarkOld();
		}

		/// <summary>
		/// Covers minDate..maxDate with no gaps: gaps between periods get the base rate, and each
		/// period gets its own rate. This relies on _taxRates being sorted and non-overlapping. For
		/// example, with periods Mar 1–10 and Mar 20–25, the base rate fills up to Feb 28, Mar
		/// 11–19, and Mar 26 onward.
		/// </summary>
		private void UpdateTaxMatrices( IDbTransaction trans, DateTime minDate, DateTime maxDate )
		{
			DateTime nextStart = minDate;
			foreach( TaxRateInformation rate in _taxRates )
			{
				// An open start or end stretches the period to the edge of the matrix range.
				DateTime rateStart = rate.StartDate.HasValue ? rate.StartDate.Value : minDate;
				DateTime rateEnd = rate.EndDate.HasValue ? rate.EndDate.Value : maxDate;
				if( nextStart < rateStart )
					UpdateTaxMatrix( trans, _amount, _amountType, _calculation, nextStart, rateStart.AddDays( -1 ) );
				UpdateTaxMatrix( trans, rate.Amount, rate.AmountType, rate.Calculation, rateStart, rateEnd );
				// The next gap starts the day after this period ends.
				nextStart = rateEnd.AddDays( 1 );
			}
			// If the last period is open-ended, nextStart lies past maxDate and no trailing
			// base-rate block is written.
			if( nextStart < maxDate )
				UpdateTaxMatrix( trans, _amount, _amountType, _calculation, nextStart, maxDate );
		}

		private void UpdateTaxMatrix( IDbTransaction trans, decimal amount, AmountType amountType, TaxCalculation calculation, DateTime startDate, DateTime endDate )
		{
			TaxMatrix.UpdateCriteria criteria = new TaxMatrix.UpdateCriteria( this.StateToken, startDate, endDate, _id )
			{
				Amount = amount,
				AmountType = amountType,
				Calculation = calculation
			};
			TaxMatrix.UpdateTaxes( criteria, trans );
		}

		/// <summary>
		/// This should only be called in cases where we ForceMatrixDirty. Otherwise it gets called automatically by Properties
		/// </summary>
		public void ForceMatrixDirty()
		{
			// Marks the tables for a rebuild even when no rate field changed, for example after a
			// rate period is removed.
			_isMatrixDirty = true;
			MarkDirty();
		}

		/// <summary>
		/// <see cref="Entity.CreateParameters()">Entity.CreateParameters</see>
		/// </summary>
		protected override DbParam[] CreateParameters()
		{
			return new DbParam[]
            {
                DbParam.DoubleIn("@ID", _id),
                DbParam.StringIn("@Status", _status.ToString()),
                DbParam.StringIn("@Name", _name),
                DbParam.DecimalIn("@Amount", _amount),
                DbParam.StringIn("@AmountType", _amountType.ToString()),
                DbParam.StringIn("@Calculation", _calculation.ToString()),
				DbParam.StringIn( "@MetaXml", GetMetaXml() )
            };
		}

		private static void SetFields( Tax tax, Model.TaxesRow row )
		{
			tax._id = row.ID;
			tax._status = ( Status )Enum.Parse(typeof(Status), row.Status);
			tax._name = row.Name;
			tax._amount = row.Amount;
			tax._amountType = ( AmountType )Enum.Parse(typeof(AmountType), row.AmountType);
			tax._calculation = ( TaxCalculation )Enum.Parse(typeof(TaxCalculation), row.Calculation);
			// Rate periods are stored as XML inside MetaXml and rebuilt through AddTaxPeriod,
			// which keeps the same no-overlap rules as editing.
			if( !row.IsMetaXmlNull() )
			{
				tax.SetMetaXml( row.MetaXml );
				string blob = tax.GetMetaProperty<string>( "RateInformation" );
				if( !string.IsNullOrEmpty( blob ) )
					tax.GetTaxRatesFromXml( blob );
			}
			
			// Must come after loading the rates, because AddTaxPeriod marks the object dirty and
			// sets the matrix flag.
			tax.MarkOld();
			tax.BrokenRules.CheckRules();
		}

		public Status Status
		{
			get { return _status; }
			set { SetProperty( "Status", ref _status, value ); }
		}

		[RequiredRule( "Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TaxNameRequired" )]
		[LengthRule( "Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100 )]
		public string Name
		{
			get { return _name; }
			set { SetProperty( "Name", ref _name, value ); }
		}

		public decimal BaseAmount
		{
			get { return _amount; }
			set { SetMatrixProperty( "Amount", ref _amount, value ); }
		}

		public AmountType BaseAmountType
		{
			get { return _amountType; }
			set { SetMatrixProperty( "AmountType", ref _amountType, value ); }
		}

		public TaxCalculation BaseCalculation
		{
			get { return _calculation; }
			set { SetMatrixProperty( "Calculation", ref _calculation, value ); }
		}

		/// <summary>
		/// Returns the base amount value unless the argued date
		/// falls within the range of a rate information, in which case
		/// the rate information value is used.
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public decimal GetAmount( DateTime date )
		{
			TaxRateInformation rate = FindRateInformation( date );
			if( rate != null )
				return rate.Amount;
			else
				return this._amount;
		}

		/// <summary>
		/// Returns the base amount type unless the argued date
		/// falls within the range of a rate information, in which case
		/// the rate information type is used.
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public AmountType GetAmountType( DateTime date )
		{
			TaxRateInformation rate = FindRateInformation( date );
			if( rate != null )
				return rate.AmountType;
			else
				return this._amountType;
		}

		/// <summary>
		/// Returns the base calculation amount unless the argued date
		/// falls within the range of a rate information, in which case
		/// the rate information value is used.
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public TaxCalculation GetCalculation( DateTime date )
		{
			TaxRateInformation rate = FindRateInformation( date );
			if( rate != null )
				return rate.Calculation;
			else
				return this._calculation;
		}

		/// <summary>
		/// Returns the first period that contains the date, where a null start or end counts as
		/// unbounded. With no match, callers fall back to the base values.
		/// </summary>
		private TaxRateInformation FindRateInformation( DateTime date )
		{
			for( int i = 0; i < _taxRates.Count; ++i )
			{
				TaxRateInformation rt = _taxRates[ i ];
				if( rt.StartDate == null || rt.StartDate <= date )
				{
					if( rt.EndDate == null || rt.EndDate >= date )
						return rt;
				}
			}
			return null;
		}

        public string QuickBooksExportAccount
        {
            get { return GetMetaProperty<string>( "QuickBooksAccount" ); }
            set { SetMetaProperty<string>( "QuickBooksAccount", value ); }
        }

        public string QuickBooksSynchAccount
        {
            get
            {
                string value = GetMetaProperty<string>( "QuickBooksSynchAccount" );
                // Falls back to the tax name when no synch account has been stored.
                if( string.IsNullOrEmpty( value ) )
                    value = this.Name;
                return value;
            }
            set { SetMetaProperty<string>( "QuickBooksSynchAccount", value ); }
        }

		public TaxRateInformation[] TaxRates
		{
			get { return _taxRates.ToArray(); }
		}

		public int RateCount
		{
			get { return _taxRates.Count; }
		}

		/// <summary>
		/// Null when there are no periods. Otherwise a taxRates root element with one child per
		/// period, with the XML declaration stripped before storage.
		/// </summary>
		public string RateInformation
		{
			get
			{
				if( _taxRates.Count == 0 )
                    return null;

				XmlDocument doc = XmlHelper.New( "taxRates" );
				XmlElement element = doc.DocumentElement;
				for( int i = 0; i < _taxRates.Count; ++i )
				{
					TaxRateInformation trt = _taxRates[ i ];
					if( element != null )
						element.AppendChild( trt.ToXmlElement( doc ) );
				}

				return System.Text.RegularExpressions.Regex.Replace( doc.OuterXml, @"<\?.*\?>", "" );
			}
			set { GetTaxRatesFromXml( value ); }
		}

		private void GetTaxRatesFromXml( string value )
		{
			// Replaces the whole list. Each period is re-added through AddTaxPeriod, so periods
			// that match the base rate are dropped and overlaps are resolved.
			_taxRates.Clear();
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml( value );
			XmlNodeList nodes = doc.SelectNodes( "/taxRates/taxRate" );
			if( nodes != null )
			{
				foreach( XmlNode node in nodes )
				{
					TaxRateInformation trt = new TaxRateInformation( ( XmlElement )node );
					AddTaxPeriod( trt.StartDate, trt.EndDate, trt.Amount, trt.AmountType, trt.Calculation );
				}
			}
		}

		private void SetMatrixProperty<T>( string propertyName, ref T field, T value )
		{
			// Only a real change to a rate field requires the rate tables to be rebuilt.
			if( !Equals( field, value ) )
				_isMatrixDirty = true;
			SetProperty( propertyName, ref field, value );
		}

		/// <summary>
		/// Adds a tax rate info, ensuring no periods overlap
		/// A null start or end date will set the base rate of the tax
		/// </summary>
		/// <param name="startDate">The start date for this tax period</param>
		/// <param name="endDate">The end date for this tax period</param>
		/// <param name="amount">The calculation amount for tax rate collection</param>
		/// <param name="type">The amount type for tax rate collection</param>
		/// <returns>The <see cref="TaxRateInformation"/> associated with this tax period</returns>
		public TaxRateInformation AddTaxPeriod( DateTime? startDate, DateTime? endDate, decimal amount, AmountType type, TaxCalculation calc )
		{
			if( !CanAdd( startDate, endDate ) )
				throw new ArgumentException( _errorMessage );

			// With no start and no end, the input becomes the new base rate and every dated period
			// is discarded.
			if( !startDate.HasValue && !endDate.HasValue )
			{
				_taxRates.Clear();
				_amount = amount;
				_amountType = type;
				_calculation = calc;
				_isMatrixDirty = true;
				MarkDirty();
				SetMetaProperty( "RateInformation", RateInformation );
				return null;
			}

			// The front block is the last period that begins before startDate. The back block is
			// the first period that ends after endDate. Everything between them is covered by the
			// new period and gets removed.
			int frontBlock; int backBlock;
			BlockType frontType; BlockType backType;
			FindFrontAndBackBlocks( startDate, endDate, amount, type, calc, out frontBlock, out backBlock, out frontType, out backType );

			//No back block found, move the back block to one greater than the last index, this will be
			//an easy way to ensure cleanup of existing tax rate periods after the insert
			if( backBlock == -1 )
			{
				DeleteRateBlocks( frontBlock + 1, _taxRates.Count - 1 );
				backBlock = _taxRates.Count;
			}

			//No front block found, have to delete everything then add a new front block
			if( frontBlock == -1 )
			{
				DeleteRateBlocks( 0, backBlock - 1 );
				backBlock = 0;
				frontBlock = -1; //Flag to insert at 0
			}
			//If front block is found and isn't right next to back block, cleanup in between
			if( frontBlock + 1 < backBlock )
			{
				DeleteRateBlocks( frontBlock + 1, backBlock - 1 );
				backBlock = frontBlock + 1;
			}

			// The key is built from the two BlockType names, for example
			// "FrontOverlapsAndBackExists", and must match the case labels below exactly.
			string insertType = string.Format( "Front{0}AndBack{1}", frontType, backType );
            //Small hack here, when front a back block point are the same, it means we have a block exactly like the one we are trying to insert. This can happen when a rate is edited, keeping the same start
            //and end dates, and when a rate where the start date is not provided. (i.e. Mississippi Room Tax up to 01/01/08). In that case we need to set the block type to "FrontAndBackSameBlock"
            if( frontBlock != -1 && frontBlock == backBlock )
                insertType = "FrontAndBackSameBlock";

			TaxRateInformation returnableRate = null;
			switch( insertType )
			{
				#region Insert types

				case "FrontNonexistantAndBackNonexistant":
				case "FrontNonexistantAndBackExists":
				case "FrontNonexistantAndBackAbuts":
				case "FrontExistsAndBackNonexistant":
				case "FrontExistsAndBackExists":
				case "FrontExistsAndBackAbuts":
				case "FrontAbutsAndBackNonexistant":
				case "FrontAbutsAndBackExists":
				case "FrontAbutsAndBackAbuts":
					//Insert new
					returnableRate = InsertNewRateInfo( startDate, endDate, amount, type, calc, frontBlock + 1 );
					break;

				// When the back period has the same rate, it is extended backward to startDate
				// instead of adding a new entry.
				case "FrontNonexistantAndBackAbutsAndMerges":
				case "FrontNonexistantAndBackOverlapsAndMerges":
				case "FrontExistsAndBackAbutsAndMerges":
				case "FrontExistsAndBackOverlapsAndMerges":
				case "FrontAbutsAndBackAbutsAndMerges":
				case "FrontAbutsAndBackOverlapsAndMerges":
					//Nothing changes, just update this date
					returnableRate = _taxRates[ backBlock ];
					returnableRate.StartDate = startDate;
					break;
				case "FrontNonexistantAndBackOverlaps":
				case "FrontExistsAndBackOverlaps":
				case "FrontAbutsAndBackOverlaps":
					// The back period is trimmed so that it starts the day after the new period
					// ends.
					_taxRates[ backBlock ].StartDate = endDate.Value.AddDays( 1 );
					returnableRate = InsertNewRateInfo( startDate, endDate, amount, type, calc, frontBlock + 1 );
					break;
				case "FrontAbutsAndMergesAndBackNonexistant":
				case "FrontAbutsAndMergesAndBackExists":
				case "FrontAbutsAndMergesAndBackAbuts":
				case "FrontOverlapsAndMergesAndBackNonexistant":
				case "FrontOverlapsAndMergesAndBackExists":
				case "FrontOverlapsAndMergesAndBackAbuts":
					//back is nonexistant, so update the end date of this front rate
					returnableRate = _taxRates[ frontBlock ];
					returnableRate.EndDate = endDate;
					break;
				case "FrontAbutsAndMergesAndBackAbutsAndMerges":
				case "FrontAbutsAndMergesAndBackOverlapsAndMerges":
				case "FrontOverlapsAndMergesAndBackAbutsAndMerges":
				case "FrontOverlapsAndMergesAndBackOverlapsAndMerges":
					returnableRate = _taxRates[ frontBlock ];
					returnableRate.EndDate = _taxRates[ backBlock ].EndDate;
					DeleteRateBlocks( backBlock, backBlock );
					break;
				case "FrontAbutsAndMergesAndBackOverlaps":
				case "FrontOverlapsAndMergesAndBackOverlaps":
					returnableRate = _taxRates[ frontBlock ];
					returnableRate.EndDate = endDate;
					_taxRates[ backBlock ].StartDate = endDate.Value.AddDays( 1 );
					break;
				case "FrontOverlapsAndBackNonexistant":
				case "FrontOverlapsAndBackExists":
				case "FrontOverlapsAndBackAbuts":
					// The front period is cut short so that it ends the day before the new period
					// starts.
					_taxRates[ frontBlock ].EndDate = startDate.Value.AddDays( -1 );
					returnableRate = InsertNewRateInfo( startDate, endDate, amount, type, calc, frontBlock + 1 );
					break;
				case "FrontOverlapsAndBackAbutsAndMerges":
				case "FrontOverlapsAndBackOverlapsAndMerges":
					_taxRates[ frontBlock ].EndDate = startDate.Value.AddDays( -1 );
					returnableRate = _taxRates[ backBlock ];
					returnableRate.StartDate = startDate;
					break;
				case "FrontOverlapsAndBackOverlaps":
					_taxRates[ frontBlock ].EndDate = startDate.Value.AddDays( -1 );
					_taxRates[ backBlock ].StartDate = endDate.Value.AddDays( 1 );
					returnableRate = InsertNewRateInfo( startDate, endDate, amount, type, calc, frontBlock + 1 );
					break;
				// The new period sits inside a single existing period, which is split in three.
				// For example, inserting Mar 10–12 into Mar 1–31 gives Mar 1–9, then the new
				// period, then Mar 13–31. The tail is inserted first so that the new period lands
				// in front of it at the same index.
				case "FrontAndBackSameBlock":
					TaxRateInformation frontRate = _taxRates[ frontBlock ];
					InsertNewRateInfo( endDate.Value.AddDays( 1 ), frontRate.EndDate, frontRate.Amount, frontRate.AmountType, frontRate.Calculation, frontBlock + 1 );
					returnableRate = InsertNewRateInfo( startDate, endDate, amount, type, calc, frontBlock + 1 );
					frontRate.EndDate = startDate.Value.AddDays( -1 );
					break;

			#endregion
			}

			_isMatrixDirty = true;
			MarkDirty();
			SetMetaProperty( "RateInformation", RateInformation );
			return returnableRate;
		}

		/// <summary>
		/// Returns null without inserting when the rate equals the base rate, because the gap logic
		/// in UpdateTaxMatrices already applies the base rate there.
		/// </summary>
		private TaxRateInformation InsertNewRateInfo( DateTime? startDate, DateTime? endDate, decimal amount, AmountType type, TaxCalculation calc, int insertAt )
		{
            if( amount == _amount && type == _amountType && calc == _calculation )
				return null;
			TaxRateInformation insert = CreateNewRateInformation( startDate, endDate, amount, type, calc );
			_taxRates.Insert( insertAt, insert );
			return insert;
		}

		/// <summary>
		/// Removes an inclusive index range from the end backward, so earlier indexes stay valid.
		/// Indexes past the end of the list are skipped.
		/// </summary>
		private void DeleteRateBlocks( int startDeletionPoint, int endDeletionPoint )
		{
			int deleteCount = endDeletionPoint - startDeletionPoint + 1;
			for(int i = 0; i < deleteCount; ++i )
			{
				int delete = endDeletionPoint - i;
				if( _taxRates.Count <= delete )
					break;
				_taxRates.RemoveAt( delete );
			}
			SetMetaProperty( "RateInformation", RateInformation );
		}

		/// <summary>
		/// Creates a <see cref="Norvedex.Pms.Business.Entities.TaxRateInformation">TaxRateInformation</see> object.
		/// </summary>
		/// <param name="startDate"></param>
		/// <param name="endDate"></param>
		/// <param name="amount"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		private static TaxRateInformation CreateNewRateInformation( DateTime? startDate, DateTime? endDate, decimal amount, AmountType type, TaxCalculation calc )
		{
			return new TaxRateInformation( amount, type, calc, startDate, endDate );
		}

		/// <summary>
		/// Deletes a tax rate
		/// </summary>
		/// <param name="rate">TaxRateInformation to delete.</param>
		public void DeleteTaxRate( TaxRateInformation rate )
		{
			bool bFound = false;
			int i;

			for( i = 0; i < _taxRates.Count; i++ )
			{
				TaxRateInformation rt = _taxRates[ i ];
				if( AreSame( rt, rate ) )
				{
					bFound = true;
					break;
				}
			}

			if( !bFound )
				return;

			// remove TaxRateInformation from list
			_taxRates.RemoveAt( i );

			SetMetaProperty( "RateInformation", RateInformation );
			ForceMatrixDirty();
			MarkDirty();
		}

		/// <summary>
		/// Compares by value, not by reference, so a copy of a rate is enough to identify it for
		/// deletion.
		/// </summary>
		private static bool AreSame( TaxRateInformation t1, TaxRateInformation t2 )
		{
			if( ( t1.Amount == t2.Amount ) &&
				( t1.AmountType == t2.AmountType ) &&
				( t1.Calculation == t2.Calculation ) &&
				( t1.EndDate == t2.EndDate ) &&
				( t1.StartDate == t2.StartDate ) )
				return true;
			else
				return false;
		}

		private enum BlockType
		{
			Nonexistant,
			Exists,
			Abuts,
			AbutsAndMerges,
			Overlaps,
			OverlapsAndMerges
		}

		/// <summary>
		/// Takes the three possible values of startDate, endDate and amount, and checking to see if they
		/// are null or not, determine what sort of TaxRateInformation record we are looking at.
		/// </summary>
		/// <param name="startDate">Start Date, used to detect if the TaxRateInformation represents a front block</param>
		/// <param name="endDate">End Date, used to detect if the TaxRateInformation represents a back block</param>
		/// <param name="amount">Amount, used to detect a base rate.</param>
		private void FindFrontAndBackBlocks( DateTime? startDate, DateTime? endDate, decimal amount, AmountType type, TaxCalculation calc, out int frontBlock, out int backBlock, out BlockType frontBlockType, out BlockType backBlockType )
		{
			frontBlock = -1;
			frontBlockType = BlockType.Nonexistant;
			backBlock = -1;
			backBlockType = BlockType.Nonexistant;
			for( int i = 0; i < _taxRates.Count; ++i )
			{
				TaxRateInformation tpi = _taxRates[ i ];
				if( startDate.HasValue )
				{
					//Rate starts before the period or has no start
					if( !tpi.StartDate.HasValue || tpi.StartDate.Value < startDate.Value )
					{
						frontBlock = i;
						frontBlockType = BlockType.Exists;

						//Rate runs into the period, so it overlaps
						if( !tpi.EndDate.HasValue || tpi.EndDate.Value >= startDate.Value )
						{
							frontBlockType = BlockType.Overlaps;
							if( tpi.Amount == amount && tpi.AmountType == type && tpi.Calculation == calc )
								frontBlockType = BlockType.OverlapsAndMerges;
						}
						else if( tpi.EndDate.Value.AddDays( 1 ) >= startDate.Value )
						{
							frontBlockType = BlockType.Abuts;
							if( tpi.Amount == amount && tpi.AmountType == type && tpi.Calculation == calc )
								frontBlockType = BlockType.AbutsAndMerges;
						}
					}
				}

				if( endDate.HasValue )
				{
					// The first period that ends after the new end, or that has no end, is the
					// back block, and the loop stops there.
					if( !tpi.EndDate.HasValue || tpi.EndDate.Value > endDate.Value )
					{
						backBlock = i;
						backBlockType = BlockType.Exists;
						if( !tpi.StartDate.HasValue || endDate.Value >= tpi.StartDate.Value )
						{
							backBlockType = BlockType.Overlaps;
							if( tpi.Amount == amount && tpi.AmountType == type && tpi.Calculation == calc )
								backBlockType = BlockType.OverlapsAndMerges;
							break;
						}
						if( endDate.Value >= tpi.StartDate.Value.AddDays( -1 ) )
						{
							backBlockType = BlockType.Abuts;
							if( tpi.Amount == amount && tpi.AmountType == type  && tpi.Calculation == calc)
								backBlockType = BlockType.AbutsAndMerges;
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Validates that the start and end date are in order.
		/// </summary>
		/// <returns></returns>
		private bool CanAdd( DateTime? startDate, DateTime? endDate )
		{
			if( startDate.HasValue && endDate.HasValue )
			{
				if( startDate.Value > endDate.Value )
				{
					_errorMessage = "Can not add rate information, start and end dates are out of order";
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reports true only for conflicts with periods that have a different rate. Periods with
		/// the same rate inside the range would merge, so they do not count as overlapping.
		/// </summary>
		public bool DoesTaxPeriodOverlap( DateTime? startDate, DateTime? endDate, decimal amount, AmountType type, TaxCalculation calc, bool isEdit )
		{
			if( _taxRates.Count == 0 ) return false;
			int frontBlock;
			int backBlock;
			BlockType frontType;
			BlockType backType;

			FindFrontAndBackBlocks( startDate, endDate, amount, type, calc, out frontBlock, out backBlock, out frontType, out backType );

			//If back or front overlap, then it definitely can't abut
			if( frontType == BlockType.Overlaps || backType == BlockType.Overlaps )
                return true;

			//No back block found, move the back block to one greater than the last index, we will check
			//from frontblock to that point for any overlapping dates
			if( backType == BlockType.Nonexistant )
				backBlock = _taxRates.Count;

			//Either no effected items, or only the next immediate item, neither of which can overlap
			if( frontBlock + 1 >= backBlock )
				return false;

			//If its an edit, only want to look further than one step ahead of front block
			if( isEdit && frontBlock + 2 == backBlock )
				return false;

			for( int i = frontBlock + 1; i < backBlock; ++i )
			{
				TaxRateInformation info = _taxRates[ i ];
				if( info.AmountType != type || info.Calculation != calc || info.Amount != amount )
					return true;
			}
			return false;
		}
	}
}
