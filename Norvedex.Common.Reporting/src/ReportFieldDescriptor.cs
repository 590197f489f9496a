/*
 * Identifies a template field by its key, with an optional database column, description and list
 * of synonyms. DbColumn falls back to the field key when no column is set. Equals and GetHashCode
 * are not overridden, so dictionaries keyed by descriptors match only the same instance.
 */
using System.Collections.Generic;

namespace Norvedex.Common.Reporting
{
	public class ReportFieldDescriptor
	{
		private string _field;
		private string _dbCol;
		private string _description;
		private List<string> _synonyms;

		public ReportFieldDescriptor(string field)
			: this(field, "", "", new string[] { })
		{
		}

		public ReportFieldDescriptor(string field, string description)
			: this(field, description, "", new string[] { })
		{
		}

		public ReportFieldDescriptor(string field, string description, string dbColumn, params string[] synonyms)
		{
			_field = field;
			_dbCol = dbColumn;
			_description = description;
			// The params array is copied into a new list. A null array leaves _synonyms null until
			// the Synonyms getter creates an empty list.
			if (synonyms != null)
				_synonyms = new List<string>(synonyms);
		}

		public ReportFieldDescriptor(string field, List<string> synonyms) : this(field, synonyms, string.Empty)
		{
		}

		/// <summary>
		/// The passed list is kept as is, not copied. _dbCol stays null, so DbColumn returns the
		/// field key.
		/// </summary>
		public ReportFieldDescriptor(string field, List<string> synonyms, string description)
		{
			_field = field;
			_description = description;

			if (synonyms != null)
				_synonyms = synonyms;
		}

		public string Field
		{
			get { return _field; }
		}

		public string DbColumn
		{
			get
			{
				if (!string.IsNullOrEmpty(_dbCol))
					return _dbCol;
				return _field;
			}
		}

		public string Description
		{
			get { return _description; }
		}

		public List<string> Synonyms
		{
			get
			{
				if (_synonyms == null)
				{
					_synonyms = new List<string>();
				}
				return _synonyms;
			}
		}

		public override string ToString()
		{
			return _field;
		}
	}
}
