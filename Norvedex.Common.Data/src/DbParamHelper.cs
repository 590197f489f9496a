using System.Collections.Generic;

namespace Norvedex.Common.Data
{
	/// <summary>
	/// Collects the optional conditions of a WHERE clause together with their parameters: a condition
	/// whose flag is false is left out with its parameter.
	/// </summary>
	public class DbParamHelper
	{
		private readonly List<string> _filters = new List<string>();
		private readonly List<DbParam> _params = new List<DbParam>();

		public void Add(string filter, DbParam param)
		{
			Add(true, filter, param);
		}

		public void Add(string filter)
		{
			Add(true, filter, null);
		}

		public void Add(bool condition, string filter)
		{
			Add(condition, filter, null);
		}

		public void Add(bool condition, string filter, DbParam param)
		{
			if (!condition)
				return;
			_filters.Add(filter);
			if (param != null)
				_params.Add(param);
		}

		/// <summary>
		/// The conditions joined with AND; "" when there are none.
		/// </summary>
		public string Filters
		{
			get { return string.Join(" AND ", _filters); }
		}

		/// <summary>
		/// " WHERE " and the conditions, or "" when there are none, so it can follow a table name.
		/// </summary>
		public string FiltersWithWHERE
		{
			get { return _filters.Count == 0 ? "" : " WHERE " + Filters; }
		}

		public DbParam[] DbParams
		{
			get { return _params.ToArray(); }
		}
	}
}
