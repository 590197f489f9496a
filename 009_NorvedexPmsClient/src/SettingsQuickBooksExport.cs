using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Common.UI.Win;

using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Costing;
using Norvedex.Pms.Business.Querying;
using Norvedex.Pms.Business.Querying.Criteria;
using Norvedex.Pms.Business.Reporting;
using Norvedex.Pms.Common;
using Norvedex.Pms.Common.Business;
using Norvedex.Pms.Business.Settings;
using Norvedex.Pms.Business.Settings.Presentation;

namespace Norvedex.Pms.Client {
	public partial class SettingsQuickBooksExport : PmsForm {

		/// <summary>
		/// Releases designer components only when disposing is true; on finalizer calls (disposing
		/// false) managed components are left alone and only the base form cleans up.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
