using System;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.ReportManagement
{
	/// <summary>
	/// Container for any extraneous storage needed by the treeview
	/// </summary>
	public class ReportTemplateTag
	{
		public Template Template;
		public ReportTemplateManager Manager;
		/// <summary>
		/// Represents the position (1-based) of the item within the list
		/// </summary>
		public int Index;
		/// <summary>
		/// Used to store a grouping or searching value rather the Id
		/// </summary>
		public string SubValueString;
		/// <summary>
		/// used to store a grouping value rather then just the Id
		/// </summary>
		public Nullable<double> SubValueId;

		/// <summary>
		/// No field is set here. Index stays 0, outside its 1-based range, and SubValueId stays
		/// null until the caller assigns them.
		/// </summary>
		public ReportTemplateTag()
            : base()
		{
		}
	}
}
