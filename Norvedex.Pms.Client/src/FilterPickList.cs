/*
 * A modal dialog for picking filter values from key/text pairs. The constructor loads the pairs
 * into a checked list box sorted by their text and pre-checks any whose key the caller passes in.
 * After OK or Cancel closes the dialog, the caller reads SelectedKeys to get the checked keys
 * back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
	public class FilterPickList : PmsForm
	{
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		private IContainer components;

		private Common.UI.Win.XButton btnCancel;

		private Common.UI.Win.XButton btnOK;

		private Common.UI.Win.XCheckedListBox listValuesCheck;

		private Label CriteriaInfo;

		/// <summary>
		/// Built fresh on each read from the items checked at that moment, in list order, so the
		/// keys come back sorted by text; if nothing is checked the list is empty.
		/// </summary>
		public IList<string> SelectedKeys
		{
			get
			{
				List<string> list = new List<string>();
				foreach (Record checkedItem in listValuesCheck.CheckedItems)
				{
					list.Add(checkedItem.Key);
				}
				return list;
			}
		}

		public FilterPickList(Dictionary<string, string> values, IList<string> selectedKeys)
		{
			InitializeComponent();
			base.LoadFormPositions("FilterPickListPositions", Session.UserSettings);
			List<Record> list = new List<Record>();
			foreach (KeyValuePair<string, string> pair in values)
			{
				list.Add(new Record(pair.Key, pair.Value));
			}
			// Sorts by display text with a culture-sensitive comparison, so "apple" comes before
			// "Banana"; keys play no part in the order.
			list.Sort((Record a, Record b) => string.Compare(a.Value, b.Value));
			foreach (Record item in list)
			{
				// selectedKeys must not be null; any key in it that matches no entry in values has
				// no effect.
				listValuesCheck.Items.Add(item, selectedKeys.Contains(item.Key));
			}
			// The boxes show Record.Value, while SelectedKeys reads Key straight from the checked
			// Record objects.
			listValuesCheck.DisplayMember = "Value";
			listValuesCheck.ValueMember = "Key";
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnCancel = new Norvedex.Common.UI.Win.XButton();
			this.btnOK = new Norvedex.Common.UI.Win.XButton();
			this.listValuesCheck = new Norvedex.Common.UI.Win.XCheckedListBox();
			this.CriteriaInfo = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)this.errorProvider).BeginInit();
			this.SuspendLayout();
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(154, 307);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(73, 307);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.listValuesCheck.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listValuesCheck.CheckOnClick = true;
			this.listValuesCheck.FormattingEnabled = true;
			this.listValuesCheck.Location = new System.Drawing.Point(12, 46);
			this.listValuesCheck.Name = "listValuesCheck";
			this.listValuesCheck.Size = new System.Drawing.Size(217, 244);
			this.listValuesCheck.TabIndex = 4;
			this.ruleValidationProvider.SetValidateRules(this.listValuesCheck, true);
			this.CriteriaInfo.Location = new System.Drawing.Point(9, 9);
			this.CriteriaInfo.Name = "CriteriaInfo";
			this.CriteriaInfo.Size = new System.Drawing.Size(220, 34);
			this.CriteriaInfo.TabIndex = 5;
			this.CriteriaInfo.Text = "Please select one or more filter criteria and click OK";
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.ClientSize = new System.Drawing.Size(238, 342);
			base.Controls.Add(this.CriteriaInfo);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.listValuesCheck);
			base.MaximumSize = new System.Drawing.Size(500, 650);
			base.MinimumSize = new System.Drawing.Size(246, 369);
			base.Name = "FilterPickList";
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
			this.Text = "Select Criteria Filter";
			((System.ComponentModel.ISupportInitialize)this.errorProvider).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Each list item is one of these key/text pairs; the public Key and Value properties are
		/// what DisplayMember and ValueMember bind to by name.
		/// </summary>
		private class Record
		{
			private string _key;

			private string _value;

			public string Key => _key;

			public string Value => _value;

			public Record(string key, string value)
			{
				_key = key;
				_value = value;
			}
		}
	}
}
