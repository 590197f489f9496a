/*
 * Collects settings for a receivables or payables report: the side, a cut-off day, an optional
 * single-day limit, a grouping and a set of statuses. Pressing the template button, or
 * GenerateSample, which simulates that press with a given template, turns these settings into an
 * AccountsReceivable report and passes it to GenerateReport. The Status grouping is offered only
 * while "Selected Day Only" is checked. getFormDefaults and setFormDefaults save and restore the
 * settings by key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.ReportManagement;

namespace Norvedex.Pms.Client
{
	public partial class ReportAccReceivable : ReportFormBase
	{
		/// <summary>
		/// Set when the Status grouping is hidden while it is selected, so that checking "Selected
		/// Day Only" again can restore it. Nothing clears it.
		/// </summary>
		private bool _wasStatusChecked;

		public ReportAccReceivable ()
		{
			InitializeComponent ();
			
			if (base.IsReallyDesignMode)
				return;

			cbThisDayOnly.Checked = false;

			dateTo.Value = Norvedex.Common.Lib.GetPreviousMonthEnd ();

			btnOk.TemplateType = Pms.Business.TemplateType.Report_AccReceivable_AR;

			rbStatus.Tag	= AccountsReceivableGrouping.Status;  
			rbDay.Tag		= AccountsReceivableGrouping.Day;  
			rbYear.Tag		= AccountsReceivableGrouping.Year;  
			rbMonth.Tag		= AccountsReceivableGrouping.Month;

			LoadFormPositions ("ReportDiscountsPositions", Session.UserSettings);

			filterStatus.SetFilters (NameAttribute.GetValues (typeof (AccountsReceivable.Status)), false);
			filterStatus.Enabled = true;
		}

		private void BtnOkActivated (object sender, ReportMgmtEventArgs<ReportTemplateTag> e)
		{
			ShowWordInformation ();

			List<AccountsReceivable.Status> selectedStatuses;

			var thereAreSelectedKeys = GetKeysFromFilter (filterStatus, out selectedStatuses, false);

			// With Status grouping and no status selected, nothing is generated. Other groupings
			// proceed even when no status is selected.
			if ((AccountsReceivableGrouping) grpGroupBy.SelectedValue == AccountsReceivableGrouping.Status && !thereAreSelectedKeys)
				return;

			// EndDate is the last minute of the chosen day, so a pick of the 5th gives the 5th at
			// 23:59. StartDate is that day's midnight for a single-day report; otherwise it is a
			// fixed early day, so the range covers everything up to the cut-off.
			var datepairs = new DatePair[]
			{
				new DatePair {EndDate = dateTo.Value.Date.AddDays (1).AddMinutes (-1), StartDate = cbThisDayOnly.Checked ? dateTo.Value.Date : new DateTime(1990,1,1)}

			};
			// The two side radio buttons share grpFilter, so only one is checked at a time, and
			// this flag alone selects the side.
			PmsReportBase rep = new AccountsReceivable (Session.State, datepairs, (AccountsReceivableGrouping) grpGroupBy.SelectedValue, selectedStatuses,rbAccountReceivable.Checked,cbThisDayOnly.Checked);

			//Verifico se é account Receivable | Account Payable , e faço a chamada passando a flag. 
			var template = e.Args.Template[default (TemplateFormat)];

			GenerateReport (rep, template, rep, rbAccountPayable.Checked ? "Accounts Payable" : "Accounts Receivable");
		}

		public override void GenerateSample (Pms.Business.Template template, params object[] list)
		{
			if (template == null)
			{

				Common.Log.Debug (" A Template Object must be passed as paramter to generate the Occupancy Sample Report");
				throw new ArgumentException (" Sample Report Not Available");
			}

			// BtnOkActivated calls ShowWordInformation first, so this is turned off before the
			// simulated press.
			DoShowWordInformation = false;

			var e = new ReportTemplateTag();
			e.Index = 0;
			e.Template = template;

			BtnOkActivated (null, new ReportMgmtEventArgs<ReportTemplateTag> (e));
		}

		#region Form Defaults Management

		public override SerializableDictionary getFormDefaults ()
		{
			var sd = new SerializableDictionary ();

			sd["AccountReceivable"] = rbAccountReceivable.Checked;
			sd["ThisDayOnly"] = cbThisDayOnly.Checked;
			// Stored as a UTC string; on restore it is parsed back as UTC and converted to local time, and unparsable
			// text falls back to today.
			sd["toDate"] = dateTo.Value.ToUniversalTime ().ToString ();
			// Saved as an index, so reordering the group's radio buttons changes what a stored
			// value restores.
			sd["groupBy"] = grpGroupBy.SelectedIndex;


			return sd;
		}

		public override void setFormDefaults (SerializableDictionary defaults)
		{
			// Unknown keys are ignored. Values are cast directly, so a value of the wrong type
			// throws, except for toDate, which falls back to today.
			foreach (var item in defaults.Data)
			{
				var key = item.Key;
				var val = item.Value;

				switch (key)
				{
					case "AccountReceivable":

						// Either branch fires a CheckedChanged handler that switches
						// btnOk.TemplateType to the matching template.
						if ((bool) val)
						{
							rbAccountReceivable.Checked = true;
							break;
						}
						rbAccountPayable.Checked = true; 
						break;

					case "ThisDayOnly":
						cbThisDayOnly.Checked = (bool)val;
						break;
					case "toDate":
						try
						{
							dateTo.Value = DateTime.Parse ((string)val, null, DateTimeStyles.AssumeUniversal);
						}
						catch
						{
							dateTo.Value = DateTime.Today;
						}
						break;

					case "groupBy":
						grpGroupBy.SelectedIndex = (int) val;
						break;
				}
			}
		}

		#endregion

		private void BtnCancelClick (object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		void RbAccountReciveableCheckedChanged(object sender, EventArgs e)
		{
			btnOk.TemplateType = TemplateType.Report_AccReceivable_AR;
		}

		void RbAccountPayableCheckedChanged(object sender, EventArgs e)
		{
			btnOk.TemplateType = TemplateType.Report_AccReceivable_AP;
		}

		void CbThisDayOnlyCheckedChanged(object sender, EventArgs e)
		{

			if (!cbThisDayOnly.Checked && rbStatus.Checked)
			{
				rbDay.Checked = true;
				_wasStatusChecked = true;
			}
			else if (cbThisDayOnly.Checked && _wasStatusChecked)
			{
				rbStatus.Checked = true;
			}
			rbStatus.Visible = cbThisDayOnly.Checked;
		}
	}
}
