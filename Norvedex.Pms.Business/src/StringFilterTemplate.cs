using System;
using System.Collections.Generic;
using System.Text;
using Norvedex;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business {
	/// <summary>
	/// String Filter implementation
	/// </summary>
	[Serializable()]
	public class StringFilterTemplate : IFilterTemplate {

		protected string[] _fieldNames;
		private string _fieldText;

		static Conditional[] _conditionals;
		/// <summary>
		/// Set by subclasses; not read in this class.
		/// </summary>
		protected bool isName;		// determines first, last name behavior

		static StringFilterTemplate() {
			_conditionals = new Conditional[] { Conditional.EqualToString, Conditional.ContainsString, Conditional.StringIsEmpty, Conditional.StringIsNotEmpty };
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="fieldText">Field Name</param>
		/// <param name="fieldNames">Database columns the filter applies to.</param>
		public StringFilterTemplate(string fieldText, params string[] fieldNames) {
			_fieldText = fieldText;
			_fieldNames = fieldNames;
		}

		public string FieldText {
			get { return _fieldText; }
		}

		/// <summary>
		/// Always throws; this filter may span several columns, so use FieldNames.
		/// </summary>
		public string FieldName {
      get { throw new NotSupportedException(); }
		}

		public IList<Conditional> Conditionals {
			get { return _conditionals; }
		}

		public IList<string> FieldNames {
			get { return _fieldNames; }
		}

		public IFilterOperandInfo GetPreConditionalOperand() {
			return new NullOperandInfo();
		}

		public virtual IFilterOperandInfo GetOperand(Conditional conditional) {
			if (conditional == Conditional.StringIsNotEmpty || conditional == Conditional.StringIsEmpty)
				return new NullOperandInfo();
			else
				return new TextFilterOperandInfo();
		}

		/// <summary>
		/// Returns the database query condition for the filter; the value typed in by the user is passed as a parameter.
		/// </summary>
		public virtual string GetQueryCondition(DbParamCollection dbparams, Filter arguments) {

			// Per-column conditions are joined with or, except the empty check, which joins with
			// and so every column must be empty.
			StringBuilder sb = new StringBuilder("(");
			for (int i = 0; i < _fieldNames.Length; i++) {
				string fieldName = FieldNames[i];

				// A missing operand becomes an empty string rather than null.
				string arg = arguments.OperandValues == null || arguments.OperandValues.Length < 1 ? "" : (string)arguments.OperandValues[0];

				if (arguments.Conditional == Conditional.ContainsString) {
					// Within a pattern, any of the wildcard characters [, %, and _ must be enclosed
					// in brackets when you look for the literal character.

					arg = Str.EscapeLikeQueryString(arg);
					arg = "%" + arg + "%";

					// The user text is passed as a parameter and never put into the SQL; only
					// column names are formatted in.
					DbParam param = dbparams.CreateStringParameter(arg);

					string query = string.Format("{0} like {1}", fieldName, param.Name);

					sb.Append(query);
					if (i != _fieldNames.Length - 1)
						sb.Append(" or ");
				} else if (arguments.Conditional == Conditional.StringIsNotEmpty) {
					// isnull treats a null column as length 0, so null and empty string match
					// alike.
					sb.AppendFormat("isnull(len({0}),0) > 0", fieldName);
					if (i != _fieldNames.Length - 1)
						sb.Append(" or ");
				} else if (arguments.Conditional == Conditional.StringIsEmpty) {
					sb.AppendFormat("isnull(len({0}),0) = 0", fieldName);
					if (i != _fieldNames.Length - 1)
						sb.Append(" and ");
				} else {
					string conditional;

					// IsLikeString is handled here though not offered in the conditionals list;
					// its text is used as a raw pattern with no escaping.
					if (arguments.Conditional == Conditional.EqualToString)
						conditional = "=";
					else if (arguments.Conditional == Conditional.IsLikeString)
						conditional = "like";
					else {
						throw new UnexpectedConditionalException(arguments.Conditional);
					}

					DbParam param = dbparams.CreateStringParameter(arg);
					string query = string.Format("{0} {1} {2}", fieldName, conditional, param.Name ?? "");

					sb.Append(query);
					if (i != _fieldNames.Length - 1)
						sb.Append(" or ");
				}
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
