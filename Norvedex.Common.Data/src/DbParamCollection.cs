using System;
using System.Collections.Generic;

namespace Norvedex.Common.Data
{
	/// <summary>
	/// The parameters of one query, built up while its SQL text is put together. The Create*Parameter
	/// methods add the new parameter and return it; the one-argument forms name it themselves
	/// (@Param0, @Param1 …) so that a filter can write dbparam.Name into its condition.
	/// </summary>
	public class DbParamCollection : List<DbParam>
	{
		private string NextName()
		{
			return "@Param" + Count;
		}

		private DbParam Added(DbParam param)
		{
			Add(param);
			return param;
		}

		public DbParam CreateStringParameter(string value) { return CreateStringParameter(NextName(), value); }
		public DbParam CreateStringParameter(Enum value) { return CreateStringParameter(NextName(), value); }
		public DbParam CreateStringParameter(string name, string value) { return Added(DbParam.StringIn(name, value)); }
		public DbParam CreateStringParameter(string name, Enum value) { return Added(DbParam.StringIn(name, value)); }
		public DbParam CreateIntegerParameter(int? value) { return CreateIntegerParameter(NextName(), value); }
		public DbParam CreateIntegerParameter(string name, int? value) { return Added(DbParam.IntegerIn(name, value)); }
		public DbParam CreateDoubleParameter(string name, double? value) { return Added(DbParam.DoubleIn(name, value)); }
		public DbParam CreateDateTimeParameter(string name, DateTime? value) { return Added(DbParam.DateTimeIn(name, value)); }

		public DbParam CreateParameter(object value) { return CreateParameter(NextName(), value); }

		/// <summary>
		/// Picks the parameter type from the value: numbers, dates and booleans keep their type, an enum is
		/// stored by its name (as DbParam.StringIn does), null becomes a NULL parameter.
		/// </summary>
		public DbParam CreateParameter(string name, object value)
		{
			switch (value)
			{
				case null: return Added(DbParam.NullIn(name));
				case int i: return Added(DbParam.IntegerIn(name, i));
				case double d: return Added(DbParam.DoubleIn(name, d));
				case decimal m: return Added(DbParam.DecimalIn(name, m));
				case DateTime t: return Added(DbParam.DateTimeIn(name, t));
				case bool b: return Added(DbParam.BooleanIn(name, b));
				case Guid g: return Added(DbParam.GuidIn(name, g));
				case byte[] blob: return Added(DbParam.BlobIn(name, blob));
				case Enum e: return Added(DbParam.StringIn(name, e));
				default: return Added(DbParam.StringIn(name, value.ToString()));
			}
		}
	}
}
