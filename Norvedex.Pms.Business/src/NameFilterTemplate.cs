/*
 * Builds SQL WHERE fragments that filter on a name split over a first-name column and a last-name
 * column, binding entered values as parameters while column names go into the text.
 */
using System;

using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class NameFilterTemplate : StringFilterTemplate
	{
		/// <summary>
		/// The columns become _fieldNames[0] (first) and _fieldNames[1] (last), the order
		/// GetQueryCondition relies on.
		/// </summary>
		public NameFilterTemplate( string fieldText, string fieldFname, string fieldLname )
			: base (fieldText, new string[2] {	fieldFname, fieldLname }) 
		{}
		
		/// <summary>
		/// The two emptiness checks need no entered value, and every other conditional gets a
		/// NameFilterOperandInfo.
		/// </summary>
		public override IFilterOperandInfo GetOperand(Conditional conditional)
		{
			if( conditional == Conditional.StringIsNotEmpty || conditional == Conditional.StringIsEmpty ) 
			{
				return new NullOperandInfo();
			}

			return new NameFilterOperandInfo();
		}
		
		public override string GetQueryCondition(DbParamCollection dbparams, Filter arguments)
		{
			// isnull(len(x),0) counts NULL as length 0. So "not empty" means at least one column
			// has text, and "empty" means both are NULL or "".
			if (arguments.Conditional == Conditional.StringIsNotEmpty)
			{
				return String.Format("( isnull(len({0}),0) > 0 or isnull(len({1}),0) > 0 )",
				                 _fieldNames[0], _fieldNames[1]);
			}
			else if (arguments.Conditional == Conditional.StringIsEmpty)
			{
				return String.Format("( isnull(len({0}),0) = 0 and isnull(len({1}),0) = 0 )",
				                 _fieldNames[0], _fieldNames[1]);
			}
			
			// OperandValues[0] is the first name and [1] the last. When only one is given, oper
			// and fieldName pick that value and its column; otherwise both stay null.
			string fval = (string) arguments.OperandValues[0];
			string lval = (string) arguments.OperandValues[1];
			
			bool hasFval = ! String.IsNullOrEmpty( fval );
			bool hasLval = ! String.IsNullOrEmpty( lval );
			
			bool hasBoth = hasFval && hasLval;
			bool hasNeither = ( ! hasFval ) && ( ! hasLval );
			
			string oper = hasBoth ? null : ( hasFval ? fval : lval );
			string fieldName =  hasBoth ? null : ( hasFval ? _fieldNames[0] : _fieldNames[1] );
			
			if (arguments.Conditional == Conditional.ContainsString)
			{
				// With nothing entered, a contains filter matches every row. For fval "an" with an
				// empty lval, the result is "(firstColumn like p)", where p holds "%an%" after
				// escaping.
				if( hasNeither )
				{
					return "(1=1)";
				}
				
				if(! hasBoth )
				{
					DbParam p_cs = dbparams.CreateStringParameter(
						String.Format("%{0}%", Str.EscapeLikeQueryString(oper)));
						
					return String.Format("({0} like {1})", fieldName, p_cs.Name );
				}
				else
				{
					DbParam p_cs_first = dbparams.CreateStringParameter(
						String.Format("%{0}%", Str.EscapeLikeQueryString(fval)));
						
					DbParam p_cs_last = dbparams.CreateStringParameter(
						String.Format("%{0}%", Str.EscapeLikeQueryString(lval)));
					
					// use and here because we assume first is
					// matched against first name and second
					// is matched against last name
					return String.Format("({0} like {1} and {2} like {3})",
						_fieldNames[0], p_cs_first.Name,
						_fieldNames[1], p_cs_last.Name);
				}
			}
			else
			{
				// IsLikeString compares with like, and every other conditional that reaches here
				// uses =.
				string oper_string = arguments.Conditional == Conditional.IsLikeString ? "like" : "=";
			
				// Here an empty entry matches no row, unlike the contains case.
				if( hasNeither )
				{
					return "(1=0)";
				}
				
				if( ! hasBoth )
				{
					DbParam p_cs = dbparams.CreateStringParameter(
						Str.EscapeLikeQueryString(oper));
						
					return String.Format("({0} {1} {2})",
					                     fieldName, oper_string, p_cs.Name);
				}
				else
				{
					DbParam p_cs_first = dbparams.CreateStringParameter(
						Str.EscapeLikeQueryString(fval));
						
					DbParam p_cs_last = dbparams.CreateStringParameter(
						Str.EscapeLikeQueryString(lval));
					
					// use and here because we assume first is
					// matched against first name and second
					// is matched against last name
					return String.Format("({0} {4} {1} and {2} {4} {3})",
					                     _fieldNames[0], p_cs_first.Name,
					                     _fieldNames[1], p_cs_last.Name, oper_string);
				}
				
			}
		}

	}
}
