/*
 * Fills an RTF report template from DataTable rows. Generate first walks the data in GenerateData,
 * calling the IReportInterface hooks in nested order: framework, then each table's report, then
 * its groups, then its detail rows. It stores a copy of each finished field dictionary per level
 * in _fieldData, and the number of detail rows in each group in _detailsCounts. The template then
 * duplicates its rows using those counts. Replace scans the result for bracketed tags, moves a
 * per-level row index forward at each $$next...$$ marker, and substitutes formatted values.
 * AnalyzeDataTable separately returns the row indices where new groups start.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;

namespace Norvedex.Common.Reporting
{
	public class ReportEngine
	{
		/// <summary>
		/// Static and shared by every engine. When true, Replace drops each resolved field tag
		/// without looking up or writing a value.
		/// </summary>
		public static bool TestMode = false;

		#region Public methods

		/// <summary>
		/// Runs a report with no data. The simple replacements become fixed report-field strings,
		/// and the template derives the row structure from those fields. With null data,
		/// GenerateData produces exactly one report row, which holds those strings.
		/// </summary>
		public static object Generate(ReportTemplate template, Dictionary<ReportFieldDescriptor, string> simpleReplacements)
		{
			SimpleReportInterface reportInterface = new SimpleReportInterface(simpleReplacements);
			ReportRowStructure reportRows = template.Analyze(reportInterface.FieldInfo);
			ReportEngine reportEngine = new ReportEngine(template, reportRows, null, reportInterface);
			return reportEngine.Generate();
		}

		public static object Generate(ReportTemplate template, ReportRowStructure rowStructure, DataTable data, IReportInterface reportInterface)
		{
			return new ReportEngine(template, rowStructure, data, reportInterface).Generate();
		}

		public static object Generate(ReportTemplate template, DataTable[] data, ReportRowStructure rowStructure, IReportInterface reportInterface)
		{
			return new ReportEngine(template, data, rowStructure, reportInterface).Generate();
		}

		/// <summary>
		/// Uses only the first table, and needs no template or row structure.
		/// </summary>
		public static List<int> AnalyzeDataTable(DataTable data, IReportInterface reportInterface)
		{
			return new ReportEngine(data, reportInterface).AnalyzeDataTable();
		}
		#endregion

		private readonly ReportTemplate _template;
		private readonly IReportInterface _reportInterface;		
		private readonly DataTable[] _data;

		private readonly ReportRowStructure _rowStructure;

		private readonly ReportInterfaceFieldInfo _fieldInfo;

		/// <summary>
		/// Stored rows per level, in the order they were finished. Framework gets one row. Report
		/// gets one row per table, or a single row when there is no data. Group gets one row per
		/// group, and Details gets one row per data row. Replace reads these lists using its
		/// running indices.
		/// </summary>
		private readonly Dictionary<FieldType, List<Dictionary<ReportFieldDescriptor, object>>> _fieldData = new Dictionary<FieldType, List<Dictionary<ReportFieldDescriptor, object>>>();

		/// <summary>
		/// Total number of detail rows across all tables.
		/// </summary>
		private int _detailsCount;

		/// <summary>
		/// Has one inner list per data table, holding the row count of each group in order. For
		/// example, table 0 with groups of 3 and 2 rows gives [[3, 2]]. The template's
		/// DuplicateRows receives these counts.
		/// </summary>
		private readonly List<List<int>> _detailsCounts = new List<List<int>>();

		/// <summary>
		/// Used only by the static AnalyzeDataTable. Data must not be null there, because
		/// AnalyzeDataTable indexes _data[0] directly.
		/// </summary>
		private ReportEngine(DataTable data, IReportInterface reportInterface)
		{
			_reportInterface = reportInterface;
			_data = (data == null ? null : new DataTable[] { data });

			_fieldInfo = reportInterface.FieldInfo;
		}

		/// <summary>
		/// Wraps a single table in a one-element array. Null data stays null, which sends
		/// GenerateData into its no-data branch.
		/// </summary>
		public ReportEngine(ReportTemplate template, ReportRowStructure rowStructure, DataTable data, IReportInterface reportInterface)
			: this(template, (data == null ? null : new DataTable[] { data }), rowStructure, reportInterface)
		{
		}

		public ReportEngine(ReportTemplate template, DataTable[] data, ReportRowStructure rowStructure, IReportInterface reportInterface)
		{
			_template = template;
			_reportInterface = reportInterface;
			_data = data;
			_rowStructure = rowStructure;

			_fieldInfo = reportInterface.FieldInfo;
		}

		/// <summary>
		/// GenerateData must run first, because DuplicateRows needs _detailsCounts and Replace
		/// reads _fieldData. Any exception is logged and rethrown unchanged.
		/// </summary>
		public object Generate()
		{
			using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
			{
				try
				{
					GenerateData();
					ReportTemplate.DuplicateRowsInfo duplicateRowsInfo = new ReportTemplate.DuplicateRowsInfo();
					duplicateRowsInfo.DetailsCounts = _detailsCounts;
					duplicateRowsInfo.Structure = _rowStructure;
					string rtfDocument = _template.DuplicateRows(duplicateRowsInfo);
					// Replace works on the text after rows have been duplicated, so each copy of a
					// row can move to the next stored row through the $$next...$$ markers.
					return _template.CreateDocumentFromText(Replace(rtfDocument));
				}
				catch (Exception ex)
				{
					Log.Warn("Exception encountered while generating report", ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Copies the RTF into a StringBuilder piece by piece. It copies the text between tag
		/// matches unchanged. Each tag is then replaced by a formatted value, by nothing, or by
		/// itself, depending on what the tag resolves to.
		/// </summary>
		private string Replace(string rtf)
		{
			using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
			{
				StringBuilder sb = new StringBuilder();
				// Matches one or more letters or digits in square brackets, optionally wrapped in
				// $$. For example, "[Total]" and "[$$nextdetail$$]" match, but "[my field]" does
				// not and is copied literally.
				Regex r = new Regex(@"\[((\$\$)?[a-zA-Z0-9]+(\$\$)?)\]", RegexOptions.Compiled);
				Match m = r.Match(rtf);
				int rtfLength = rtf.Length;
				int i = 0;
				int detailsRowIndex = 0;
				int groupRowIndex = 0;
				int reportRowIndex = 0;
				while (i != rtfLength)
				{
					if (m.Success)
					{
						for (int j = m.Index; i < j; i++)
							sb.Append(rtf[i]);

						i += m.Length;

						// Group 1 is the tag without its brackets, keeping any $$ markers.
						string field = m.Groups[1].Value;
						ReportFieldDescriptor fieldDescriptor = _fieldInfo.FindDescriptorForKey(field);
						// Marker tags produce no output. Each next marker moves its level forward
						// one stored row. For example, after two [$$nextdetail$$] markers, detail
						// tags read _fieldData[Details][2].
						if (field == "$$nextdetail$$")
						{
							detailsRowIndex++;
						}
						else if (field == "$$nextgroup$$")
						{
							groupRowIndex++;
						}
						else if (field == "$$nextreport$$")
						{
							reportRowIndex++;
						}
						else if (fieldDescriptor != null && field != "$$startdetail$$" && field != "$$startgroup$$" && field != "$$startreport$$")
						{
							if (!TestMode)
							{
								object value = null;
								FieldType fieldType = _fieldInfo.FieldTypes[fieldDescriptor];

								// Framework fields always come from the single framework row.
								if (fieldType == FieldType.Framework)
								{
									try
									{
										value = _fieldData[FieldType.Framework][0][fieldDescriptor];
									}
									catch (KeyNotFoundException ex)
									{
										Log.Warn(string.Format("Report field '{0}' not found in framework row.", fieldDescriptor), ex);
										value = null;
									}
								}
								if (fieldType == FieldType.Report)
								{
									try
									{
										// Report fields are read from the row for the current
										// report index, and there is one report row per data
										// table.
										value = _fieldData[FieldType.Report][reportRowIndex][fieldDescriptor];
									}
									catch (KeyNotFoundException ex)
									{
										Log.Warn(string.Format("Report field '{0}' not found in report row.", fieldDescriptor), ex);
										value = null;
									}
								}
								else if (fieldType == FieldType.Group)
								{
									// When the group index is past the stored groups, value stays
									// null and the tag is removed with no output.
									if (groupRowIndex < _fieldData[FieldType.Group].Count)
									{
										try
										{
											value = _fieldData[FieldType.Group][groupRowIndex][fieldDescriptor];
										}
										catch (KeyNotFoundException ex)
										{
											Log.Warn(string.Format("Report field '{0}' not found in group row.", fieldDescriptor), ex);
											value = null;
										}
									}
								}
								else if (fieldType == FieldType.Details)
								{
									if (detailsRowIndex < _fieldData[FieldType.Details].Count)
									{
										// It might not be there in the first place
										if (_fieldData[FieldType.Details][detailsRowIndex].ContainsKey(fieldDescriptor))
										{
											value = _fieldData[FieldType.Details][detailsRowIndex][fieldDescriptor];
										}
										else
										{
											value = _reportInterface.JustInTimeDetail(fieldDescriptor, _fieldData[FieldType.Details][detailsRowIndex]);
										}
									}
								}

								// A null value removes the tag without output. A FormatField
								// failure is logged with the field's database column and the
								// value, then rethrown.
								if (value != null)
								{
									try
									{
										sb.Append(_reportInterface.FormatField(fieldDescriptor, value));
									}
									catch (Exception ex)
									{
										Log.Warn(string.Format("Exception in the FormatField method. Field: {0}. Value: {1}", fieldDescriptor.DbColumn, value), ex);
										throw;
									}
								}
							}
						}
						else if (field != "$$startdetail$$" && field != "$$startgroup$$" && field != "$$startreport$$")
						{
							// A tag with no known descriptor is logged and written back with its
							// brackets, so it stays visible in the output.
							Log.WarnFormat("Couldn't resolve tag [{0}]", field);
							sb.AppendFormat("[{0}]", field);
						}

						m = m.NextMatch();
					}
					else
					{
						// There are no matches left, so the rest of the text is copied and the
						// outer loop ends.
						while (i != rtfLength)
						{
							sb.Append(rtf[i]);
							i++;
						}
					}
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Returns the index of the first row of each group in table 0. A new group starts when a
		/// row's selected group fields differ from those of the current group's first row. For
		/// example, group values A, A, B, B, A give [0, 2, 4]. An empty table returns null.
		/// </summary>
		private List<int> AnalyzeDataTable()
		{
			using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
			{
				// Always start a new group at the first row
				Log.Debug("AnalyzeDataTable(): our return data structure does not make sense when there are no input datarows. in that case, return null");
				if (_data[0].Rows.Count == 0)  
					return null;


				List<int> result = new List<int>();
				result.Add(0);

				Dictionary<ReportFieldDescriptor, object> prevGroupFields = GrabSelectedFields(FieldType.Group, _data[0].Rows[0]);
				for (int i = 1; i < _data[0].Rows.Count; i++)
				{
					Dictionary<ReportFieldDescriptor, object> currentGroupFields = GrabSelectedFields(FieldType.Group, _data[0].Rows[i]);
					if (!AreGroupRowSelectedFieldsIdentical(prevGroupFields, currentGroupFields))
					{
						result.Add(i);
						prevGroupFields = currentGroupFields;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Collects only the fields of the given level whose population type is Selected, reading
		/// each by its DbColumn. A column missing from the table makes the DataRow indexer throw
		/// ArgumentException, and that field is skipped. Database nulls are kept as DBNull.Value.
		/// </summary>
		private Dictionary<ReportFieldDescriptor, object> GrabSelectedFields(FieldType fieldType, DataRow row)
		{
			Dictionary<ReportFieldDescriptor, object> result = new Dictionary<ReportFieldDescriptor, object>();

			foreach (ReportFieldDescriptor field in _fieldInfo.Fields[fieldType])
			{
				if (_fieldInfo.PopulationTypes[field] == PopulationType.Selected)
				{
					try
					{
						result[field] = row[field.DbColumn];
					}
					catch (ArgumentException)
					{
						// Field not found in recordset, let it slide
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Stores a shallow copy, so later changes to dictRow are not seen in _fieldData.
		/// </summary>
		private void AppendFields(FieldType fieldType, Dictionary<ReportFieldDescriptor, object> dictRow)
		{
			Dictionary<ReportFieldDescriptor, object> fields = new Dictionary<ReportFieldDescriptor, object>();

			foreach (KeyValuePair<ReportFieldDescriptor, object> kvp in dictRow)
			{
				fields.Add(kvp.Key, kvp.Value);
			}
			_fieldData[fieldType].Add(fields);
		}

		/// <summary>
		/// A database group field missing from both rows is skipped, and one missing from only one
		/// row counts as a difference; a null value throws.
		/// </summary>
		private bool AreGroupRowSelectedFieldsIdentical(Dictionary<ReportFieldDescriptor, object> a, Dictionary<ReportFieldDescriptor, object> b)
		{
			foreach (ReportFieldDescriptor field in _fieldInfo.Fields[FieldType.Group])
			{
				if (_fieldInfo.PopulationTypes[field] == PopulationType.Selected)
				{
					object aValue;
					object bValue;
					bool inA = a.TryGetValue(field, out aValue);
					bool inB = b.TryGetValue(field, out bValue);
					if (inA != inB)
						return false;
					if (inA && !aValue.Equals(bValue))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Walks the data, calling the interface hooks in nested Begin/End order and storing each
		/// level's finished dictionary. Each End hook runs before AppendFields, so the values the
		/// hook writes, such as aggregate sums and fixed strings, end up in the stored row.
		/// </summary>
		private void GenerateData()
		{
			using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
			{
				_fieldData[FieldType.Framework] = new List<Dictionary<ReportFieldDescriptor, object>>();
				_fieldData[FieldType.Report] = new List<Dictionary<ReportFieldDescriptor, object>>();
				_fieldData[FieldType.Group] = new List<Dictionary<ReportFieldDescriptor, object>>();
				_fieldData[FieldType.Details] = new List<Dictionary<ReportFieldDescriptor, object>>();

				// Framework
				Dictionary<ReportFieldDescriptor, object> framework = ((_data == null) || (_data[0].Rows.Count == 0)) ?
					new Dictionary<ReportFieldDescriptor, object>() :
					GrabSelectedFields(FieldType.Framework, _data[0].Rows[0]);

				_reportInterface.BeginFramework(framework);
				if (_data != null)
				{
					for (int i = 0; i < _data.Length; i++)
					{
						// Set before any of this table's hooks run, so the interface can tell
						// which table it is handling.
						_reportInterface.CurrentDataSet = i;

						// Each table gets its own count list, which stays empty when the table is
						// null or has no rows.
						_detailsCounts.Add(new List<int>());

						// Report fields come from the first row of this table.
						Dictionary<ReportFieldDescriptor, object> report = ((_data[i] == null) || (_data[i].Rows.Count == 0)) ?
							new Dictionary<ReportFieldDescriptor, object>() :
							GrabSelectedFields(FieldType.Report, _data[i].Rows[0]);

						_reportInterface.BeginReport(report);
						int dataRowsInGroup = 0;
						if (_data[i] != null)
						{
							Dictionary<ReportFieldDescriptor, object> prevGroupFields = null;
							for (int j = 0; j < _data[i].Rows.Count; j++)
							{
								// The group-change check is skipped for the first row of a group,
								// because there is nothing yet to compare against.
								if (dataRowsInGroup != 0)
								{
									Dictionary<ReportFieldDescriptor, object> currentGroupFields =
										GrabSelectedFields(FieldType.Group, _data[i].Rows[j]);
									if (!AreGroupRowSelectedFieldsIdentical(prevGroupFields, currentGroupFields))
									{
										// EndGroup runs before AppendFields so the group sums it
										// writes into prevGroupFields are stored with the group
										// row.
										_reportInterface.EndGroup(report, prevGroupFields);
										AppendFields(FieldType.Group, prevGroupFields);
										_detailsCounts[i].Add(dataRowsInGroup);
										dataRowsInGroup = 0;
									}
								}

								if (dataRowsInGroup == 0)
								{
									// A group's fields are taken from its first row. The base
									// BeginGroup clears the group aggregates.
									prevGroupFields = GrabSelectedFields(FieldType.Group, _data[i].Rows[j]);
									_reportInterface.BeginGroup(report, prevGroupFields);
								}

								Dictionary<ReportFieldDescriptor, object> detail =
									GrabSelectedFields(FieldType.Details, _data[i].Rows[j]);
								try
								{
									_reportInterface.Detail(report, prevGroupFields, detail);
								}
								catch (Exception ex)
								{
									// The log lists the group and detail fields that were passed
									// to Detail, and the exception is then rethrown.
									Log.Warn("Exception in the Detail method. Group fields: " +
										Str.CommaSeparatedList(prevGroupFields) + ". Detail fields: " +
										Str.CommaSeparatedList(detail), ex);
									throw;
								}
								AppendFields(FieldType.Details, detail);
								_detailsCount++;
								dataRowsInGroup++;
							}
							// The last open group is closed only if the table had rows. An empty
							// table adds no group rows and no counts.
							if (_data[i].Rows.Count != 0)
							{
								_reportInterface.EndGroup(report, prevGroupFields);
								AppendFields(FieldType.Group, prevGroupFields);
								_detailsCounts[i].Add(dataRowsInGroup);
							}
						}
						_reportInterface.EndReport(report);
						AppendFields(FieldType.Report, report);
					}
				}
				else
				{
					// With no data, only EndReport runs on an empty dictionary, and BeginReport is
					// not called.
					Dictionary<ReportFieldDescriptor, object> report = new Dictionary<ReportFieldDescriptor, object>();
					_reportInterface.EndReport(report);
					AppendFields(FieldType.Report, report);
				}

				// The framework is closed last, so EndFramework can add the fixed framework values
				// before the framework row is stored.
				_reportInterface.EndFramework(framework);
				AppendFields(FieldType.Framework, framework);
			}
		}

		/// <summary>
		/// Registers each replacement as a fixed report field, which EndReport copies into the
		/// report row.
		/// </summary>
		private class SimpleReportInterface : ReportInterfaceBase
		{
			public SimpleReportInterface(Dictionary<ReportFieldDescriptor, string> simpleReplacements) : base()
			{
				foreach (KeyValuePair<ReportFieldDescriptor, string> replacement in simpleReplacements)
				{
					DefineReportField(replacement.Key, replacement.Value);
				}
			}
		}
	}
}
