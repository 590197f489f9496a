/*
 * Holds the state that filter templates share: a display text, the database field names the filter
 * applies to, and the conditionals it supports. Subclasses fill _conditionals and implement
 * GetOperand and GetQueryCondition. FieldName gives them the first field name for building SQL.
 * GetPreConditionalOperand returns a NullOperandInfo unless a subclass overrides it.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// A basic implementation of common filter functionality.
	/// </summary>
	[Serializable]
	public abstract class FilterTemplateBase : IFilterTemplate
	{
		//*************************
        #region Class Properties
		//-------------------------

		protected string _fieldText;
		protected string[] _fieldNames;
		protected IList<Conditional> _conditionals;

		public abstract IFilterOperandInfo GetOperand(Conditional c);
		public abstract string GetQueryCondition(DbParamCollection dbparams, Filter arguments);

        #endregion
		//*************************

        // -----------------------
        // Implementaion-Specific:
        // -----------------------

		public virtual IList<Conditional> Conditionals
		{
			get { return _conditionals; }
		}

		public IList<string> FieldNames
		{
			get
			{
				return _fieldNames;
			}
		}

		public string FieldName
		{
			get
			{
				// Falls back to an empty string when no names were given, so callers get neither
				// null nor an index error. Only the first name is used.
				return ( _fieldNames != null && _fieldNames.Length > 0 ) ?
					_fieldNames[ 0 ] :
					String.Empty;
			}
		}

		public string FieldText
		{
			get { return _fieldText; }
			set { _fieldText = value; }
		}

		/// <summary>
		/// Because of params, a single name arrives as a one-element array and no names as an empty
		/// array. _conditionals is left for subclasses to set.
		/// </summary>
		protected FilterTemplateBase( string fieldText, params string[] fieldNames )
		{
			_fieldText = fieldText;
			_fieldNames = fieldNames;
		}

		public virtual IFilterOperandInfo GetPreConditionalOperand()
		{
			return new NullOperandInfo();
		}
	}
}
