/*
 * Base IReportInterface that ReportEngine drives. It keeps the field registry, fixed string values
 * for report and framework fields, and sum aggregates. Begin hooks clear the aggregates of their
 * level. Detail adds the item value from each detail row to every aggregate. End hooks write the
 * sums and fixed values into that level's dictionary, which the engine then stores. Subclasses can
 * override the hooks, FormatField and JustInTimeDetail.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable 1591

namespace Norvedex.Common.Reporting
{
	public abstract class ReportInterfaceBase : IReportInterface
	{
		/// <summary>
		/// Links an aggregate to the field it writes its sum into (SumField) and the detail field
		/// it reads from (ItemField).
		/// </summary>
		internal class AggregateRecord
		{
			public IReportAggregate Aggregate;
			public ReportFieldDescriptor SumField;
			public ReportFieldDescriptor ItemField;
		}

		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		private readonly Dictionary<ReportFieldDescriptor, string> _reportFields = new Dictionary<ReportFieldDescriptor, string>();
		private readonly Dictionary<ReportFieldDescriptor, string> _frameworkFields = new Dictionary<ReportFieldDescriptor, string>();

		private readonly ReportInterfaceFieldInfo _fieldInfo = new ReportInterfaceFieldInfo();
		private readonly Bag<FieldType, AggregateRecord> _aggregatesByType = new Bag<FieldType, AggregateRecord>();
		/// <summary>
		/// Keyed by sum field, so a second registration for the same sum field replaces the first
		/// in this map. Detail iterates this map for aggregates of every level.
		/// </summary>
		private readonly Dictionary<ReportFieldDescriptor, AggregateRecord> _aggregates = new Dictionary<ReportFieldDescriptor, AggregateRecord>();

		public ICollection<ReportFieldDescriptor> FrameworkFields
		{
			get { return _fieldInfo.Fields[FieldType.Framework]; }
		}
		public ICollection<ReportFieldDescriptor> ReportFields
		{
			get { return _fieldInfo.Fields[FieldType.Report]; }
		}
		public ICollection<ReportFieldDescriptor> GroupFields
		{
			get { return _fieldInfo.Fields[FieldType.Group]; }
		}
		public ICollection<ReportFieldDescriptor> DetailFields
		{
			get { return _fieldInfo.Fields[FieldType.Details]; }
		}

		public void RegisterAggregate(FieldType fieldtype, IReportAggregate aggregate, ReportFieldDescriptor sumField, ReportFieldDescriptor itemField)
		{
			AggregateRecord record = new AggregateRecord();
			record.Aggregate = aggregate;
			record.ItemField = itemField;
			record.SumField = sumField;

			_aggregates[sumField] = record;
			_aggregatesByType.Add(fieldtype, record);
			// The sum field is defined as Computed, so GrabSelectedFields never reads it from the
			// table. Its value comes only from the End hooks.
			DefineField(fieldtype, PopulationType.Computed, sumField);
		}

		/// <summary>
		/// The fixed value is copied into every report row at EndReport. The last value set for a
		/// descriptor wins.
		/// </summary>
		public void DefineReportField(ReportFieldDescriptor field, string value)
		{
			_reportFields[field] = value;
			DefineField(FieldType.Report, PopulationType.Computed, field);
		}

		/// <summary>
		/// Defines report fields without values, so the subclass must fill them in itself.
		/// </summary>
		protected void DefineReportFields(params ReportFieldDescriptor[] fields)
		{
			DefineFields(FieldType.Report, PopulationType.Computed, fields);
		}

		public void DefineFrameworkField(ReportFieldDescriptor field, string value)
		{
			_frameworkFields[field] = value;
			DefineField(FieldType.Framework, PopulationType.Computed, field);
		}

		protected void DefineFrameworkFields(params ReportFieldDescriptor[] fields)
		{
			DefineFields(FieldType.Framework, PopulationType.Computed, fields);
		}

		/// <summary>
		/// Group aggregates reset at each BeginGroup and report aggregates at each BeginReport. For
		/// example, item values 2 and 3 in one group and 4 in the next give group sums 5 and 4, and
		/// a report sum of 9.
		/// </summary>
		public void GroupDecimalAggregate(ReportFieldDescriptor sumField, ReportFieldDescriptor itemField)
		{
			RegisterAggregate(FieldType.Group, new DecimalSumAggregate(), sumField, itemField);
		}

		public void ReportDecimalAggregate(ReportFieldDescriptor sumField, ReportFieldDescriptor itemField)
		{
			RegisterAggregate(FieldType.Report, new DecimalSumAggregate(), sumField, itemField);
		}

		public void GroupFloatAggregate(ReportFieldDescriptor sumField, ReportFieldDescriptor itemField)
		{
			RegisterAggregate(FieldType.Group, new FloatSumAggregate(), sumField, itemField);
		}

		public void GroupIntAggregate(ReportFieldDescriptor sumField, ReportFieldDescriptor itemField)
		{
			RegisterAggregate(FieldType.Group, new IntegerSumAggregate(), sumField, itemField);
		}

		public void ReportFloatAggregate(ReportFieldDescriptor sumField, ReportFieldDescriptor itemField)
		{
			RegisterAggregate(FieldType.Report, new FloatSumAggregate(), sumField, itemField);
		}

		public void ReportIntAggregate(ReportFieldDescriptor sumField, ReportFieldDescriptor itemField)
		{
			RegisterAggregate(FieldType.Report, new IntegerSumAggregate(), sumField, itemField);
		}

		public ReportInterfaceFieldInfo FieldInfo
		{
			get { return _fieldInfo; }
		}

		/// <summary>
		/// Set by the engine before each table's hooks run.
		/// </summary>
		private int _currentDataSet;

		public int CurrentDataSet
		{
			get { return _currentDataSet; }
			set { _currentDataSet = value; }
		}

		public virtual void BeginFramework(Dictionary<ReportFieldDescriptor, object> report)
		{
		}

		public virtual void BeginReport(Dictionary<ReportFieldDescriptor, object> report)
		{
			foreach (AggregateRecord record in _aggregatesByType[FieldType.Report])
			{
				record.Aggregate.Clear();
			}
		}

		public virtual void BeginGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group)
		{
			foreach (AggregateRecord record in _aggregatesByType[FieldType.Group])
			{
				record.Aggregate.Clear();
			}
		}

		public virtual object JustInTimeDetail(ReportFieldDescriptor field, Dictionary<ReportFieldDescriptor, object> detail)
		{
			return null;
		}

		/// <summary>
		/// Adds the item value from the detail row to every registered aggregate, whatever its
		/// level. A missing item field raises NorvedexReportFieldNotRegisteredException, which is
		/// caught at once and wrapped in NorvedexReportAggregationException. The item field must
		/// therefore be a Selected detail field whose column exists in the table.
		/// </summary>
		public virtual void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail)
		{
			using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
			{
				foreach (AggregateRecord record in _aggregates.Values)
				{
					try
					{
						try
						{
							// The dictionary indexer throws KeyNotFoundException when the item
							// field is absent. Values that cannot be cast are skipped inside the
							// aggregate's own Add.
							record.Aggregate.Add(detail[record.ItemField]);
						}
						catch (KeyNotFoundException)
						{
							Log.WarnFormat("Unable to find field '{0}' in report data.", record.ItemField);
							throw new NorvedexReportFieldNotRegisteredException(record.ItemField);
						}
					}
					catch (NorvedexReportFieldNotRegisteredException ex)
					{
						string msg = string.Format("ReportFieldDefinition {0} is not defined for this report, which caused aggregation {1} to fail.",
							record.ItemField.Field, record.SumField.Field);
						Log.Warn(msg);
						throw new NorvedexReportAggregationException(msg, ex);
					}
				}
			}
		}

		public virtual void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group)
		{
			foreach (AggregateRecord record in _aggregatesByType[FieldType.Group])
			{
				// Writes each group sum into the group dictionary, which the engine then stores as
				// the group row.
				group[record.SumField] = record.Aggregate.Value;
			}
		}

		public virtual void EndReport(Dictionary<ReportFieldDescriptor, object> report)
		{
			foreach (AggregateRecord record in _aggregatesByType[FieldType.Report])
			{
				report[record.SumField] = record.Aggregate.Value;
			}
			// Fixed report values are written after the aggregates, so a fixed value with the same
			// descriptor overwrites an aggregate sum.
			foreach (KeyValuePair<ReportFieldDescriptor, string> field in _reportFields)
			{
				report[field.Key] = field.Value;
			}
		}

		public virtual void EndFramework(Dictionary<ReportFieldDescriptor, object> framework)
		{
			foreach (KeyValuePair<ReportFieldDescriptor, string> field in _frameworkFields)
			{
				framework[field.Key] = field.Value;
			}

		}

		/// <summary>
		/// Replaces each Environment.NewLine in the value's text with two spaces, so multi-line
		/// values stay on one line. The engine calls this only for non-null values.
		/// </summary>
		public virtual string FormatField(ReportFieldDescriptor field, object value)
		{
			return value.ToString().Replace(Environment.NewLine, "  ");
		}

		protected void DefineField(FieldType fieldType, PopulationType populationType, ReportFieldDescriptor field)
		{
			_fieldInfo.DefineField(fieldType, populationType, field);
		}

		protected void DefineFields(FieldType fieldType, PopulationType populationType, params ReportFieldDescriptor[] fields)
		{
			_fieldInfo.DefineFields(fieldType, populationType, fields);
		}
	}
}
