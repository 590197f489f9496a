/*
 * Builds the housekeeping report dialog and turns its choices into a HousekeepingReport. The
 * constructor fills in defaults and pairs each radio button and filter entry with its enum value.
 * BtnOkActivated collects the checked filters, date range, grouping and sorting, and runs the
 * report. GenerateSample calls BtnOkActivated with every filter checked. getFormDefaults and
 * setFormDefaults save and restore the choices by filter label and button index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Reporting;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.UI.Win;
using FilterBy = Norvedex.Pms.Business.Reporting.HousekeepingReport.FilterBy;

namespace Norvedex.Pms.Client {
  public partial class ReportHousekeeping : ReportFormBase {
    public ReportHousekeeping() {
      InitializeComponent();

      // The default range covers seven days counting today, for example the 3rd through the 9th.
      dateFilter.StartDate = DateTime.Now.Date;
      dateFilter.EndDate = dateFilter.StartDate.AddDays(6.0);

      // These run before the design-mode check, so the designer also shows a selected button.
      grpSortBy.SelectedIndex = 0;
      grpGroupBy.SelectedIndex = 0;

      // In the designer the code stops here, so no tags, filter entries or saved positions are
      // loaded.
      if (IsReallyDesignMode) {
        return;
      }

      btnOk.TemplateType = TemplateType.Report_Housekeeping_HK;

      // connect SortBy and GroupBy values to controls
      rbRoom.Tag = SortBy.Room;
      // BtnOkActivated casts grpSortBy.SelectedValue to SortBy and grpGroupBy.SelectedValue to
      // GroupBy, so the buttons carry those enum values in their tags.
      rbStatus.Tag = SortBy.Status;
      rbResName.Tag = SortBy.ReservationName;

      rbDay.Tag = GroupBy.Day;
      rbDayAndStatus.Tag = GroupBy.Month;
      rbHousekeeper.Tag = GroupBy.Housekeeper;

      // add the filter texts
      var filterTexts = new Dictionary<HousekeepingReport.FilterBy, string>();
      // These labels are also the keys that getFormDefaults and setFormDefaults match by text.
      // Renaming a label here means changing the same string in both of those methods.
      filterTexts[FilterBy.Arrivals] = "Arrivals";
      filterTexts[FilterBy.EmptyRooms] = "Empty";
      filterTexts[FilterBy.StayOvers] = "Stay Overs";
      filterTexts[FilterBy.Departures] = "Departures";
      filterTexts[FilterBy.OutOfService] = "Out Of Service";
      filterTexts[FilterBy.BackInService] = "Back In Service";
      filterTexts[FilterBy.ChangeSheets] = "Change Sheets In Room";

      filterReportFilters.SetFilters(filterTexts);
      filterReportFilters.Text = "Report:";

      // set defaults if nothing has been selected
      if (grpSortBy.SelectedValue == null) {
        grpSortBy.SelectedIndex = 0;
      }
      if (grpGroupBy.SelectedValue == null) {
        grpGroupBy.SelectedIndex = 0;
      }

      LoadFormPositions("ReportHousekeepingPositions", Session.UserSettings);
    }

    private void BtnOkActivated(object sender, ReportMgmtEventArgs<ReportTemplateTag> e) {
      try {
        ShowWordInformation();

        List<FilterBy> filterList;
        // When this returns false the handler ends and no report is created.
        if (!GetKeysFromFilter(filterReportFilters, out filterList, false)) {
          return;
        }

        // The checked filters are combined as flags. For example, Arrivals and Departures give
        // Arrivals | Departures. An empty list leaves the value at None.
        var filterBy = FilterBy.None;
        foreach (FilterBy filter in filterList) {
          filterBy |= filter;
        }

        var report = new HousekeepingReport(
          Session.State,
          dateFilter.DateArray,
          filterBy,
          (GroupBy)grpGroupBy.SelectedValue,
          (SortBy)grpSortBy.SelectedValue);
        // Only the RTF form of the template carried by the event is used.
        var template = e.Args.Template[TemplateFormat.Rtf];

        GenerateReport(report, template, report);
      }
      catch (ReportUtils.OfficeNotInstalledException wordex) {
        Log.Error("Problem launching Word to view a report", wordex);
        ShowError(this, Messages.GenericErrorTitle, Messages.WordNotInstalledForReportMessage);
      }
      catch (NorvedexReportTemplateTypeNotSupportedException typeex) {
        Log.Error("Attempt to run unsupported report type", typeex);
        ShowMessage(this, typeex.Message);
      }
      catch (NorvedexReportException reportex) {
        Log.Error("Problem while running report", reportex);
        var message = string.Format("Attempt to run report failed because of a problem with the report definition.\nA trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.\n\nThe message returned from the report was: {0}", reportex.Message);
        ShowMessage(this, message);
      }
      catch (Exception ex) {
        Log.Error("Problem while running report", ex);
        ShowMessage(this, "Attempt to run report failed.  A trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.");
      }
    }

    public override void GenerateSample(Template template, params Object[] list) {
      if (template == null) {
        Log.Debug(" A Template Object must be passed as paramter to generate the Occupancy Sample Report");
        throw new ArgumentException(" Sample Report Not Available" );
      }

      try {
        // The current filter selection is saved so it can be put back after the sample is created.
        var saveFilter = filterReportFilters.GetFilters<FilterBy>();
        
        // select all so that we see all lines on the generated sample
        filterReportFilters.SelectAll(); 
        // This turns off the Word information step, so ShowWordInformation in BtnOkActivated does
        // not interrupt the sample.
        DoShowWordInformation = false;

        var tag = new ReportTemplateTag();
        tag.Index = 0;
        tag.Template = template;

        // The handler is called directly with a tag built here. It catches and reports its own
        // errors, so most report failures do not reach the catch below.
        BtnOkActivated(null, new ReportMgmtEventArgs<ReportTemplateTag>(tag));

        // restores the filters
        filterReportFilters.SetFilters(saveFilter);
      }
      catch (Exception ex) {
        Log.Debug("An error occured while generating HousekeepingReport " + ex.Message);
        throw new ArgumentException(" A Template Object must be passed as paramter to generate the Sample Report");
      }
    }
    
    public override SerializableDictionary getFormDefaults()
    {
      SerializableDictionary retData = new SerializableDictionary();

		  // The filters are saved as one bool per label. Grouping and sorting are saved as button
		  // indexes, not enum values.
		  retData["date"] = dateFilter.GetFormDefaults();
			var selected = filterReportFilters.GetSelectedValues();
			var selectedValues = new List<string>();
			foreach (var val in selected)
			{
				selectedValues.Add(val);
			}
			retData["arrivals"] = selectedValues.Contains("Arrivals");
			retData["empty"] = selectedValues.Contains("Empty");
			retData["stayOvers"] = selectedValues.Contains("Stay Overs");
			retData["departures"] = selectedValues.Contains("Departures");
			retData["outOfService"] = selectedValues.Contains("Out Of Service");
			retData["backInService"] = selectedValues.Contains("Back In Service");
			retData["changeSheets"] = selectedValues.Contains("Change Sheets In Room");
		  retData["groupBy"] = grpGroupBy.SelectedIndex;
		  retData["sortBy"] = grpSortBy.SelectedIndex;

      return retData;
    }

    public override void setFormDefaults(SerializableDictionary defaults)
    {
      // Checked labels are gathered here and applied in a single call after the loop. Keys that
      // are not recognised are ignored.
      var checkedItems = new List<string>();
      foreach (var kvp in defaults.Data)
      {
        var name = kvp.Key;
        var data = kvp.Value;

        switch (name) {
          case "date":
            // Each value is cast to the type getFormDefaults stored for that key, so data of any
            // other type throws here.
            dateFilter.SetFormDefaults((string)data);
            break;
          case "arrivals":
            if ((bool)data) { checkedItems.Add("Arrivals"); }
            break;
          case "empty":
            if ((bool)data) { checkedItems.Add("Empty"); }
            break;
          case "stayOvers":
            if ((bool)data) { checkedItems.Add("Stay Overs"); }
            break;
          case "departures":
            if ((bool)data) { checkedItems.Add("Departures"); }
            break;
          case "outOfService":
            if ((bool)data) { checkedItems.Add("Out Of Service"); }
            break;
          case "backInService":
            if ((bool)data) { checkedItems.Add("Back In Service"); }
            break;
          case "changeSheets":
            if ((bool)data) { checkedItems.Add("Change Sheets In Room"); }
            break;
          case "groupBy":
            grpGroupBy.SelectedIndex = (int)data;          
            break;
          case "sortBy":
            grpSortBy.SelectedIndex = (int)data;
            break;
        }
      }
      filterReportFilters.SetSelectedValues(checkedItems);
    }
  }
}
