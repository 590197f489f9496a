/*
 * Builds the SQL WHERE fragment for a filter on one field whose value is picked from a fixed list.
 * The constructors fill two lists side by side: option values and their display labels. GetOperand
 * hands both lists to the UI as a DropDownOperandInfo. GetQueryCondition turns the chosen Filter
 * into a comparison on FieldName. It adds each operand to the caller's DbParamCollection as a
 * string parameter and puts only the parameter name into the SQL text.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Used to indicate a certain selection from a list of given values.
	/// </summary>
	[Serializable]
	public class DropDownFilterTemplate : FilterTemplateBase
	{
		//***********************
        #region Ctor Overloads
		//-----------------------

		public DropDownFilterTemplate( string fieldName )
			: this( "", fieldName )
		{}

		/// <summary>
		/// Passes a null option sequence, so both the option list and the label list stay empty.
		/// </summary>
		public DropDownFilterTemplate( string fieldText, string fieldName )
			: this( fieldText, fieldName, (IEnumerable<Enum>) null )
		{}

		public DropDownFilterTemplate( string fieldText, string fieldName, IEnumerable<Enum> options )
			: base( fieldText, fieldName )
		{
			// Equal and not-equal are the two conditionals this template offers.
			_conditionals = new List<Conditional>( new Conditional[] {
				Conditional.IsEnumEqual,
				Conditional.IsEnumNotEqual
			} );

			if ( options != null )
			{
				// Each enum value adds one entry to each list at the same index, so _options[i]
				// and _labels[i] describe the same choice. The label comes from the value's
				// NameAttribute.
				foreach ( Enum val in options )
				{
					_options.Add( val );
					_labels.Add( NameAttribute.GetValue( val ) );
				}
			}
		}

		/// <summary>
		/// These initialisers run before any constructor body. The constructors that take lists
		/// replace them; otherwise both stay empty.
		/// </summary>
		readonly IList<object> _options = new List<object>();
		readonly IList<string> _labels = new List<string>();

		public DropDownFilterTemplate(
			string fieldText, string fieldName,
			IList<string> labels )
			: base( fieldText, fieldName )
		{
			_conditionals = new List<Conditional>( new Conditional[] {
				Conditional.IsEnumEqual,
				Conditional.IsEnumNotEqual
			} );

			// Only labels are supplied here, so _options keeps its empty list.
			_labels = labels;
		}

		public DropDownFilterTemplate(
			string fieldText, string fieldName,
			IList<object> options,
			IList<string> labels )
			: base( fieldText, fieldName )
		{
			// The caller's lists are stored as given, not copied.
			_options = options;
			_labels = labels;
		}

		#endregion
		//***********************

        #region IFilterTemplate Members
        //-------------------------

		public override IFilterOperandInfo GetOperand( Conditional conditional )
		{
			// The Value member must be populated with the SummaryChoices to be used.
			return new DropDownOperandInfo( _options, _labels );
		}

        /// <summary>
        /// Each branch binds operands through ToString, so an enum operand is compared by its name.
        /// Example for IsEnumEqualToAny with FieldName Status and two operands bound as p1 and p2:
        /// the builder grows to "Status IN (p1,p2,". The trailing comma then becomes the closing
        /// bracket, giving "Status IN (p1,p2)".
        /// </summary>
        public override string GetQueryCondition( DbParamCollection dbparams, Filter arguments )
        {
            if ( arguments.Conditional == Conditional.IsEnumEqual )
            {
                DbParam dbparam = dbparams.CreateStringParameter( arguments.OperandValues[ 0 ].ToString() );
                return string.Format( "{0} = {1}", FieldName, dbparam.Name );
            }
            else if ( arguments.Conditional == Conditional.IsEnumNotEqual )
            {
                DbParam dbparam = dbparams.CreateStringParameter( arguments.OperandValues[ 0 ].ToString() );
                return string.Format( "{0} <> {1}", FieldName, dbparam.Name );
            }
            else if ( arguments.Conditional == Conditional.IsEnumEqualToAny )
            {
                StringBuilder sb = new StringBuilder( FieldName + " IN (" );

                foreach ( Enum option in arguments.OperandValues )
                {
                    DbParam dbparam = dbparams.CreateStringParameter( option.ToString() );
                    sb.AppendFormat( "{0},", dbparam.Name );
                }
                // Replaces the trailing comma. With no operands the list is closed as "(NULL)",
                // which matches no rows.
                if ( sb[ sb.Length - 1 ] == '(' )
                    sb.Append( "NULL)" );
                else
                    sb[ sb.Length - 1 ] = ')';
                return sb.ToString();
            }
            else
            {
                // Any other conditional is rejected rather than producing an empty condition.
                throw new UnexpectedConditionalException( arguments.Conditional );
            }
        }

		#endregion
		//***********************
	}
}
