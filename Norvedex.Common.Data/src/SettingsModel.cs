using System;
using System.Data;

namespace Norvedex.Common.Data
{
    /// <summary>
    /// Typed DataSet of the Settings table (written in the form of the designer code), as BaseSettings reads it.
    /// Only the columns the code reads are declared; Fill adds any other selected column untyped.
    /// </summary>
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    public partial class SettingsModel : DataSet
    {
        public partial class SettingDataTable : DataTable
        {
            internal DataColumn columnName, columnValue;

            public SettingDataTable()
            {
                this.TableName = "Setting";
                columnName = Columns.Add("Name", typeof(string));
                columnValue = Columns.Add("Value", typeof(string));
            }

            protected override DataTable CreateInstance() { return new SettingDataTable(); }
            protected override Type GetRowType() { return typeof(SettingRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SettingRow(builder); }
        }

        public partial class SettingRow : DataRow
        {
            private SettingDataTable tableSetting;

            internal SettingRow(DataRowBuilder rb) : base(rb) { tableSetting = (SettingDataTable)this.Table; }

            public string Name { get { return (string)TrackerModel.Typed(this, tableSetting.columnName); } }

            public string Value { get { return (string)TrackerModel.Typed(this, tableSetting.columnValue); } }

            public bool IsValueNull() { return this.IsNull(tableSetting.columnValue); }
        }
    }
}
