using System.Collections.Generic;
using System.Reflection;
using Norvedex.Common;

namespace Norvedex.Common.Reporting
{
    #region Other stuff

    /// <summary>
    ///    PopulationType
    ///    -5.6
    /// </summary>
    public enum PopulationType
    {
        ///<summary>
        /// Selected
        ///</summary>
        Selected,

        ///<summary>
        /// Computed
        ///</summary>
        Computed
    }

    /// <summary>
    ///    FieldType
    ///    -5.38
    /// </summary>
    public enum FieldType
    {
        ///<summary>
        /// Not a Field
        ///</summary>
        NotAField,

        /// <summary>
        /// Framework
        /// </summary>
        Framework,

        ///<summary>
        /// Report
        ///</summary>
        Report,

        ///<summary>
        /// Group
        ///</summary>
        Group,

        ///<summary>
        /// Details
        ///</summary>
        Details
    }
    #endregion

    // Report generation interface

    /// <summary>
    ///    IReportInterface
    ///    -4.3
    /// </summary>
    public interface IReportInterface
    {
        /// <summary>
        /// CurrentDataSet
        /// </summary>
        int CurrentDataSet { get; set; }

        /// <summary>
        /// BeginFramework
        /// </summary>
        /// <param name="framework"></param>
        void BeginFramework(Dictionary<ReportFieldDescriptor, object> framework);

        /// <summary>
        /// BeginReport
        /// </summary>
        /// <param name="report"></param>
        void BeginReport(Dictionary<ReportFieldDescriptor, object> report);

        /// <summary>
        /// BeginGroup
        /// </summary>
        /// <param name="report"></param>
        /// <param name="row"></param>
        void BeginGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> row);

        /// <summary>
        /// Detail
        /// </summary>
        /// <param name="report"></param>
        /// <param name="group"></param>
        /// <param name="detail"></param>
        void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail);

        /// <summary>
        /// EndGroup
        /// </summary>
        /// <param name="report"></param>
        /// <param name="row"></param>
        void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> row);

        /// <summary>
        /// EndReport
        /// </summary>
        /// <param name="report"></param>
        void EndReport(Dictionary<ReportFieldDescriptor, object> report);
        /// <summary>
        /// EndFramework
        /// </summary>
        /// <param name="framework"></param>
        void EndFramework(Dictionary<ReportFieldDescriptor, object> framework);
        /// <summary>
        /// FormatField
        /// </summary>
        /// <param name="field"></param>
        /// <param name="value"></param>
        /// <returns>specific string representation for field</returns>
        string FormatField(ReportFieldDescriptor field, object value);

        /// <summary>
        /// JustInTimeDetail
        /// </summary>
        /// <param name="field"></param>
        /// <param name="detail"></param>
        /// <returns>adorn with the right background, font, size color for word format.</returns>
        object JustInTimeDetail(ReportFieldDescriptor field, Dictionary<ReportFieldDescriptor, object> detail);


        /// <summary>
        /// FieldInfo
        /// </summary>
        ReportInterfaceFieldInfo FieldInfo { get; }
    }

    /// <summary>
    /// IReportAggregate
    /// -5.6
    /// </summary>
    public interface IReportAggregate
    {

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="value"></param>
        void Add(object value);

        /// <summary>
        /// Value
        /// </summary>
        object Value { get; }

        /// <summary>
        /// Clear
        /// </summary>
        void Clear();

    }
}
