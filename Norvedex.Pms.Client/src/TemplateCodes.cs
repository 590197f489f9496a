/*
 * Builds a read-only dialog that lists the field codes a template type can use. ShowDialog puts
 * the template's name into the title, then GenerateCodesString gets the template's report types
 * from ReportsAttribute. Each report type is constructed through reflection with placeholder
 * constructor arguments, and its ReportFields are collected. Each field becomes a "[code]
 * description" line followed by a dashed separator in the text box.
 */
namespace Norvedex.Pms.Client
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using Norvedex.Common;
    using Norvedex.Pms.Business;
    using Norvedex.Pms.Business.Reporting;
    using Norvedex.Pms.UI.Win;

    public partial class TemplateCodes : PmsForm
    {
        #region Constructors and Destructor

        public TemplateCodes()
        {
            this.InitializeComponent();
            // Restores the saved layout stored under the "TemplateCodesPositions" key in the
            // session's user settings; it runs after InitializeComponent has created the controls.
            this.LoadFormPositions("TemplateCodesPositions", Session.UserSettings);
        }

        #endregion

        #region Public Methods

        public static void ShowDialog(TemplateType template, Control owner)
        {
            using (TemplateCodes newForm = new TemplateCodes())
            {
                // The designer sets the title to "Template Codes for {0}", so the template's name
                // value fills the placeholder.
                newForm.Text = string.Format(newForm.Text, NameAttribute.GetValue(template));
                newForm.txtCodes.Text = GenerateCodesString(template);
                // The using block disposes the form as soon as the modal dialog returns.
                newForm.ShowDialog(owner);
            }
        }

        #endregion

        #region Private Methods

        private static string GenerateCodesString(TemplateType template)
        {
            CodeStringBuilder sb = new CodeStringBuilder();

            Type[] reportTypes = ReportsAttribute.GetValue(template);

            // Fields from all reports are concatenated in report order, and duplicate codes are
            // kept.
            List<Common.Reporting.ReportFieldDescriptor> reportFields = GetReportFields(reportTypes);

            foreach (Common.Reporting.ReportFieldDescriptor field in reportFields)
            {
                sb.AppendCode(field.Field, field.Description);
                sb.AppendSeperator();
            }

            return sb.ToString();
        }

        private static List<Common.Reporting.ReportFieldDescriptor> GetReportFields(Type[] reportTypes)
        {
            List<Common.Reporting.ReportFieldDescriptor> result = new List<Common.Reporting.ReportFieldDescriptor>();

            foreach (Type t in reportTypes)
            {
                PmsReportBase report = InstantiateReport(t);
                // A null here means the type has no public constructor or is not a PmsReportBase,
                // and such types are skipped.
                if (report != null)
                {
                    result.AddRange(report.ReportFields);
                }
            }

            return result;
        }

        private static PmsReportBase InstantiateReport(Type t)
        {
            ConstructorInfo[] ctors = t.GetConstructors();

            if (ctors.Length == 0)
            {
                return null;
            }

            // Only the first public constructor that reflection returns is used, whatever its
            // parameters.
            ParameterInfo[] ctorParams = ctors[0].GetParameters();

            object[] mockArgs = CreateMockArguments(ctorParams);

            return Activator.CreateInstance(t, mockArgs) as PmsReportBase;
        }

        private static object[] CreateMockArguments(ParameterInfo[] ctorParams)
        {
            object[] result = new object[ctorParams.Length];

            for (int i = 0; i < ctorParams.Length; i++)
            {
                ParameterInfo paramInfo = ctorParams[i];
                result[i] = GetMockValueForType(paramInfo.ParameterType);
            }

            return result;
        }

        private static object GetMockValueForType(Type type)
        {
            // Every reference-type parameter receives null, because the report is only built to
            // read its ReportFields.
            if (!type.IsValueType)
            {
                return null;
            }

            if (type == typeof(decimal))
            {
                return 0m;
            }

            if (type == typeof(int))
            {
                return 0;
            }

            if (type == typeof(DateTime))
            {
                return DateTime.MinValue;
            }

            if (type.IsEnum)
            {
                // An enum parameter gets the placeholder of its underlying type, for example 0 for
                // an int-backed enum; any other underlying type falls through to the exception.
                return GetMockValueForType(Enum.GetUnderlyingType(type));
            }

            // Any other value type, such as bool or long, throws, and this stops the whole code
            // list from being built.
            throw new SwitchCaseNotFoundException("The report specified has a constructor with a parameter not defined in GetMockValueForType.");
        }

        #endregion

        #region CodeStringBuilder Inner Class

        private class CodeStringBuilder
        {
            private StringBuilder _sb = new StringBuilder();

            public void AppendCode(string code, string description)
            {
                // A field with code "Name" and description "Client name" produces the line "[Name]
                // Client name".
                this._sb.AppendLine("[" + code + "] " + description);
            }

            public void AppendSeperator()
            {
                this._sb.AppendLine("-------------------------------------------------------");
            }

            public override string ToString()
            {
                return this._sb.ToString();
            }
        }

        #endregion
    }
}
