using System.Collections.Generic;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Represents a filter format that can be created into a where clause.
	/// </summary>
	public interface IFilterTemplate
	{
		/// <summary>
		/// Base field name that appears in the client's list of named fields.
		/// </summary>
		/// <remarks>
		/// For filters that use more than one field, these properties represent unary relationships (i.e. Last thru X months from now).
		/// Otherwise, both will always have the same value.
		/// </remarks>
		string FieldText
		{
			// Read-only. Implementations supply the display name, and callers cannot change it.
			get;
		}

		/// <summary>
		/// Base sql fieldname.
		/// </summary>
		/// <remarks>
		/// For filters that use more than one field, these properties represent unary relationships (i.e. Last thru X months from now).
		/// Otherwise, both will always have the same value.
		/// </remarks>
		IList<string> FieldNames
		{
			// For a template that uses a single field, this list holds that one SQL field name.
			// Filters built on more than one field list each name.
			get;
		}

		/// <summary>
		/// Retrieve the prefix operand if this operand takes one.
		/// </summary>
		/// <returns>Null if operand is not expected.</returns>
		IFilterOperandInfo GetPreConditionalOperand();

		/// <summary>
		/// Retrieve a second operand hint that can be used build a user interface if necessary.
		/// </summary>
		/// <param name="c">The conditional associated with the expected second operand.</param>
		/// <returns>Null if operand is not expected with the conditional.</returns>
		IFilterOperandInfo GetOperand(Conditional c);

		/// <summary>
		/// The supported operators of this filter template.
		/// </summary>
		IList<Conditional> Conditionals
		{
			// Only the conditionals in this list are valid arguments to GetOperand for this
			// template.
			get;
		}

		/// <summary>
		/// Build a boolean expression that can be applied to a where clause to perform the filtering.
		/// </summary>
		/// <param name="dbparams">Database parameter collection where user's input will be stored.</param>
		/// <param name="arguments">User's input arguments.</param>
		/// <returns>A valid boolean expression.</returns>
		string GetQueryCondition(DbParamCollection dbparams, Filter arguments);
	}
}
