/*
 * Attaches an array of report types to an enum member and reads it back: GetValue returns the
 * array for one member, and GetValues returns a map for an enum type, both through
 * EnumValueReader.
 */
using System;
using Norvedex.Common;

namespace Norvedex.Pms.Business.Reporting
{
	public class ReportsAttribute : EnumDecorationAttributeBase
	{
		private Type[] _value;

		public override object Value{get{return _value;}set{_value = (Type[])value;}}

		public ReportsAttribute(params Type[] reportTypes)
		{
			_value = reportTypes;
		}

		new public static Type[] GetValue( Enum value )
		{
			return (Type[])EnumValueReader<Type[]>.GetValue( typeof( ReportsAttribute ), value.GetType(), value);
		}

		new public static System.Collections.Generic.Dictionary<Enum, Type[]> GetValues( Type enumType )
		{
			return EnumValueReader<Type[]>.GetValues( typeof( ReportsAttribute ), enumType);
		}
	}
}
