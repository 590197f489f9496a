using System;
using System.Collections.Generic;
using System.Linq;
using Norvedex.Common;
using Model = Norvedex.Pms.Business.Model;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Represents a collection of extras
	/// </summary>
	[Serializable()]
	public class ExtraCollection : ProductCollectionBase
	{
		#region Constructors

		/// <summary>
		/// Creates an instance of the ExtraCollection object
		/// </summary>
		private ExtraCollection()
		{
			// require use of factory methods
		}
		#endregion

		#region Public Members

		#region Properties

		/// <summary>
		/// Gets an extra object in the collection by its index
		/// </summary>
		public Extra this[int index]
		{
			// The cast assumes every item in List is an Extra, which holds as long as items are
			// only added by AddNew or a fetch made with ProductBaseType.Extra.
			get { return (Extra)this.List[index]; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Gets an extra object in the collection by its ID
		/// </summary>
		public Extra GetByID(double ID)
		{
			// This is a linear scan with an exact double comparison, and it returns null when no
			// extra matches.
			foreach (Extra extra in List)
				if (extra.ID == ID)
					return extra;
			return null;
		}

		/// <summary>
		/// Creates a new instance of the Extra object and adds it to the collection
		/// </summary>
		public Extra AddNew(StateToken state)
		{
			Extra extra = (Extra)ClientDataPortal.Create(
				new ProductBase.CreateCriteria(state, typeof(Extra), ProductBaseType.Extra));

			// The new extra is marked as a child so that it is saved through this collection's
			// Update rather than on its own.
			extra.ForceMarkAsChild();
			List.Add(extra);
			return extra;
		}
		#endregion

		#endregion

		#region Static Members

		#region Methods

		/// <summary>
		/// Returns a new empty instance of the ExtraCollection object
		/// </summary>
		public static ExtraCollection New()
		{
			return new ExtraCollection();
		}

		/// <summary>
		/// Loads a new collection of extras from the database
		/// </summary>
		public static ExtraCollection Get(StateToken token)
		{
			// Inactive extras are included here, unlike GetActive, so they can still be edited;
			// deleted ones are left out.
			return (ExtraCollection)ClientDataPortal.Fetch(new StatusCriteria(token, ProductBaseType.Extra,
				typeof(ExtraCollection), new List<Status> { Status.Active, Status.Inactive }));
		}

		/// <summary>
		/// Loads a new collection of active extras from the database
		/// </summary>
		public static ExtraCollection GetActive(StateToken token)
		{
			return (ExtraCollection)ClientDataPortal.Fetch(new Criteria(token, ProductBaseType.Extra, typeof(ExtraCollection)));
		}
		#endregion

		#endregion
	}
}
