using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net.Mail;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using UserSettings = Norvedex.Pms.Business.Settings.User;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>
    /// Base of the client's forms. It adds the product's message boxes, the edit-dialog protocol
    /// (Save validates the object and closes with OK, Cancel closes with Cancel; the callers apply,
    /// roll back and persist), per-user window positions and form defaults, long operations and
    /// help by HelpMapId.
    /// </summary>
    public class PmsForm : XForm
    {
        private const string ProductTitle = "MelleRix GT";
        private const string HelpFile = "MelleRix.chm";

        private UserSettings _positionsUser;
        private string _positionsSetting;
        private string _storedPositions;

        public PmsForm()
        {
            if (!IsReallyDesignMode)
                helpProvider.HelpNamespace = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HelpFile);
        }

        /// <summary>A fixed minimum and maximum size grow with the controls when they are scaled to the font, as Windows scales
        /// them (Mono scales the controls, not the limits).</summary>
        protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
        {
            MaximumSize = new System.Drawing.Size((int)(MaximumSize.Width * factor.Width), (int)(MaximumSize.Height * factor.Height));
            MinimumSize = new System.Drawing.Size((int)(MinimumSize.Width * factor.Width), (int)(MinimumSize.Height * factor.Height));
            base.ScaleControl(factor, specified);
        }

        /// <summary>False while the client runs; true in the forms designer.</summary>
        public new bool IsReallyDesignMode
        {
            get { return XForm.IsReallyDesignMode; }
        }

        #region Message boxes

        public static void ShowMessage(IWin32Window owner, string message)
        {
            MessageBox.Show(owner, message, ProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowMessage(string message)
        {
            ShowMessage(this, message);
        }

        public static void ShowError(IWin32Window owner, string title, string message)
        {
            MessageBox.Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowError(string title, string message)
        {
            ShowError(this, title, message);
        }

        public static DialogResult ShowDefaultOKCancelWarning(IWin32Window owner, string title, string message)
        {
            return MessageBox.Show(owner, message, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }

        public DialogResult ShowDefaultOKCancelWarning(string title, string message)
        {
            return ShowDefaultOKCancelWarning(this, title, message);
        }

        public static DialogResult ShowDefaultYesNoWarning(IWin32Window owner, string title, string message)
        {
            return MessageBox.Show(owner, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }

        public DialogResult ShowDefaultYesNoWarning(string title, string message)
        {
            return ShowDefaultYesNoWarning(this, title, message);
        }

        /// <summary>Yes/No with No as the default answer.</summary>
        public DialogResult ShowDefaultNoYesWarning(string title, string message)
        {
            return MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
        }

        public DialogResult ShowDefaultDeleteConfirmation(string itemName)
        {
            return ShowDeleteConfirmation(string.Format("Are you sure you want to delete the selected {0}?", (itemName ?? "item").ToLower()), "Confirm Delete");
        }

        /// <summary>Yes/No, No being the default, so a stray Enter deletes nothing.</summary>
        public DialogResult ShowDeleteConfirmation(string message, string title)
        {
            return MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }

        public void ShowFormValidationError(string message)
        {
            MessageBox.Show(this, message, "Invalid Data", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>"Add Room Type", or "Edit Room Type - Deluxe" (without the name when it is empty).</summary>
        public static string GenerateFormTitle(bool isNew, string entityName, string name)
        {
            if (isNew)
                return "Add " + entityName;
            return "Edit " + entityName + (string.IsNullOrEmpty(name) ? "" : " - " + name);
        }

        #endregion

        #region Save and cancel

        /// <summary>Closes the dialog with OK.</summary>
        public DialogResult Save()
        {
            DialogResult = DialogResult.OK;
            return DialogResult;
        }

        /// <summary>
        /// Closes with OK when the object keeps its rules; otherwise shows the broken rules and keeps
        /// the dialog open (None). Nothing is written here: the caller applies and saves.
        /// </summary>
        public DialogResult Save(BusinessBase item)
        {
            return item.IsValid ? Save() : Invalid(item.BrokenRulesString);
        }

        public DialogResult Save(BusinessCollectionBase items)
        {
            if (items.IsValid)
                return Save();
            foreach (object child in (IEnumerable)items)
            {
                BusinessBase item = child as BusinessBase;
                if (item != null && !item.IsValid)
                    return Invalid(item.BrokenRulesString);
            }
            return Invalid("Some of the data is invalid.");
        }

        private DialogResult Invalid(string brokenRules)
        {
            ShowFormValidationError(brokenRules);
            DialogResult = DialogResult.None;
            return DialogResult.None;
        }

        /// <summary>Closes the dialog with Cancel; the caller rolls the edit back.</summary>
        public void Cancel()
        {
            DialogResult = DialogResult.Cancel;
        }

        public void Cancel(BusinessBase item)
        {
            Cancel();
        }

        public void Cancel(BusinessCollectionBase items)
        {
            Cancel();
        }

        /// <summary>
        /// Hands a collection that shared code (such as DeleteEntityFromGrid) replaced by its saved
        /// copy back to the form, which keeps it in the field it came from.
        /// </summary>
        protected virtual void SetCollection(BusinessCollectionBase collection)
        {
        }

        /// <summary>
        /// Removes the entities of the grid's selected rows (found by the ID in idColumnName) from the
        /// collection and saves it. With an entity name the user is asked first. The saved collection
        /// goes to SetCollection and is bound to the grid. False when nothing was deleted.
        /// </summary>
        public bool DeleteEntityFromGrid<T>(PmsDataGridView grid, string idColumnName, PmsBusinessCollectionBase<T> collection, string entityName = null)
            where T : PmsBusinessBase<T>
        {
            if (grid.SelectedRows.Count == 0)
                return false;
            if (entityName != null && ShowDefaultDeleteConfirmation(entityName) != DialogResult.Yes)
                return false;

            grid.BeginEdit();
            try
            {
                foreach (DataGridViewRow row in grid.SelectedRows)
                {
                    T entity = collection.GetByID(Convert.ToDouble(row.Cells[idColumnName].Value));
                    if (entity != null)
                        collection.Remove(entity);
                }
                BusinessCollectionBase saved = null;
                BeginLongOperation(delegate { saved = collection.Save(); });
                SetCollection(saved);
                grid.DataSource = saved;
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("Delete failed", ex);
                ShowError("Delete failed", ex.Message);
                return false;
            }
            finally
            {
                grid.ApplyEdit();
            }
        }

        #endregion

        #region Validation helpers

        public static void ValidateDecimalText(object sender, CancelEventArgs e)
        {
            ValidateDecimalText(sender, e, false);
        }

        /// <summary>A Validating handler for amount boxes: the text must be a number (currency
        /// symbols allowed), negative only when allowed; the form's error provider marks a bad one.</summary>
        public static void ValidateDecimalText(object sender, CancelEventArgs e, bool allowNegative)
        {
            Control box = (Control)sender;
            decimal value;
            bool valid = decimal.TryParse(box.Text.Trim(), NumberStyles.Currency, CultureInfo.CurrentCulture, out value)
                         && (allowNegative || value >= 0);
            e.Cancel = !valid;
            PmsForm form = box.FindForm() as PmsForm;
            if (form != null)
                form.errorProvider.SetError(box, valid ? "" : (allowNegative ? "Please enter an amount." : "Please enter an amount of zero or more."));
        }

        public bool ValidateEmail(TextBox box)
        {
            if (Lib.ValidateEmail(box.Text.Trim()))
                return true;
            ShowFormValidationError("Please enter a valid email address.");
            box.Focus();
            return false;
        }

        /// <summary>The text must be an absolute http or https address.</summary>
        public bool ValidateUrl(TextBox box, string message)
        {
            Uri uri;
            if (Uri.TryCreate(box.Text.Trim(), UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                return true;
            ShowFormValidationError(message ?? "Please enter a valid web address, such as http://www.example.com.");
            box.Focus();
            return false;
        }

        /// <summary>Shows the message and keeps the dialog open when the condition holds.</summary>
        public bool CheckForError(bool condition, string message)
        {
            if (!condition)
                return false;
            ShowFormValidationError(message);
            DialogResult = DialogResult.None;
            return true;
        }

        /// <summary>Mail can be sent when the server's mail settings read and the company has an
        /// address to send from.</summary>
        public bool ValidateEmailConfiguration(State state)
        {
            try
            {
                if (state.Server.EmailDeliveryInfo != null && !string.IsNullOrEmpty(state.Company.Email))
                    return true;
            }
            catch (Norvedex.Pms.Business.Settings.Server.ServerEmailNotConfiguredException ex)
            {
                Log.Error("Email is not configured", ex);
            }
            ShowError("Email Not Configured", "Email cannot be sent until the outgoing mail settings and the property's email address are entered in the settings.");
            return false;
        }

        public void HandleEmailException(State state, Exception ex)
        {
            Log.Error("Sending email failed", ex);
            if (ex is Norvedex.Pms.Business.Settings.Server.ServerEmailNotConfiguredException)
                ValidateEmailConfiguration(state);
            else if (ex is SmtpException)
                ShowError("Email Not Sent", "The mail server did not accept the email. Please check the email settings.\n\n" + ex.Message);
            else
                ShowError("Email Not Sent", ex.Message);
        }

        #endregion

        public void BindComboBox(XComboBox combo, string displayMember, string valueMember, object dataSource)
        {
            combo.DisplayMember = displayMember;
            combo.ValueMember = valueMember;
            combo.DataSource = dataSource;
        }

        #region Long operations

        /// <summary>Runs the work on its own thread and waits, showing a wait window.</summary>
        public void BeginLongOperation(ThreadStart action)
        {
            new LongOperation(this, action, true);
        }

        /// <summary>Runs the work on the GUI thread under the wait cursor, so it may use controls.</summary>
        public void BeginLongGuiOperation(ThreadStart action)
        {
            new LongOperation(this, action, false);
        }

        /// <summary>
        /// Runs report work like BeginLongOperation, but the user may stop waiting. True means the
        /// user did, and the work is left running: its results must not be read.
        /// </summary>
        public bool BeginLongReportOperation(ThreadStart action)
        {
            return new LongOperation(this, action, true, "Report", "Generating the report...", true).Abandoned;
        }

        #endregion

        #region Positions and form defaults

        /// <summary>
        /// Restores the layout stored under the setting name for the user (window state, size and
        /// location, and the persisted grids'), and stores it again when the form closes.
        /// </summary>
        public void LoadFormPositions(string settingName, UserSettings user)
        {
            _positionsSetting = settingName;
            _positionsUser = user;
            if (user != null)
                _storedPositions = FormUtils.LoadPositions(controlPositionProvider, user, settingName);
        }

        /// <summary>Stores the layout now, for a form that is not going to close normally.</summary>
        public void ForcePositionSettingToSave()
        {
            if (_positionsUser != null)
                _storedPositions = FormUtils.SavePositions(controlPositionProvider, _positionsUser, _positionsSetting, _storedPositions);
        }

        /// <summary>The choices to offer again next time the form opens; null keeps none.</summary>
        public virtual SerializableDictionary getFormDefaults()
        {
            return null;
        }

        /// <summary>Applies the choices getFormDefaults returned last time.</summary>
        public virtual void setFormDefaults(SerializableDictionary defaults)
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_positionsUser != null)
            {
                SerializableDictionary defaults = FormUtils.LoadDictionarySetting(_positionsUser, FormUtils.FormDefaultName(Name));
                if (defaults != null)
                    setFormDefaults(defaults);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (_positionsUser != null)
            {
                try
                {
                    FormUtils.UpdateDictionarySetting(_positionsUser, FormUtils.FormDefaultName(Name), getFormDefaults());
                    ForcePositionSettingToSave();
                }
                catch (Exception ex)
                {
                    // Losing a layout is no reason to stop the form closing.
                    Log.Error("Could not store the form settings of " + Name, ex);
                }
            }
            base.OnFormClosed(e);
        }

        #endregion

        #region Help

        /// <summary>The help topic of the form: the HelpMapId member named after its class, if any.</summary>
        public virtual HelpMapId HelpMapId
        {
            get
            {
                if (Enum.IsDefined(typeof(HelpMapId), GetType().Name))
                    return (HelpMapId)Enum.Parse(typeof(HelpMapId), GetType().Name);
                return HelpMapId.Undefined;
            }
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            HelpMapId topic = HelpMapId;
            if (topic != HelpMapId.Undefined)
            {
                helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
                helpProvider.SetHelpKeyword(this, ((int)topic).ToString());
            }
            base.OnHelpRequested(hevent);
        }

        #endregion
    }
}
