/*
 * Releases the form's component container when the form is disposed explicitly, then passes the
 * rest of the cleanup to the base form.
 */
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Common.UI.Win;

using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Reporting;
using Norvedex.Pms.Business.Settings;

namespace Norvedex.Pms.Client {
	public partial class SettingsQuickBooksExport : PmsForm {

		protected override void Dispose(bool disposing) {
			// The container is released only on explicit disposal (disposing true) and only when
			// it exists.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			// Base cleanup runs whatever the disposing flag is.
			base.Dispose(disposing);
		}
	}
}
