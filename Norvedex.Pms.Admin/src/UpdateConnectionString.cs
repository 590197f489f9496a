/*
 * Lets an operator enter a database connection string, test it, and write it encrypted into the
 * config of either of two sibling executables found beside the running program. The Update handler
 * collects one message line per write, shows them together, and closes the form. The test handler
 * runs a count query through a temporarily swapped Db.Instance.
 */
#region Using Directives

using System;
using System.Data;
using System.Linq;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using System.Windows.Forms;

using Norvedex.Common.UI.Win;
#endregion Using Directives
namespace Norvedex.Pms.Admin
{
    public partial class UpdateConnectionString : XForm
    {
        public UpdateConnectionString()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            StringBuilder sbreplaceConn = new StringBuilder();
            string pmsconfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelleRixPropertyManager.exe.config");
            // Only the presence of the .config file decides whether the write runs, although the
            // path passed on is the matching .exe.
            if (File.Exists(pmsconfigPath))
            {
                DbInstance.EncryptConnectionString("MelleRixPropertyManager", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelleRixPropertyManager.exe"), ConnStringTextBox.Text);
                Log.Info("MelleRixPropertyManager Connection String Updated successfully");
                sbreplaceConn.AppendLine("MelleRixPropertyManager Connection String Updated successfully");
            }

            string adminconfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelleRixAdmin.exe.config");
            if (File.Exists(adminconfigPath))
            {
                
                // Writes under the same "MelleRixPropertyManager" name as the property manager
                // file, so both apps read one connection entry.
                DbInstance.EncryptConnectionString("MelleRixPropertyManager", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelleRixAdmin.exe"), ConnStringTextBox.Text);
                Log.Info("MelleRixAdmin Connection String Updated successfully");
                sbreplaceConn.AppendLine("MelleRixAdmin Connection String Updated successfully");
            }
            // If neither config exists, nothing is appended, so the box below shows empty text and
            // the form still closes.
            if (sbreplaceConn.Length > 0)
            {
                sbreplaceConn.AppendLine("Restart the service for changes to take effect");
            }
            MessageBox.Show(sbreplaceConn.ToString());
            Close();
        }

        private void xButton1_Click(object sender, System.EventArgs e)
        {
            // Points the shared Db.Instance at the tested string only while the query runs, then
            // restores the previous instance, whether the test passes or fails.
            var previousInstance = Db.Instance;
            try
            {
                Db.Instance = DbInstance.FromConnectionString(ConnStringTextBox.Text, false);
                DataTable tblCompanyCount = new DataTable();
                // The count is never read; only whether the query succeeds matters. Any exception,
                // including one from FromConnectionString on a malformed string, is caught and
                // reported as a failure.
                Db.Select(tblCompanyCount, "SELECT Count(*) from Companies");
                MessageBox.Show("Connection successful");
            }
            catch (System.Exception)
            {
                MessageBox.Show("Connection Failed");
            }
            finally
            {
                Db.Instance = previousInstance;
            }
        }
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Closes without writing anything.
            Close();
        }
    }
}
