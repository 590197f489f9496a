/*
 * Loads the templates of one type for a portal account and groups them by code. The highest active
 * revision of each code becomes that code's current template. Get fetches through ClientDataPortal
 * and then attaches the token and the meta attribute holding the default code, because
 * DataPortal_Fetch receives only the criteria. UpgradeTemplate, DuplicateTemplate and AddNew add
 * child templates to the list. DataPortal_Update saves all of them, together with the default
 * setting, in one transaction.
 */
using static Norvedex.Pms.Business.Model;

using Norvedex.Common;
using Norvedex.Common.Data;

using System;
using System.Data;
using System.Text;
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// TemplateCollection gives you access to templates specified by the Get criteria, 
	/// including getting the default template either by type or by the C.Code settings,
	/// and instance lists of all the templates of the specified type, revision and builtin state.
	/// Instance LatestActiveRevisions shows you all the latest active revisions and instance TemplatesByCode gives you all 
	/// the revisions for all codes of this type.
	/// </summary>
	[Serializable]
	public class TemplateCollection : PmsBusinessCollectionBase<Template>
	{
		/// <summary>
		/// Fetch filter made of the template type, the portal account id, an optional builtin flag
		/// (null accepts either) and whether deleted templates are kept.
		/// </summary>
		[Serializable]
		private class Criteria
		{
			public readonly TemplateType type;
			public readonly int PAID;
			public readonly bool? IsBuiltin;
			public readonly bool IncludeDeleted;

			public Criteria(TemplateType type, int PAID, bool? IsBuiltin, bool IncludeDeleted)
			{
				this.type = type;
				this.PAID = PAID;
				this.IsBuiltin = IsBuiltin;
				this.IncludeDeleted = IncludeDeleted;
			}
		}
		/// <summary>
		/// Narrows the fetch to the revisions of one named template. The fetch recognises it with
		/// an is check and then also requires active status and non-builtin templates.
		/// </summary>
		[Serializable]
		private class RevisionsCriteria : Criteria
		{
			public readonly string Name;
			public RevisionsCriteria(TemplateType type, int PAID, string name)
				: base(type, PAID, null, false)
			{
				this.Name = name;
			}
		}


		/// <summary>
		/// token and maDefault are filled in by Get after the fetch returns; type is set inside
		/// DataPortal_Fetch.
		/// </summary>
		private StateToken token;
		private MetaAttribute maDefault;
		private TemplateType type;
		/// <summary>
		/// Maps each code to its highest revision, but only when that revision is active.
		/// </summary>
		public Dictionary<decimal, Template> LatestActiveRevisions = new Dictionary<decimal, Template>();

		/// <summary>
		/// Every template kept by the fetch's status filter, grouped by code with all of its
		/// revisions.
		/// </summary>
		public Bag<decimal, Template> TemplatesByCode = new Bag<decimal, Template>();


		#region Public Properties

		public static TemplateCollection Get(StateToken token, TemplateType type, bool? IsBuiltin = null, bool IncludeDeleted = false)
		{
			Criteria criteria = new Criteria(type, token.PortalAccountId, IsBuiltin, IncludeDeleted);
			TemplateCollection result = (TemplateCollection)ClientDataPortal.Fetch(criteria);
            // Meta attribute named after the template type that holds the default code; when it is
            // null, DefaultCode creates one.
            result.maDefault = MetaAttribute.Get(token, MetaCategory.TemplateTypeProperties, ((TemplateType)type).ToString());
			result.token = token;
			return result;
		}
		public static TemplateCollection Get(StateToken token, TemplateType type, string name)
		{
			RevisionsCriteria criteria = new RevisionsCriteria(type, token.PortalAccountId, name);
			TemplateCollection result = (TemplateCollection)ClientDataPortal.Fetch(criteria);
            result.maDefault = MetaAttribute.Get(token, MetaCategory.TemplateTypeProperties, ((TemplateType)type).ToString());
			result.token = token;
			return result;
		}
		#endregion

		#region Public Methods
		public Template UpgradeTemplate(Template template, byte[] doc, byte[] rtf, byte[] html)
		{
			// The copy is made with an empty name and then given the original name and code, so it
			// joins the same code group one revision higher; for example, revision 3 becomes 4.
			Template mostRecentVersionOfTemplate = template.Duplicate(token, "");
			mostRecentVersionOfTemplate.Name = template.Name; ;
			mostRecentVersionOfTemplate.Code = template.Code;
			mostRecentVersionOfTemplate.Revision = template.Revision + 1;
			mostRecentVersionOfTemplate.SetFormatData(TemplateFormat.Doc, doc);
			mostRecentVersionOfTemplate.SetFormatData(TemplateFormat.Rtf, rtf);
			mostRecentVersionOfTemplate.SetFormatData(TemplateFormat.Html, html);
			mostRecentVersionOfTemplate.ForceMarkAsChild();
			// Only List gains the new revision; TemplatesByCode and LatestActiveRevisions keep
			// their fetched contents.
			this.Add(mostRecentVersionOfTemplate);

			// A custom name stored against the old template ID is copied to the new template's ID
			// and saved immediately, before the collection itself is saved.
			MetaAttribute oldName = MetaAttribute.Get(template.ID, MetaCategory.TemplateBlob.ToString(), "TemplateCustomName");
			if (oldName != null)
			{
				MetaAttribute newName = MetaAttribute.New(token);
				newName.Name = "TemplateCustomName";
				newName.Category = oldName.Category;
				newName.Ordinal = 0;
				newName.RecordID = mostRecentVersionOfTemplate.ID;
				newName.StringValue = oldName.StringValue;
				newName.Status = mostRecentVersionOfTemplate.Status;
				newName.Save();
			}
			return mostRecentVersionOfTemplate;
		}

		public Template DuplicateTemplate(Template template, string name)
		{
			Template newTemplate = template.Duplicate(token, name);
			// Using its own ID as its code starts a new code group instead of adding a revision to
			// the source template's code.
			newTemplate.Code = (decimal)newTemplate.ID;
			newTemplate.ForceMarkAsChild();
			this.Add(newTemplate);
			return newTemplate;
		}

		public static Template GetDefaultTemplate(StateToken state, TemplateType type)
		{
			// Loads the active templates of this type, both builtin and not.
			TemplateCollection tc = Get(state, type, null, false);
			return tc.DefaultTemplate;
		}

		#endregion
		#region Public Instance Methods
		public Template AddNew(StateToken state)
		{
			Template result = Template.New(state);
			result.ForceMarkAsChild();
			base.List.Add(result);
			return result;
		}


		protected override void DataPortal_Update(object criteria)
		{
			UpdateCriteriaBase c = (UpdateCriteriaBase)criteria;
			// All templates and the default setting are committed together; an exception in any
			// update skips CommitTransaction.
			using (IDbTransaction trans = Db.BeginTransaction())
			{
				foreach (Template template in List)
				{
					template.Update(c.SaveEntityHistory, c.IgnoreCascadeOperations, trans);
				}
				if (maDefault != null)
				{
					maDefault.Update(c.SaveEntityHistory, c.IgnoreCascadeOperations, trans);
				}
				Db.CommitTransaction(trans);
			}
		}

		#endregion

		#region Public Properties
		public decimal DefaultCode
		{
			get
			{
				// With no stored default, the first template in the list becomes the default
				// through the setter, which creates maDefault; an empty collection throws instead.
				if (maDefault == null)
				{
					if (Count == 0)
						throw new DefaultTemplateNotFoundException("TemplateCollection has not found any templates for {0}",type);
					DefaultCode = this[0].Code; // Just pick one!!!
				}
				// The stored code is used if it is a current code. For example, a stored 5 with
				// keys {3, 5} returns 5, while a stored 7 falls through to the first key in the
				// dictionary's enumeration order.
				foreach (decimal code in LatestActiveRevisions.Keys)
				{
					if ((maDefault.NumberValue == code) && (maDefault.NumberValue != null)) return code;
				}
				foreach (decimal code in LatestActiveRevisions.Keys)
				{
					return code;
				}
				// Reached when no code has an active latest revision, even if the list itself is
				// not empty.
				throw new DefaultTemplateNotFoundException("There is no template in this TemplateCollection. There cannot be a default");
			}
			set
			{
				// Creates the attribute in the TemplateTypeProperties category, named after the
				// type; it is written to the database only when DataPortal_Update runs.
				if (maDefault == null)
				{
					maDefault = MetaAttribute.New(token);
					maDefault.Category = MetaCategory.TemplateTypeProperties.ToString();
                    maDefault.Name = ((TemplateType)type).ToString();
				}
				maDefault.NumberValue = value;
			}
		}

		public override bool IsDirty
		{
			// Always true whatever has changed, so callers that check IsDirty always see pending
			// changes.
			get { return true; }
		}


		public Template DefaultTemplate
		{
			// DefaultCode returns only keys of LatestActiveRevisions, so this lookup either finds
			// its entry or DefaultCode has already thrown.
			get { return LatestActiveRevisions[DefaultCode]; }
		}
		#endregion

		#region Protected Constructors

		protected TemplateCollection()
		{ }

		#endregion
		#region Protected DataPortal

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria)criteria;
			type = crit.type;
			TemplatesDataTable table = new TemplatesDataTable();
			DbParamHelper h = new DbParamHelper();
			StringBuilder sb = new StringBuilder("SELECT * FROM Templates ");

			// The type and portal account filters always apply; the remaining filters depend on
			// which kind of criteria was passed.
			h.Add("type = @Type", DbParam.StringIn("@Type", crit.type));
			h.Add("PAID = @Paid", DbParam.IntegerIn("@PAID", crit.PAID));

			if (crit is RevisionsCriteria)
			{
				h.Add("Name = @Name", DbParam.StringIn("@Name", (crit as RevisionsCriteria).Name));
				if (!crit.IncludeDeleted)
					h.Add("Status = @Status", DbParam.StringIn("@Status", Status.Active.ToString()));
				h.Add("IsBuiltin = @Builtin", DbParam.BooleanIn("@Builtin", false));
			}
			else
			{
				// For a plain Criteria, status is not filtered in SQL; inactive rows are dropped
				// in the loop below unless IncludeDeleted is set.
				if (crit.IsBuiltin != null)
					h.Add("IsBuiltin = @Builtin", DbParam.BooleanIn("@Builtin", crit.IsBuiltin));
			}

			sb.Append(h.FiltersWithWHERE);
			Db.Select(table,sb.ToString(), h.DbParams);
			foreach (TemplatesRow row in table)
			{
				Template tb = Template.Get(row);
				// Rows that are not active are kept only when IncludeDeleted is set.
				if (tb.Status == Status.Active || crit.IncludeDeleted)
				{
					List.Add(tb);
					TemplatesByCode.Add(tb.Code, tb);
				}
			}
			foreach (decimal code in TemplatesByCode.Keys)
			{
				// Starting at int.MinValue lets any revision win; when revisions are equal, the
				// first one read is kept.
				int revmax = int.MinValue;
				Template winner = null;
				foreach (Template tb in TemplatesByCode[code])
				{
					if (tb.Revision > revmax)
					{
						revmax = tb.Revision;
						winner = tb;
					}
				}
				// A code whose highest revision is not active gets no entry, even if older
				// revisions are active. For example, with IncludeDeleted, active revision 1 and
				// deleted revision 2 leave the code out; without IncludeDeleted, revision 1 wins.
				if (winner != null && winner.Status == Status.Active)
					LatestActiveRevisions[code] = winner;
			}
		}
		#endregion

	}
}
