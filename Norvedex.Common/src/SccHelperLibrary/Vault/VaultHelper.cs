/*
 * Drives the Vault command-line client. Each public method builds an argument string from the
 * host, user, password and repository given to the constructor, then starts the executable. It
 * reads all of the child's standard output and passes it to VaultMessageValidator, which throws
 * when the text contains an error tag. Every argument taken from a caller is wrapped by
 * QuoteArgument so that spaces and quotes reach the client as one argument. Only
 * GetVaultHistorySinceDate uses the output further, parsing its XML into a DataTable; the other
 * methods return nothing and signal failure only by throwing.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Xml;
using Norvedex.Common;

namespace Norvedex.Common.SccHelperLibrary.Vault
{
    public class VaultHelper
    {
        /// <summary>
        /// Quoted path of the executable, built once in the constructor and used as the file name
        /// of every process start.
        /// </summary>
        private string _vaultCmd;
        private string _vaultUser;
        private string _vaultUserPassword;
        private string _vaultRepository;
        private string _vaultHost;

        public VaultHelper(string vaultHost, string vaultExePath, string vaultUser, string vaultUserPassword, string vaultRespository)
        {
            this._vaultUser = vaultUser;
            this._vaultUserPassword = vaultUserPassword;
            this._vaultRepository = vaultRespository;
            this._vaultHost = vaultHost;

            // The path is joined to the file name with no separator added, so vaultExePath must
            // end in one: "C:\Tools\" gives "\"C:\Tools\vault.exe\"".
            this._vaultCmd = "\"" + vaultExePath + "vault.exe\"";
        }

        /// <summary>
        /// Quotes one argument by the Windows C runtime command-line parsing rules, so the child
        /// process receives the text unchanged. Null becomes an empty quoted argument.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null)
            {
                return "\"\"";
            }
            var sb = new StringBuilder("\"");
            int backslashes = 0;
            // Backslashes are counted rather than copied because their meaning depends on what
            // follows them.
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                {
                    // Before a quote, n backslashes become 2n+1, so the parser yields n
                    // backslashes and a literal quote: a\"b becomes "a\\\"b".
                    sb.Append('\\', backslashes * 2 + 1);
                    sb.Append('"');
                }
                else
                {
                    // Backslashes that are not followed by a quote are literal, so they are copied
                    // as they were.
                    sb.Append('\\', backslashes);
                    sb.Append(ch);
                }
                backslashes = 0;
            }
            // Trailing backslashes are doubled so the closing quote is not escaped: C:\dir\
            // becomes "C:\dir\\".
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        public void VaultMessageValidator(string returnCode)
        {
            // The test ignores case, so "<error>" in the output also throws, and the exception
            // message is the whole output.
            if (returnCode.ToUpper().IndexOf("<ERROR>") > -1)
            {
                throw new Exception(returnCode);
            }
        }

        public string GetVaultHistorySinceDate(string vaultDirectory, DateTime searchDate, out DataTable dtHistory)
        {
            // searchDate.ToString() uses the current culture's format, so the client must accept
            // that format. Changes by the Builder user are left out.
            var parms = "history -host " + QuoteArgument(this._vaultHost) + " -user " + QuoteArgument(this._vaultUser) + " -password " + QuoteArgument(this._vaultUserPassword) + " -repository " + QuoteArgument(this._vaultRepository) + " -begindate " + QuoteArgument(searchDate.ToString()) + " -excludeusers Builder " + QuoteArgument(vaultDirectory);

            var proc = new ProcessStartInfo(this._vaultCmd, parms);
            proc.UseShellExecute = false;
            proc.RedirectStandardOutput = true;
            var proc2 = Process.Start(proc);
            // Only standard output is redirected. The whole output is read before validation, so
            // the call blocks until the client closes its output.
            var returnResult = proc2.StandardOutput.ReadToEnd();
            this.VaultMessageValidator(returnResult);

            var convertedFile = new XmlDocument();
            // The output must be XML with a vault root that holds a history element; any other
            // text makes LoadXml throw.
            convertedFile.LoadXml(returnResult);

            // setup data table
            dtHistory = new DataTable();
            dtHistory.Columns.Add(new DataColumn("Name", typeof(string)));
            dtHistory.Columns.Add(new DataColumn("Date", typeof(DateTime)));
            dtHistory.Columns.Add(new DataColumn("User", typeof(string)));
            dtHistory.Columns.Add(new DataColumn("ActionType", typeof(string)));
            dtHistory.Columns.Add(new DataColumn("comments", typeof(string)));
            dtHistory.Columns.Add(new DataColumn("Version", typeof(int)));

            XmlNode historyNode = convertedFile[@"vault"]["history"];
            DataRow dr;
            // Each child of history becomes one row, and each child must carry name, date, user,
            // actionString and version attributes.
            foreach (XmlNode node in historyNode.ChildNodes) {
                dr = dtHistory.NewRow();
                dr["Name"] = node.Attributes["name"].Value;
                // The date text is parsed with the current culture.
                dr["Date"] = DateTime.Parse(node.Attributes["date"].Value);
                dr["User"] = node.Attributes["user"].Value;
                dr["ActionType"] = node.Attributes["actionString"].Value;
                // The DataTable converts the version attribute text to the int column type.
                dr["Version"] = node.Attributes["version"].Value;
                if (node.Attributes["comment"] != null)
                {
                    // The column lookup falls back to ignoring case, so this fills the "comments"
                    // column. Without a comment attribute the cell stays DBNull.
                    dr["Comments"] = node.Attributes["comment"].Value;
                }
                
                dtHistory.Rows.Add(dr);   
            }
            

            // The raw XML is returned alongside the table filled through the out parameter.
            return returnResult;
        }

        public void SetWorkingFolder(string vaultDirectory, string localDirectory)
        {
            // Passes the repository folder and then the local folder as two quoted arguments.
            var parms = "setworkingfolder -host " + QuoteArgument(this._vaultHost) + " -user " + QuoteArgument(this._vaultUser) + " -password " + QuoteArgument(this._vaultUserPassword) + " -repository " + QuoteArgument(this._vaultRepository) + " " + QuoteArgument(vaultDirectory) + " " + QuoteArgument(localDirectory);

            var proc = new ProcessStartInfo(this._vaultCmd, parms);
            proc.UseShellExecute = false;
            proc.RedirectStandardOutput = true;
            var proc2 = Process.Start(proc);
            var returnResult = proc2.StandardOutput.ReadToEnd();
            this.VaultMessageValidator(returnResult);
        }

        public void UnsetWorkingFolder(string vaultDirectory)
        {
            var parms = "unsetworkingfolder -host " + QuoteArgument(this._vaultHost) + " -user " + QuoteArgument(this._vaultUser) + " -password " + QuoteArgument(this._vaultUserPassword) + " -repository " + QuoteArgument(this._vaultRepository) + " " + QuoteArgument(vaultDirectory);

            var proc = new ProcessStartInfo(this._vaultCmd, parms);
            proc.UseShellExecute = false;
            proc.RedirectStandardOutput = true;
            var proc2 = Process.Start(proc);
            var returnResult = proc2.StandardOutput.ReadToEnd();
            this.VaultMessageValidator(returnResult);
        }

        public void GetFileByVersion(int version, string itemName)
        {
            // The version number is inserted unquoted, as a plain integer.
            var parms = "getversion -host " + QuoteArgument(this._vaultHost) + " -user " + QuoteArgument(this._vaultUser) + " -password " + QuoteArgument(this._vaultUserPassword) + " -repository " + QuoteArgument(this._vaultRepository) + " " + version + " " + QuoteArgument(itemName);

            var proc = new ProcessStartInfo(this._vaultCmd, parms);
            proc.UseShellExecute = false;
            proc.RedirectStandardOutput = true;
            var proc2 = Process.Start(proc);
            var returnResult = proc2.StandardOutput.ReadToEnd();
            this.VaultMessageValidator(returnResult);
        }

        public void Checkout(string itemName, string merge)
        {
            // A null merge option defaults to "automatic".
            if (merge == null)
            {
                merge = "automatic";
            }
            var parms = "checkout -host " + QuoteArgument(this._vaultHost) + " -user " + QuoteArgument(this._vaultUser) + " -password " + QuoteArgument(this._vaultUserPassword) + " -repository " + QuoteArgument(this._vaultRepository) + " -merge " + QuoteArgument(merge) + " " + QuoteArgument(itemName);

            var proc = new ProcessStartInfo(this._vaultCmd, parms);
            proc.UseShellExecute = false;
            proc.RedirectStandardOutput = true;
            var proc2 = Process.Start(proc);
            var returnResult = proc2.StandardOutput.ReadToEnd();
            this.VaultMessageValidator(returnResult);
        }

        public void Checkin(string itemName, string comment)
        {
            // The comment is prefixed with a space, so even a null or empty comment yields a
            // non-empty argument. "-unchanged checkin" is passed as fixed text.
            var parms = "checkin -host " + QuoteArgument(this._vaultHost) + " -user " + QuoteArgument(this._vaultUser) + " -password " + QuoteArgument(this._vaultUserPassword) + " -repository " + QuoteArgument(this._vaultRepository) +
                " -unchanged checkin -comment " + QuoteArgument(" " + comment) + " " + QuoteArgument(itemName);

            var proc = new ProcessStartInfo(this._vaultCmd, parms);
            proc.UseShellExecute = false;
            proc.RedirectStandardOutput = true;
            var proc2 = Process.Start(proc);
            var returnResult = proc2.StandardOutput.ReadToEnd();
            this.VaultMessageValidator(returnResult);
        }

        public void Commit(string itemName, string comment)
        {
            // Uses the same options as Checkin, but with the commit command.
            var parms = "commit -host " + QuoteArgument(this._vaultHost) + " -user " + QuoteArgument(this._vaultUser) + " -password " + QuoteArgument(this._vaultUserPassword) + " -repository " + QuoteArgument(this._vaultRepository) +
                " -unchanged checkin -comment " + QuoteArgument(" " + comment) + " " + QuoteArgument(itemName);

            var proc = new ProcessStartInfo(this._vaultCmd, parms);
            proc.UseShellExecute = false;
            proc.RedirectStandardOutput = true;
            var proc2 = Process.Start(proc);
            var returnResult = proc2.StandardOutput.ReadToEnd();
            this.VaultMessageValidator(returnResult);
        }

        public void ListCheckouts()
        {
            // The checkout list is only checked for errors and then discarded.
            var parms = "listcheckouts -host " + QuoteArgument(this._vaultHost) + " -user " + QuoteArgument(this._vaultUser) + " -password " + QuoteArgument(this._vaultUserPassword) + " -repository " + QuoteArgument(this._vaultRepository);
                

            var proc = new ProcessStartInfo(this._vaultCmd, parms);
            proc.UseShellExecute = false;
            proc.RedirectStandardOutput = true;
            var proc2 = Process.Start(proc);
            var returnResult = proc2.StandardOutput.ReadToEnd();
            this.VaultMessageValidator(returnResult);
        }
    }
}
