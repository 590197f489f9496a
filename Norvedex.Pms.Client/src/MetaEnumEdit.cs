/*
 * A dialog for one enumerator type's meta attributes, working in one of two modes. Edit mode lets
 * the user add, rename and delete entries; select mode lets the user tick several entries.
 * ShowMetaEnumEdit and ShowMetaEnumSelect build the form, show it, then apply and save the
 * collection on OK or cancel its edits otherwise. Enums must be set before SelectedValues, because
 * the checked list is filled only when the collection is assigned. AllowEdit must be set to false
 * before SelectedValues as well, because that setter only ticks items in select mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
	public class MetaEnumEdit : PmsForm
	{
		#region Constructor

		/// <summary>
		/// Restores saved control positions from the user's settings, then gives the editable list
		/// the focus.
		/// </summary>
		public MetaEnumEdit()
		{
			InitializeComponent();
			// Load positions
			LoadFormPositions("MetaEnumEditPositions", Session.UserSettings);
			listEnums.Select();
		}

		#endregion

		#region Data Members

		/// <summary>
		/// The collection shown in both lists; it is assigned through Enums, which also builds the
		/// bindings.
		/// </summary>
		MetaAttributeCollection _maValues;
		/// <summary>
		/// Picks the separate occasion-type dialog path, and supplies the dialog titles and the
		/// help lookup key.
		/// </summary>
		EnumeratorType _enumType;

		private IContainer components;
		private XListBox listEnums;
		private XButton btnCancel;
		private XButton btnOK;
		private AddEditDeletePanel toolbarAddEdDel;
		private XCheckedListBox listEnumsCheck;

		#endregion

		#region	Methods
		/// <summary>
		/// Both lists take the same items, but the checked list is filled by copying, not binding.
		/// Entries added to the collection later appear only in listEnums.
		/// </summary>
		private void AddBindings()
		{
			listEnums.DisplayMember = "StringValue";
			listEnums.ValueMember = "ID";
			listEnums.DataSource = _maValues;

			foreach (MetaAttribute attribute in _maValues)
			{
				listEnumsCheck.Items.Add(attribute, CheckState.Unchecked);
			}

			this.toolbarAddEdDel.DataBindings.Add("EditEnabled", listEnums, "HasSingleSelectedItem");
			this.toolbarAddEdDel.DataBindings.Add("DeleteEnabled", listEnums, "HasSelectedItems");
			
			this.listEnums.ContextMenuStrip = toolbarAddEdDel.DerivedContextMenuStrip;
		}

		#endregion

		#region Event Handlers

		private void _okBtn_Click(object sender, EventArgs e)
		{
			Save(_maValues);
		}
		private void _cancelBtn_Click(object sender, EventArgs e)
		{
			Cancel(_maValues);
		}

		/// <summary>
		/// Any close without an OK result, including the window's close box, runs Cancel on the
		/// collection.
		/// </summary>
		private void MetaEnumEdit_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult != DialogResult.OK)
				Cancel(_maValues);
		}

		/// <summary>
		/// Occasion types are added in their own dialog inside a nested edit level that is applied
		/// on OK and cancelled otherwise. Other types get a name from an input box checked by
		/// ValidateMetaEnum, tagged with the Enumerators category and the type's name.
		/// </summary>
		private void _addEdDel_AddClick(object sender, EventArgs e)
		{
			if (_enumType == EnumeratorType.OccasionType)
			{
				listEnums.BeginEdit();
				_maValues.BeginEdit();
				if (OccasionTypeEdit.ShowAdd(_maValues, this) == DialogResult.OK)
				{
					listEnums.ApplyEdit();
					_maValues.ApplyEdit();
				}
				else
				{
					_maValues.CancelEdit();
				}
				return;
			}

			InputBoxResult result = XInputBox.Show(this, Messages.Name, "Add " + NameAttribute.GetValue(_enumType), null, ValidateMetaEnum, 100);
			if (result.OK)
			{
				listEnums.BeginEdit();

				MetaAttribute metaEnum = _maValues.AddNew(Session.State.Token);
				metaEnum.Category = MetaCategory.Enumerators.ToString();
				metaEnum.Name = _enumType.ToString();
				metaEnum.StringValue = result.Text.Trim();
				listEnums.ApplyEdit();
			}
		}

		/// <summary>
		/// Return is passed on to the list handler only while one of the two lists has the focus.
		/// </summary>
		private void MetaEnumEdit_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				if (listEnums.Focused || listEnumsCheck.Focused)
				{
					this.listEnums_KeyDown(sender, e);
				}
			}
		}

		/// <summary>
		/// With a selection, Return edits the entry in edit mode or calls Save in select mode;
		/// Handled stops any further handling of the key.
		/// </summary>
		private void listEnums_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				if (listEnums.SelectedItems.Count > 0 || listEnumsCheck.SelectedItems.Count > 0)
				{
					e.Handled = true;
					if (AllowEdit)
						EditMetaEnum();
					else
						Save(_maValues);
				}
			}
		}

		private void listEnums_DoubleClick(object sender, EventArgs e)
		{
			if (listEnums.SelectedItems.Count > 0 || listEnumsCheck.SelectedItems.Count > 0)
			{
				if (AllowEdit)
					EditMetaEnum();
				else
					Save(_maValues);
			}
		}

		private void _addEdDel_EditClick(object sender, EventArgs e)
		{
			EditMetaEnum();
		}

		/// <summary>
		/// Acts on listEnums.SelectedItem. The input box starts with the current text, and because
		/// validation checks every entry, including this one, resubmitting the same name in any
		/// letter case is reported as a duplicate.
		/// </summary>
		private void EditMetaEnum()
		{
			MetaAttribute processedMetaAttribute = (MetaAttribute)listEnums.SelectedItem;

			if (_enumType == EnumeratorType.OccasionType)
			{
				_maValues.BeginEdit();
				if (OccasionTypeEdit.ShowEdit(_maValues, processedMetaAttribute, this) == DialogResult.OK)
				{
					_maValues.ApplyEdit();
				}
				else
				{
					_maValues.CancelEdit();
				}
				return;
			}

			InputBoxResult result = XInputBox.Show(this, Messages.Name, "Edit " + NameAttribute.GetValue(_enumType), processedMetaAttribute.StringValue, ValidateMetaEnum, 100);
			if (result.OK)
			{
				listEnums.BeginEdit();
				processedMetaAttribute.StringValue = result.Text.Trim();
				listEnums.ApplyEdit();
			}
		}

		/// <summary>
		/// Removes only SelectedItem, even when several items are selected, and only after the user
		/// confirms.
		/// </summary>
		private void _addEdDel_DeleteClick(object sender, EventArgs e)
		{
			if (listEnums.SelectedValue != null)
			{
				if (ShowDefaultDeleteConfirmation(NameAttribute.GetValue(_enumType)) == DialogResult.Yes)
				{
					listEnums.BeginEdit();
					_maValues.BeginEdit();
					_maValues.Remove((MetaAttribute)listEnums.SelectedItem);
					_maValues.ApplyEdit();
					listEnums.ApplyEdit();
				}
			}
		}

		/// <summary>
		/// The message is cleared first so an earlier error does not carry over. A whitespace-only
		/// name gets NameRequired. Otherwise the trimmed text is compared without regard to case,
		/// so " red " matches an existing "Red" and gets DuplicateNameFound. Cancel is set whenever
		/// a message remains.
		/// </summary>
		private void ValidateMetaEnum(object sender, InputBoxValidatingArgs args)
		{
			args.Message = "";

			if (string.IsNullOrWhiteSpace(args.Text))
			{
				args.Message = Messages.NameRequired;
			}
			else
			{
				foreach (MetaAttribute enumValue in _maValues)
				{
					if (enumValue.StringValue.ToUpper() == args.Text.Trim().ToUpper())
					{
						args.Message = Messages.DuplicateNameFound;
						break;
					}
				}
			}
			args.Cancel = string.IsNullOrEmpty(args.Message) == false;
		}

		/// <summary>
		/// The checked list has no DisplayMember, so each MetaAttribute is shown by its StringValue
		/// here.
		/// </summary>
		private void listEnumsCheck_Format(object sender, ListControlConvertEventArgs e)
		{
			MetaAttribute attribute = e.ListItem as MetaAttribute;
			if (attribute != null)
			{
				e.Value = attribute.StringValue;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Assigning the same instance again does nothing; a different instance runs AddBindings.
		/// </summary>
		public MetaAttributeCollection Enums
		{
			get
			{
				return _maValues;
			}
			set
			{
				if (_maValues != value)
				{
					_maValues = value;
					AddBindings();
				}
			}
		}

		public EnumeratorType EnumType
		{
			get { return _enumType; }
			set { _enumType = value; }
		}

		/// <summary>
		/// The mode is read from listEnums' visibility. Setting true changes nothing, so edit mode
		/// is simply the designer's default layout.
		/// </summary>
		public bool AllowEdit
		{
			get
			{
				return listEnums.Visible;
			}
			set
			{
				if (value == false)
				{
					listEnums.Visible = false;
					toolbarAddEdDel.Visible = false;
					listEnumsCheck.Visible = true;
				}
			}
		}

		/// <summary>
		/// Reads StringValue from the checked items in select mode, or from the selected items in
		/// edit mode. The setter uses FindString, which matches the first item beginning with the
		/// given text without regard to case, and skips values it cannot find.
		/// </summary>
		public IList<string> SelectedValues
		{
			get
			{
				List<string> selectedValues = new List<string>();
				if (AllowEdit == false)
				{
					for (int i = 0; i < listEnumsCheck.CheckedItems.Count; i++)
					{
						selectedValues.Add(((MetaAttribute)listEnumsCheck.CheckedItems[i]).StringValue);
					}
				}
				else
				{
					for (int i = 0; i < listEnums.SelectedItems.Count; i++)
					{
						selectedValues.Add(((MetaAttribute)listEnums.SelectedItems[i]).StringValue);
					}
				}
				return selectedValues;
			}
			set
			{
				if (AllowEdit == false)
				{
					foreach (string selectedItem in value)
					{
						int index = listEnumsCheck.FindString(selectedItem);
						if (index >= 0)
							listEnumsCheck.SetItemCheckState(index, CheckState.Checked);
					}
				}
			}
		}

		/// <summary>
		/// Because this object's name doesn't fit the normal convention,
		/// (XXXXEdit), we have to hard-code an exception to ensure that
		/// we get the proper HELP documentation when pressing F1.
		/// </summary>
		public override Norvedex.Pms.Business.HelpMapId HelpMapId
		{
			// With Name "MetaEnumEdit" and type OccasionType, this looks for a HelpMapId member
			// named "MetaEnumEditOccasionType" and falls back to the base id.
			get 
			{
				//	attempt to answer normally
				if (Enum.IsDefined(typeof(HelpMapId), this.Name + this._enumType.ToString()))
					return (HelpMapId)(Enum.Parse(typeof(HelpMapId), this.Name + _enumType.ToString()));
				return base.HelpMapId; 
			}
		}
		#endregion

		#region Access Methods

		/// <summary>
		/// Returns the item selected when OK closed the dialog, or null after cancel. On OK, enums
		/// is replaced through the ref parameter by the collection returned from Save.
		/// </summary>
		public static object ShowMetaEnumEdit(ref MetaAttributeCollection enums, Control owner, EnumeratorType enumType)
		{
			enums.BeginEdit();
			using (MetaEnumEdit editForm = new MetaEnumEdit())
			{
				owner.Cursor = Cursors.WaitCursor;
				editForm.Enums = enums;
				editForm.EnumType = enumType;
				editForm.AllowEdit = true;
				editForm.Text = "Edit " + NameAttribute.GetValue(enumType);
				// Clears any selection so no entry starts highlighted.
				editForm.listEnums.SelectedItem = null;
				DialogResult result = editForm.ShowDialog(owner);
				if (result == DialogResult.OK)
				{
					editForm.Enums.ApplyEdit();
					enums = (MetaAttributeCollection)editForm.Enums.Save();
				}
				else
				{
					enums.CancelEdit();
					owner.Cursor = Cursors.Default;
					return null;
				}

				owner.Cursor = Cursors.Default;
				return editForm.listEnums.SelectedItem;
			}
		}

		/// <summary>
		/// Reads SelectedValues before checking the dialog result, so the ticked values are
		/// returned whether or not the user pressed OK.
		/// </summary>
		public static IList<string> ShowMetaEnumSelect(MetaAttributeCollection enums, IList<string> seletedItems, Control owner, EnumeratorType enumType)
		{
			IList<string> ret = null;
			owner.Cursor = Cursors.WaitCursor;
			using (MetaEnumEdit editForm = new MetaEnumEdit())
			{
				editForm.Enums = enums;
				editForm.EnumType = enumType;
				editForm.AllowEdit = false;
				editForm.SelectedValues = seletedItems;
				editForm.Text = "Select " + NameAttribute.GetValue(enumType);
				DialogResult result = editForm.ShowDialog(owner);
				ret = editForm.SelectedValues;
				if (result == DialogResult.OK)
				{
					enums.ApplyEdit();
					enums = (MetaAttributeCollection)enums.Save();
				}
				else
				{
					enums.CancelEdit();
				}
			}
			owner.Cursor = Cursors.Default;
			return ret;
		}

		#endregion

		#region Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both lists share the double-click and Return handlers. The checked list starts hidden
		/// and sits higher and taller than listEnums, filling the space the toolbar uses. Only
		/// btnCancel sets a DialogResult itself.
		/// </summary>
		private void InitializeComponent()
		{
			this.listEnums = new XListBox();
			this.btnCancel = new XButton();
			this.btnOK = new XButton();
			this.listEnumsCheck = new XCheckedListBox();
			this.toolbarAddEdDel = new AddEditDeletePanel();
			((ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// listEnums
			// 
			this.listEnums.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
				| AnchorStyles.Left)
				| AnchorStyles.Right)));
			this.listEnums.FormattingEnabled = true;
			this.listEnums.Location = new Point(12, 41);
			this.listEnums.Name = "listEnums";
			this.listEnums.Size = new Size(217, 199);
			this.listEnums.Sorted = true;
			this.listEnums.TabIndex = 1;
			this.ruleValidationProvider.SetValidateRules(this.listEnums, true);
			this.listEnums.DoubleClick += new EventHandler(this.listEnums_DoubleClick);
			this.listEnums.KeyDown += new KeyEventHandler(this.listEnums_KeyDown);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(154, 255);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this._cancelBtn_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnOK.Location = new Point(73, 255);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this._okBtn_Click);
			// 
			// listEnumsCheck
			// 
			this.listEnumsCheck.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
				| AnchorStyles.Left)
				| AnchorStyles.Right)));
			this.listEnumsCheck.CheckOnClick = true;
			this.listEnumsCheck.FormattingEnabled = true;
			this.listEnumsCheck.Location = new Point(12, 11);
			this.listEnumsCheck.Name = "listEnumsCheck";
			this.listEnumsCheck.Size = new Size(217, 229);
			this.listEnumsCheck.Sorted = true;
			this.listEnumsCheck.TabIndex = 4;
			this.ruleValidationProvider.SetValidateRules(this.listEnumsCheck, true);
			this.listEnumsCheck.Visible = false;
			this.listEnumsCheck.DoubleClick += new EventHandler(this.listEnums_DoubleClick);
			this.listEnumsCheck.KeyDown += new KeyEventHandler(this.listEnums_KeyDown);
			this.listEnumsCheck.Format += new ListControlConvertEventHandler(this.listEnumsCheck_Format);
			// 
			// toolbarAddEdDel
			// 
			this.toolbarAddEdDel.AddEnabled = true;
			this.toolbarAddEdDel.AddVisible = true;
			this.toolbarAddEdDel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.toolbarAddEdDel.BackColor = SystemColors.Control;
			this.toolbarAddEdDel.DeleteEnabled = true;
			this.toolbarAddEdDel.DeleteVisible = true;
			this.toolbarAddEdDel.Dock = DockStyle.None;
			this.toolbarAddEdDel.EditEnabled = true;
			this.toolbarAddEdDel.EditVisible = true;
			this.toolbarAddEdDel.GripStyle = ToolStripGripStyle.Hidden;
			this.toolbarAddEdDel.Location = new Point(77, 13);
			this.toolbarAddEdDel.Name = "toolbarAddEdDel";
			this.toolbarAddEdDel.Size = new Size(152, 25);
			this.toolbarAddEdDel.TabIndex = 0;
			this.toolbarAddEdDel.DeleteClick += new EventHandler(this._addEdDel_DeleteClick);
			this.toolbarAddEdDel.EditClick += new EventHandler(this._addEdDel_EditClick);
			this.toolbarAddEdDel.AddClick += new EventHandler(this._addEdDel_AddClick);
			// 
			// MetaEnumEdit
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.ClientSize = new Size(238, 290);
			this.Controls.Add(this.toolbarAddEdDel);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.listEnumsCheck);
			this.Controls.Add(this.listEnums);
			this.MaximumSize = new Size(500, 650);
			this.MinimumSize = new Size(200, 200);
			this.Name = "MetaEnumEdit";
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.Text = "Edit MetaEnum";
			this.FormClosing += new FormClosingEventHandler(this.MetaEnumEdit_FormClosing);
			this.KeyDown += new KeyEventHandler(this.MetaEnumEdit_KeyDown);
			((ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
