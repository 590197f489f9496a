/*
 * Records which field descriptors belong to each field type, and uses that to classify a row of
 * template text by the placeholders it contains. Callers register descriptors with DefineField or
 * DefineFields. Each registration updates the per-type list, the population and field-type maps,
 * and a name lookup that includes synonyms. ClassifyRow searches row text for "[name]"
 * placeholders, and FindDescriptorForKey resolves a name back to its descriptor.
 */
using System;
using System.Collections.Generic;

namespace Norvedex.Common.Reporting
{
    public class ReportInterfaceFieldInfo
    {
        /// <summary>
        /// Only the four types created in the constructor have lists. Passing any other FieldType
        /// to DefineField throws KeyNotFoundException at the indexer.
        /// </summary>
        internal Dictionary<FieldType, List<ReportFieldDescriptor>> Fields =
        new Dictionary<FieldType, List<ReportFieldDescriptor>>();

        internal Dictionary<ReportFieldDescriptor, PopulationType> PopulationTypes =
        new Dictionary<ReportFieldDescriptor, PopulationType>();

        internal Dictionary<ReportFieldDescriptor, FieldType> FieldTypes =
        new Dictionary<ReportFieldDescriptor, FieldType>();

        /// <summary>
        /// Keys are each descriptor's ToString text and each of its synonyms. A later definition
        /// with the same name replaces the earlier entry.
        /// </summary>
        private readonly Dictionary<string, ReportFieldDescriptor> _fieldNameFieldTypeLookup = new Dictionary<string, ReportFieldDescriptor>();

        public ReportInterfaceFieldInfo()
        {
            Fields[FieldType.Framework] = new List<ReportFieldDescriptor>();
            Fields[FieldType.Report] = new List<ReportFieldDescriptor>();
            Fields[FieldType.Group] = new List<ReportFieldDescriptor>();
            Fields[FieldType.Details] = new List<ReportFieldDescriptor>();
        }

        internal ReportFieldDescriptor FindDescriptorForKey(string fieldName)
        {
            // Unknown names give null rather than throwing.
            return _fieldNameFieldTypeLookup.ContainsKey(fieldName)
                ? _fieldNameFieldTypeLookup[fieldName]
                : null;
        }

        /// <summary>
        /// Adds the field name in the field to the list of strings/descriptors that are interpreted as
        /// defining that field type.
        /// </summary>
        /// <param name="fieldType"></param>
        /// <param name="populationType"></param>
        /// <param name="field"></param>
        public void DefineField(FieldType fieldType, PopulationType populationType, ReportFieldDescriptor field)
        {
            // Null is ignored, and so is a descriptor whose Field is already listed under this
            // type. The same Field under a different type is still added.
            if (field == null ||
                Fields[fieldType].Exists(d => d.Field == field.Field))
                return;

            Fields[fieldType].Add(field);
            PopulationTypes[field] = populationType;
            FieldTypes[field] = fieldType;
            _fieldNameFieldTypeLookup[field.ToString()] = field;
            if (field.Synonyms != null)
            {
                foreach (string synonym in field.Synonyms)
                    _fieldNameFieldTypeLookup[synonym] = field;
            }
        }

        /// <summary>
        /// Adds the field names in the fields array to the list of strings/objects that are
        /// interpreted as defining that field pattern type.
        /// </summary>
        /// <param name="fieldType"></param>
        /// <param name="populationType"></param>
        /// <param name="fields"></param>
        public void DefineFields(FieldType fieldType, PopulationType populationType, params ReportFieldDescriptor[] fields)
        {
            foreach (ReportFieldDescriptor field in fields)
                DefineField(fieldType, populationType, field);
        }

        public FieldType ClassifyRow(string text)
        {
            // Types are tried in this order and the first match wins. For example, a row holding
            // both a group and a detail placeholder is classified as Details.
            foreach (FieldType type in new[] { FieldType.Details, FieldType.Group, FieldType.Report, FieldType.Framework })
            {
                foreach (var d in Fields[type])
                {
                    // The placeholder is the descriptor's ToString text in square brackets, the
                    // same text used as the lookup key.
                    if (text.IndexOf("[" + d + "]") != -1) return type;
                    if (d.Synonyms == null) continue;
                    foreach (string synonym in d.Synonyms)
                        if (text.IndexOf("[" + synonym + "]") != -1) return type;
                }
            }
            // Returned when no registered name or synonym appears in brackets.
            return FieldType.NotAField;
        }
    }
}
