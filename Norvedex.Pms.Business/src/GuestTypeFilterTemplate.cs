/*
 * Turns a GuestType choice into a SQL condition on an invoice count column. The drop-down base
 * class gets the field "InvoiceCount" and every enum value as its options. GetQueryCondition reads
 * the chosen value and the equal or not-equal conditional and returns a text fragment. dbparams
 * goes unused.
 */
using System;

using Norvedex.Common;
using Norvedex.Common.Data;


namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Filter template for the GuestType enum.
	/// </summary>
	[ Serializable ]
	public class GuestTypeFilterTemplate : DropDownFilterTemplate
	{
		public GuestTypeFilterTemplate( string fieldText )
			: base( fieldText, "InvoiceCount", Lib.GetAllEnumValues( typeof( GuestType ) ) )
		{
		}

		/// <summary>
		/// Builds the query condition for a Guest Type from the invoice count.
		/// </summary>
		public override string GetQueryCondition( DbParamCollection dbparams, Filter arguments )
		{
			// The operand can arrive as the enum itself or as its name, for example "Repeat"
			// parsed to GuestType.Repeat; an unknown name makes Enum.Parse throw.
			GuestType type = ( GuestType ) ( arguments.OperandValues [ 0 ] is GuestType ? arguments.OperandValues [ 0 ] : Enum.Parse( typeof( GuestType ), ( string ) arguments.OperandValues [ 0 ] ) );

			switch ( type )
			{
				case GuestType.New:
				{
					// New means exactly one invoice; the negation adds IS NULL because a NULL
					// count makes "<> 1" unknown rather than true, which would drop those rows.
					if ( arguments.Conditional == Conditional.IsEnumEqual )
						return string.Format( "{0} = 1", FieldName );
					else if ( arguments.Conditional == Conditional.IsEnumNotEqual )
						return string.Format( "{0} <> 1 OR {0} IS NULL", FieldName );
					else
						throw new UnexpectedConditionalException( arguments.Conditional );
				}

				// Inquiry is a missing (NULL) count, not a count of zero.
				case GuestType.Inquiry:
				{
					if ( arguments.Conditional == Conditional.IsEnumEqual )
						return string.Format( "{0} IS NULL", FieldName );
					else if ( arguments.Conditional == Conditional.IsEnumNotEqual )
						return string.Format( "{0} IS NOT NULL", FieldName );
					else
						throw new UnexpectedConditionalException( arguments.Conditional );
				}

				// Repeat means more than one invoice, so a count of 3 matches, while a count of 1
				// or NULL matches the negation.
				case GuestType.Repeat:
				{
					if ( arguments.Conditional == Conditional.IsEnumEqual )
						return string.Format( "{0} > 1", FieldName );
					else if ( arguments.Conditional == Conditional.IsEnumNotEqual )
						return string.Format( "{0} <= 1 OR {0} IS NULL", FieldName );
					else
						throw new UnexpectedConditionalException( arguments.Conditional );
				}

				// Any enum value without a case above ends here.
				default:
					throw new SwitchCaseNotFoundException( type );
			}
		}
	}
}
