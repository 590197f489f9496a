/*
 * Edits one occasion type and its email settings in a modal dialog. ShowAdd and ShowEdit both go
 * through ShowEditForm, which hands the occasion and its list to the dialog and then calls
 * AddBindings. AddBindings loads the settings stored under the occasion's ID and creates any that
 * are missing, with defaults. It then binds the name and checkbox and loads the other controls by
 * hand. On OK the name must be non-empty and unique before the occasion is saved and the unbound
 * controls are copied into the settings and saved. Cancel passes both the occasion and its
 * settings to Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
	public class OccasionTypeEdit : PmsForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Norvedex.Common.UI.Win.XTextBox txtOccasionName;
		private Norvedex.Common.UI.Win.XLabel lblOccasionName;
		private Norvedex.Common.UI.Win.XCheckBox cbSendAutoEmail;
		private Norvedex.Common.UI.Win.XLabel lblOccasionType;
		private Norvedex.Common.UI.Win.XRadioButton rbRecurring;
		private Norvedex.Common.UI.Win.XRadioButton rbUnique;
		private Norvedex.Common.UI.Win.XComboBox ddlTemplate;
		private Norvedex.Common.UI.Win.XLabel lblSendEmail;
		private Norvedex.Common.UI.Win.XLabel lblDays;
		private Norvedex.Common.UI.Win.XNumericUpDown updnDaysBeforeOccasion;
		private Norvedex.Common.UI.Win.XLabel lblUseTemplate;
		private Norvedex.Common.UI.Win.XLinkLabel linkManageTemplate;
		private Norvedex.Common.UI.Win.XButton btnOK;
		private Norvedex.Common.UI.Win.XButton btnCancel;

		/// <summary>
		/// The occasion being edited. ShowEditForm sets it before AddBindings, which reads its ID
		/// to find the settings.
		/// </summary>
		private MetaAttribute _occasion;
		/// <summary>
		/// The full occasion list. It is used only by btnOK_Click for the duplicate-name check.
		/// </summary>
		private MetaAttributeCollection _occasions;
		/// <summary>
		/// The settings for this occasion, keyed by category and then by setting name. AddBindings
		/// fills it, and every later handler reads it, so nothing here may run before AddBindings.
		/// </summary>
		private MetaAttributeCollection _occasionSettings;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.txtOccasionName = new Norvedex.Common.UI.Win.XTextBox();
            this.lblOccasionName = new Norvedex.Common.UI.Win.XLabel();
            this.cbSendAutoEmail = new Norvedex.Common.UI.Win.XCheckBox();
            this.lblOccasionType = new Norvedex.Common.UI.Win.XLabel();
            this.rbRecurring = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbUnique = new Norvedex.Common.UI.Win.XRadioButton();
            this.ddlTemplate = new Norvedex.Common.UI.Win.XComboBox();
            this.lblSendEmail = new Norvedex.Common.UI.Win.XLabel();
            this.lblDays = new Norvedex.Common.UI.Win.XLabel();
            this.updnDaysBeforeOccasion = new Norvedex.Common.UI.Win.XNumericUpDown();
            this.lblUseTemplate = new Norvedex.Common.UI.Win.XLabel();
            this.linkManageTemplate = new Norvedex.Common.UI.Win.XLinkLabel();
            this.btnOK = new Norvedex.Common.UI.Win.XButton();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnDaysBeforeOccasion)).BeginInit();
            this.SuspendLayout();
            // 
            // txtOccasionName
            // 
            this.txtOccasionName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOccasionName.Location = new System.Drawing.Point(96, 16);
            this.txtOccasionName.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.txtOccasionName.MaxLength = 300;
            this.txtOccasionName.Name = "txtOccasionName";
            this.txtOccasionName.Size = new System.Drawing.Size(291, 20);
            this.txtOccasionName.TabIndex = 1;
            this.ruleValidationProvider.SetValidateRules(this.txtOccasionName, true);
            // 
            // lblOccasionName
            // 
            this.lblOccasionName.AutoSize = true;
            this.lblOccasionName.Location = new System.Drawing.Point(9, 19);
            this.lblOccasionName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblOccasionName.Name = "lblOccasionName";
            this.lblOccasionName.Size = new System.Drawing.Size(84, 13);
            this.lblOccasionName.TabIndex = 0;
            this.lblOccasionName.Text = "Occasion name:";
            this.lblOccasionName.UseMnemonic = false;
            this.lblOccasionName.UseTransparentPainting = false;
            // 
            // cbSendAutoEmail
            // 
            this.cbSendAutoEmail.AutoSize = true;
            this.cbSendAutoEmail.Location = new System.Drawing.Point(12, 46);
            this.cbSendAutoEmail.Name = "cbSendAutoEmail";
            this.cbSendAutoEmail.Size = new System.Drawing.Size(347, 17);
            this.cbSendAutoEmail.TabIndex = 2;
            this.cbSendAutoEmail.Text = "Send an automatic email to guests marked with \"Marketing allowed\"";
            this.cbSendAutoEmail.UseVisualStyleBackColor = true;
            this.cbSendAutoEmail.CheckedChanged += new System.EventHandler(this.cbSendAutoEmail_CheckedChanged);
            // 
            // lblOccasionType
            // 
            this.lblOccasionType.AutoSize = true;
            this.lblOccasionType.Location = new System.Drawing.Point(30, 74);
            this.lblOccasionType.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblOccasionType.Name = "lblOccasionType";
            this.lblOccasionType.Size = new System.Drawing.Size(78, 13);
            this.lblOccasionType.TabIndex = 3;
            this.lblOccasionType.Text = "Occasion type:";
            this.lblOccasionType.UseMnemonic = false;
            this.lblOccasionType.UseTransparentPainting = false;
            // 
            // rbRecurring
            // 
            this.rbRecurring.AutoSize = true;
            this.rbRecurring.Location = new System.Drawing.Point(114, 72);
            this.rbRecurring.Name = "rbRecurring";
            this.rbRecurring.Size = new System.Drawing.Size(138, 17);
            this.rbRecurring.TabIndex = 4;
            this.rbRecurring.TabStop = true;
            this.rbRecurring.Text = "Recurring (e.g. birthday)";
            this.rbRecurring.UseVisualStyleBackColor = true;
            // 
            // rbUnique
            // 
            this.rbUnique.AutoSize = true;
            this.rbUnique.Location = new System.Drawing.Point(258, 72);
            this.rbUnique.Name = "rbUnique";
            this.rbUnique.Size = new System.Drawing.Size(129, 17);
            this.rbUnique.TabIndex = 5;
            this.rbUnique.TabStop = true;
            this.rbUnique.Text = "Unique (e.g. wedding)";
            this.rbUnique.UseVisualStyleBackColor = true;
            // 
            // ddlTemplate
            // 
            this.ddlTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlTemplate.FormattingEnabled = true;
            this.ddlTemplate.Location = new System.Drawing.Point(114, 121);
            this.ddlTemplate.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.ddlTemplate.Name = "ddlTemplate";
            this.ddlTemplate.Size = new System.Drawing.Size(174, 21);
            this.ddlTemplate.TabIndex = 10;
            this.ruleValidationProvider.SetValidateRules(this.ddlTemplate, true);
            // 
            // lblSendEmail
            // 
            this.lblSendEmail.AutoSize = true;
            this.lblSendEmail.Location = new System.Drawing.Point(30, 98);
            this.lblSendEmail.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblSendEmail.Name = "lblSendEmail";
            this.lblSendEmail.Size = new System.Drawing.Size(62, 13);
            this.lblSendEmail.TabIndex = 6;
            this.lblSendEmail.Text = "Send email:";
            this.lblSendEmail.UseMnemonic = false;
            this.lblSendEmail.UseTransparentPainting = false;
            // 
            // lblDays
            // 
            this.lblDays.AutoSize = true;
            this.lblDays.Location = new System.Drawing.Point(156, 98);
            this.lblDays.Margin = new System.Windows.Forms.Padding(15, 0, 3, 6);
            this.lblDays.Name = "lblDays";
            this.lblDays.Size = new System.Drawing.Size(132, 13);
            this.lblDays.TabIndex = 8;
            this.lblDays.Text = "day(s) before the occasion";
            this.lblDays.UseMnemonic = false;
            this.lblDays.UseTransparentPainting = false;
            // 
            // updnDaysBeforeOccasion
            // 
            this.updnDaysBeforeOccasion.Location = new System.Drawing.Point(114, 95);
            this.updnDaysBeforeOccasion.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.updnDaysBeforeOccasion.Name = "updnDaysBeforeOccasion";
            this.updnDaysBeforeOccasion.Size = new System.Drawing.Size(40, 20);
            this.updnDaysBeforeOccasion.TabIndex = 7;
            this.updnDaysBeforeOccasion.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblUseTemplate
            // 
            this.lblUseTemplate.AutoSize = true;
            this.lblUseTemplate.Location = new System.Drawing.Point(30, 124);
            this.lblUseTemplate.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblUseTemplate.Name = "lblUseTemplate";
            this.lblUseTemplate.Size = new System.Drawing.Size(76, 13);
            this.lblUseTemplate.TabIndex = 9;
            this.lblUseTemplate.Text = "Use Template:";
            this.lblUseTemplate.UseMnemonic = false;
            this.lblUseTemplate.UseTransparentPainting = false;
            // 
            // linkManageTemplate
            // 
            this.linkManageTemplate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.linkManageTemplate.AutoSize = true;
            this.linkManageTemplate.LinkArea = new System.Windows.Forms.LinkArea(0, 16);
            this.linkManageTemplate.Location = new System.Drawing.Point(294, 124);
            this.linkManageTemplate.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.linkManageTemplate.Name = "linkManageTemplate";
            this.linkManageTemplate.Size = new System.Drawing.Size(98, 13);
            this.linkManageTemplate.TabIndex = 11;
            this.linkManageTemplate.TabStop = true;
            this.linkManageTemplate.Text = "Manage Templates";
            this.linkManageTemplate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkManageTemplate_LinkClicked);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(231, 157);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(312, 157);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // OccasionTypeEdit
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(401, 191);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.linkManageTemplate);
            this.Controls.Add(this.lblUseTemplate);
            this.Controls.Add(this.lblDays);
            this.Controls.Add(this.updnDaysBeforeOccasion);
            this.Controls.Add(this.lblSendEmail);
            this.Controls.Add(this.ddlTemplate);
            this.Controls.Add(this.rbRecurring);
            this.Controls.Add(this.rbUnique);
            this.Controls.Add(this.lblOccasionType);
            this.Controls.Add(this.cbSendAutoEmail);
            this.Controls.Add(this.txtOccasionName);
            this.Controls.Add(this.lblOccasionName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OccasionTypeEdit";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.TabThroughChildren);
            this.Text = "Title assigned dynamically (Add or Edit)";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnDaysBeforeOccasion)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public OccasionTypeEdit()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		#region static methods

		/// <summary>
		/// Edits an existing occasion. Passing false for isAdd gives the form its edit-mode title.
		/// </summary>
		public static DialogResult ShowEdit(MetaAttributeCollection occasions, MetaAttribute occasion, Control owner)
		{
			return ShowEditForm(occasions, occasion, false, owner);
		}

		public static DialogResult ShowAdd(MetaAttributeCollection occasions, Control owner)
		{
			// The new occasion is added to the collection before the dialog opens. Cancel must
			// undo it through btnCancel_Click.
			MetaAttribute newOccasion = occasions.AddNew(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.OccasionType.ToString());
			return ShowEditForm(occasions, newOccasion, true, owner);
		}

		/// <summary>
		/// Shows the dialog modally and returns its result. _occasion and _occasions must be set
		/// before AddBindings, which reads both the occasion and its ID.
		/// </summary>
		private static DialogResult ShowEditForm(MetaAttributeCollection occasions, MetaAttribute occasion, bool isAdd, Control owner)
		{
			owner.Cursor = Cursors.WaitCursor;
			DialogResult result;
			using (OccasionTypeEdit dialog = new OccasionTypeEdit())
			{
				dialog._occasion = occasion;
				dialog._occasions = occasions;
				dialog.AddBindings();
				dialog.Text = GenerateFormTitle(isAdd, "Occasion", "");

				result = dialog.ShowDialog(owner);

				// If the occasion is invalid after OK, the dialog is shown again with fresh
				// bindings. The caller still gets Cancel, whatever the second showing returns.
				if (result == DialogResult.OK && !occasion.IsValid)
				{
					ShowMessage(owner, "Can't save this occasion because some data is invalid.");
					// The old bindings are cleared first because WinForms does not accept a second
					// binding on the same control property.
					dialog.txtOccasionName.DataBindings.Clear();
					dialog.cbSendAutoEmail.DataBindings.Clear();
					dialog.AddBindings();
					dialog.ShowDialog(owner);
					result = DialogResult.Cancel;
				}
			}
			// The cursor is restored only when no exception leaves the dialog early.
			owner.Cursor = Cursors.Default;
			return result;
		}

		#endregion


		#region page processing methods

		/// <summary>
		/// The order matters here. The settings are loaded, then the missing ones are created, and
		/// only then are they indexed by name. A missing setting would make the lookups below fail.
		/// </summary>
		private void AddBindings()
		{
			// occasion name
			DefaultBind(txtOccasionName, _occasion, "StringValue");

			// occasion settings
			_occasionSettings = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token,
				MetaCategory.OccasionTypeSettings, _occasion.ID));

			// The lookups below index each setting by name without checking, so they rely on this
			// call.
			CreateMissingMetaAttributesForOccasion();

			DefaultBind(cbSendAutoEmail,
				_occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings][OccasionTypeSetting.SendAutoEmail.ToString()], "BoolValue");

			// The radio buttons and the day count are not data-bound. They are loaded here and
			// written back by hand in btnOK_Click.
			rbRecurring.Checked = _occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings][OccasionTypeSetting.IsRecurring.ToString()].BoolValue;
			rbUnique.Checked = !rbRecurring.Checked;

			// The stored count must fall within the spinner's range of 0 to 90. A NumericUpDown
			// rejects a Value outside its Minimum and Maximum.
			updnDaysBeforeOccasion.Value = _occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings]
				[OccasionTypeSetting.Email1_DaysBeforeOccasion.ToString()].NumberValueInt;
			
			BindTemplates();
			// This call runs the handler directly so that the enabled state matches the bound
			// checkbox value when the dialog opens.
			cbSendAutoEmail_CheckedChanged(null, null);
		}

		/// <summary>
		/// Fills the template drop-down with the distinct names of scheduled customer document
		/// templates and selects the stored name. This reads _occasionSettings, so it runs only
		/// after AddBindings has loaded it.
		/// </summary>
		private void BindTemplates()
		{
			TemplateCollection templates = TemplateCollection.Get(Session.State.Token, TemplateType.Document_CustomerScheduled, null, false);
			List<string> templateNames = new List<string>();
			foreach (Template template in templates)
			{
				// Templates can share a name, so the list keeps each name once, in first-seen
				// order. The setting stores only the name.
				if (!templateNames.Contains(template.Name))
				{
					templateNames.Add(template.Name);
				}
			}
			// Assigning DataSource replaces the previous list, so a rebuild after managing
			// templates does not duplicate entries.
			ddlTemplate.DataSource = templateNames;
			int idx = templateNames.IndexOf(_occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings][OccasionTypeSetting.Email1_Template.ToString()].StringValue);
			// A stored template name that is not in the list gives -1 and falls back to the first
			// entry. An index of 0 also lands on 0.
			ddlTemplate.SelectedIndex = (idx > 0) ? idx : 0;
		}

		/// <summary>
		/// Makes sure the four settings exist, with the defaults false, false, 1 day and
		/// "Standard". For example, an occasion that has only IsRecurring stored gets the other
		/// three added here.
		/// </summary>
		private void CreateMissingMetaAttributesForOccasion()
		{
			// The first test also covers an empty map and a missing category. After that test the
			// category exists, so the later checks can index it directly.
			if (_occasionSettings.ByCategoryByName.Count == 0 ||
				!_occasionSettings.ByCategoryByName.ContainsKey(MetaCategory.OccasionTypeSettings) ||
				!_occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings].ContainsKey(OccasionTypeSetting.SendAutoEmail.ToString()))
			{
				_occasionSettings.AddNew(Session.State.Token, MetaCategory.OccasionTypeSettings, OccasionTypeSetting.SendAutoEmail.ToString());
				_occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings][OccasionTypeSetting.SendAutoEmail.ToString()].BoolValue = false;
			}
			
			if (!_occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings].ContainsKey(OccasionTypeSetting.IsRecurring.ToString()))
			{
				_occasionSettings.AddNew(Session.State.Token, MetaCategory.OccasionTypeSettings, OccasionTypeSetting.IsRecurring.ToString());
				_occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings][OccasionTypeSetting.IsRecurring.ToString()].BoolValue = false;
			}
			
			if (!_occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings].ContainsKey(OccasionTypeSetting.Email1_DaysBeforeOccasion.ToString()))
			{
				_occasionSettings.AddNew(Session.State.Token, MetaCategory.OccasionTypeSettings, OccasionTypeSetting.Email1_DaysBeforeOccasion.ToString());
				// The default of 1 day matches the spinner's initial value. The spinner accepts 0
				// to 90.
				_occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings][OccasionTypeSetting.Email1_DaysBeforeOccasion.ToString()].NumberValue = 1;
			}
			
			// If "Standard" is not among the template names, BindTemplates selects the first entry
			// instead.
			if (!_occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings].ContainsKey(OccasionTypeSetting.Email1_Template.ToString()))
			{
				_occasionSettings.AddNew(Session.State.Token, MetaCategory.OccasionTypeSettings, OccasionTypeSetting.Email1_Template.ToString());
				_occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings][OccasionTypeSetting.Email1_Template.ToString()].StringValue = "Standard";
			}

			// Every setting, new or loaded, is stamped with the occasion's ID so it saves against
			// this occasion. For an added occasion that is the ID of the record created in
			// ShowAdd.
			foreach (MetaAttribute occasionSetting in _occasionSettings)
			{
				occasionSetting.RecordID = _occasion.ID;
			}
		}

		#endregion


		#region event handlers

		private void linkManageTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// ShowDialog blocks, so the list is rebuilt only after the template manager closes.
			new ManageTemplates().ShowDialog("Scheduled Occasion Emails", TemplateType.Document_CustomerScheduled);
			// The list is rebuilt after templates are managed, so added or renamed templates
			// appear.
			BindTemplates();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Because of the Trim call, a name made only of spaces counts as empty.
			if (string.IsNullOrEmpty(txtOccasionName.Text.Trim()))
			{
				ShowMessage("You must enter a name for this occasion type.");
				txtOccasionName.Focus();
				// btnOK carries DialogResult.OK. Resetting it to None keeps the dialog open so the
				// name can be corrected.
				DialogResult = DialogResult.None;
				return;
			}
			
			// This loop runs once for each occasion in the list, including one just added by
			// ShowAdd. The ID comparison keeps the edited occasion from clashing with itself.
			foreach (MetaAttribute occasion in _occasions)
			{
				// The name check ignores case and surrounding spaces and skips the occasion being
				// edited. For example, " Birthday " clashes with another occasion named
				// "BIRTHDAY".
				if (occasion.ID != _occasion.ID && occasion.StringValue.ToUpper() == txtOccasionName.Text.Trim().ToUpper())
				{
					ShowMessage("There is already an occasion on the list called '" + txtOccasionName.Text.Trim() + "'. " +
						"Please give this occasion a unique name.");
					txtOccasionName.Focus();
					DialogResult = DialogResult.None;
					return;
				}
			}
			Save(_occasion);
			// Save may reset DialogResult. The settings are copied from the controls and saved
			// only while the result is still OK.
			if (DialogResult == DialogResult.OK)
			{
				// The setting stores the selected template name as text, not an index.
				_occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings][OccasionTypeSetting.Email1_Template.ToString()].StringValue = ddlTemplate.Text;
				_occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings][OccasionTypeSetting.IsRecurring.ToString()].BoolValue = rbRecurring.Checked;
				// The spinner's decimal value is stored as the day count. AddBindings reads it
				// back through NumberValueInt.
				_occasionSettings.ByCategoryByName[MetaCategory.OccasionTypeSettings][OccasionTypeSetting.Email1_DaysBeforeOccasion.ToString()].NumberValue = updnDaysBeforeOccasion.Value;
				Save(_occasionSettings);
				_occasionSettings.Save();
			}
		}

		/// <summary>
		/// Pressing Escape also runs this handler, because btnCancel is the form's CancelButton.
		/// The button's DialogResult then closes the dialog.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			// The occasion is cancelled before its settings. This includes settings that
			// CreateMissingMetaAttributesForOccasion created for this showing.
			Cancel(_occasion);
			Cancel(_occasionSettings);
		}

		/// <summary>
		/// AddBindings calls this with null arguments, so it must not use sender or e.
		/// </summary>
		private void cbSendAutoEmail_CheckedChanged(object sender, EventArgs e)
		{
			// The template, day count, occasion type and template link are usable only while
			// automatic email is enabled.
			ddlTemplate.Enabled = updnDaysBeforeOccasion.Enabled = rbUnique.Enabled = rbRecurring.Enabled = linkManageTemplate.Enabled = cbSendAutoEmail.Checked;
		}

		#endregion
	}
}
