/*
 * Hosts the occupancy grid on the desktop. Its sort, month-count and start-month controls are
 * moved onto the desktop toolbar, and changing any of them rebuilds the grid for the chosen date
 * window. Connect fills the start-month list from the server's matrix date range, selects the
 * current month, builds the view and scrolls to today. Disconnect empties the list and removes the
 * view. DisplayView is the one place that disposes and recreates the OccupancyMapView, reading the
 * shared _monthRecords, the month count and the sort selection. The Add and Print commands create
 * invoices or export an HTML map, and the add commands then reload the view's invoices.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SG = SourceGrid2;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
  internal partial class OccupancyMap : PmsListScreenBase
  {
    /// <summary>
    /// The current grid view. It is null before Connect, after Disconnect, and in the middle of
    /// DisplayView while it is being replaced.
    /// </summary>
    private OccupancyMapView _omv;

    public OccupancyMap()
    {
      this.InitializeComponent();
      // In the designer the constructor stops after the layout, so no session state is read.
      if (IsReallyDesignMode) return;
      // Detaching the strip and copying its items into _toolbarItems lets Connect hand them to the
      // desktop toolbar instead of showing them inside this control.
      _xToolStrip1.Parent = null;
      _xToolStrip1.Visible = true;
      foreach (ToolStripItem item in _xToolStrip1.Items)
        _toolbarItems.Add(item);
      _xToolStrip1.Items.Clear();   // Mono leaves an item in its first strip, which lays it out over the desktop toolbar's buttons

      // Item order is a contract: indexes 0 to 3 match the flag mapping below and in
      // DdlSortBySelectedIndexChanged. The type-based entries at 2 and 3 exist only when the
      // server uses room types.
      _ddlSortBy.Items.Add(new KeyValuePair<OccupancyMapView.SortMethod, string>(OccupancyMapView.SortMethod.Name, "Room Name"));
      _ddlSortBy.Items.Add(new KeyValuePair<OccupancyMapView.SortMethod, string>(OccupancyMapView.SortMethod.Code, "Room Abbr"));
      if (Session.State.Server.UsesRoomTypes)
      {
        _ddlSortBy.Items.Add(new KeyValuePair<OccupancyMapView.SortMethod, string>(OccupancyMapView.SortMethod.TypeName, "Room Type, Name"));
        _ddlSortBy.Items.Add(new KeyValuePair<OccupancyMapView.SortMethod, string>(OccupancyMapView.SortMethod.TypeCode, "Room Type, Abbr"));
      }

      // This restores the saved sort. For example, with both the type and code flags set the
      // selection is index 3 (Room Type, Abbr). When room types are off, the type flag is ignored
      // and the code flag picks 1 or 0.
      if (Session.State.Server.UsesRoomTypes && Session.State.Server.OccMapSortRoomsByType)
      {
        _ddlSortBy.SelectedIndex = Session.State.Server.OccMapSortRoomsByCode ? 3 : 2;
      }
      else if (Session.State.Server.OccMapSortRoomsByCode)
      {
        _ddlSortBy.SelectedIndex = 1;
      }
      else
      {
        _ddlSortBy.SelectedIndex = 0;
      }

      // The handler is attached after the initial selection, so setting it above neither rewrites
      // the session flags nor builds a view.
      _ddlSortBy.SelectedIndexChanged += DdlSortBySelectedIndexChanged;
      // With these members the list shows the label, and SelectedValue returns the SortMethod key
      // that DisplayView casts.
      _ddlSortBy.DisplayMember = "Value";
      _ddlSortBy.ValueMember = "Key";
    }

    public override void HandleDeactivate()
    {
      if (_omv != null)
        _omv.Deactivate();
    }

    /// <summary>
    /// Holds the items taken from the designer strip in the constructor; each Connect passes them
    /// to the desktop toolbar.
    /// </summary>
    readonly List<ToolStripItem> _toolbarItems = new List<ToolStripItem>();

    /// <summary>
    /// One start-month entry: dt is the first day of a month, and name is the month abbreviation
    /// followed by the year.
    /// </summary>
    private class ListRecord
    {
      public DateTime dt { get; private set; }
      public string name { get; private set; }
      public ListRecord(DateTime dt)
      {
        this.dt = dt;
        name = string.Format("{0} {1}", Common.Lib.GetMonthAbbreviation(dt.Month), dt.Year);
      }
      public override string ToString()
      {
        return name;
      }
    }

    /// <summary>
    /// Built in Connect with one entry per month. Its indexes equal those of _ddlStartMonth,
    /// because the combo items are added from this list in the same order.
    /// </summary>
    List<ListRecord> _monthRecords;

    /// <summary>
    /// True when the selected start month is the current month. In that case the view starts one
    /// month earlier and spans one more month, so the previous month is also visible.
    /// </summary>
    private bool ShouldShowBonusMonth()
    {
      DateTime today = DateTime.Now.Date;
      int startMonthIndex = _ddlStartMonth.SelectedIndex;
      return (_monthRecords[startMonthIndex].dt == new DateTime(today.Year, today.Month, 1));
    }

    /// <summary>
    /// Example: with entries January to December, today in May and May selected (index 4), the
    /// start becomes 3 (April). If the current month is the first entry, index 0 drops to -1 and is
    /// clamped back to 0.
    /// </summary>
    private int GetActualStartMonth()
    {
      int startMonth = _ddlStartMonth.SelectedIndex;
      if (ShouldShowBonusMonth())
        --startMonth;
      if (startMonth == -1)
        startMonth = 0;
      return startMonth;
    }

    /// <summary>
    /// Example: 3 months chosen while the current month is selected yields 4, covering the extra
    /// month added before it.
    /// </summary>
    private int GetActualNumberMonths()
    {
      int numMonths = (int)_nudNumberMonths.Value;
      if (ShouldShowBonusMonth())
        ++numMonths;
      return numMonths;
    }

    private void DisplayView(bool display)
    {
      DisplayView(display, false);
    }

    /// <summary>
    /// Disposes any existing view and, when display is true, builds a new one. The old grid
    /// position is kept and reapplied only when keepPosition is set.
    /// </summary>
    private void DisplayView(bool display, bool keepPosition)
    {
      SuspendLayout();

      Point? oldpos = null;
      if (_omv != null)
      {
        oldpos = _omv.Grid.CurrentPosition;
        // A column of 0 is kept as is; any other column is reduced by HeaderWidth before being
        // reused as the custom scroll position.
        oldpos = new Point(oldpos.Value.X - (oldpos.Value.X == 0 ? 0 : OccupancyMapView.HeaderWidth), oldpos.Value.Y);
        Controls.Remove(_omv);
        _omv.Dispose();
        _omv = null;
      }
      if (display)
      {
        if (!IsReallyDesignMode)
        {
          int startMonth = GetActualStartMonth();
          int numMonths = GetActualNumberMonths();
          // The window is clipped to the server's matrix range. Example: start April 1 with 4
          // months gives August 1, which is 122 days, unless the matrix maximum comes earlier.
          var start = Common.CollectionHelper.Max(Session.State.Server.MinDateInMatrixes, _monthRecords[startMonth].dt);
          var end = Common.CollectionHelper.Min(Session.State.Server.MaxDateInMatrixes, _monthRecords[startMonth].dt.AddMonths(numMonths));
          int numDays = (end - start).Days;
          // If clipping puts the end before the start, the view gets zero days rather than a
          // negative count.
          if (numDays < 0)
            numDays = 0;
          _omv = new OccupancyMapView(start, numDays, (OccupancyMapView.SortMethod)_ddlSortBy.SelectedValue);
        }
        else
        {
          // A placeholder window of 40 days from today, used in the designer.
          _omv = new OccupancyMapView(DateTime.Now.Date, 40, (OccupancyMapView.SortMethod)_ddlSortBy.SelectedValue);
        }
        Controls.Add(_omv);
        _omv.Dock = DockStyle.Fill;
        _omv.Visible = true;

        if (oldpos != null)
        {
          // Only a sort change passes keepPosition. Month changes leave the new grid at its
          // default position.
          if (keepPosition)
            _omv.Grid.CustomScrollPosition = oldpos.Value;
        }
      }

      ResumeLayout();
    }

    /// <summary>
    /// Add creates a reservation. The alternates are index 0 for a retail sale and index 1 for a
    /// group, matching ShowAddAlternate.
    /// </summary>
    protected override PmsListScreenBase.ToolbarOptions GetToolbarOptions()
    {
      var toolbarOptions = new ToolbarOptions();
      toolbarOptions.Options |= ToolbarOptions.OptionFlags.Add |
                                ToolbarOptions.OptionFlags.AddAlternate |
                                ToolbarOptions.OptionFlags.Print;
      toolbarOptions.ThingName = Messages.Reservation;
      toolbarOptions.AlternateThingNames = new List<string> { Messages.RetailSale, Messages.Group };
      return toolbarOptions;
    }

    public override void PerformPrint()
    {
      DateTime minDate = Session.State.Server.MinDateInMatrixes;
      DateTime maxDate = Session.State.Server.MaxDateInMatrixes;

      // The default range runs from two days before today to 28 days after it, clipped to the
      // matrix range. The dialog may change it before the HTML is generated.
      DateTime begin = DateTime.Now.Date.AddDays(-2).Date;
      DateTime end = begin.AddDays(30).Date;
      begin = Common.CollectionHelper.Max(begin, minDate);
      end = Common.CollectionHelper.Min(end, maxDate);

      PrintOccupancyMap pomd = new PrintOccupancyMap();
      if (pomd.Run(minDate, maxDate, begin, end) == DialogResult.OK)
      {
        string html = OccupancyMapPrint.Generate(Session.State.Token, pomd.Min, pomd.Max, pomd.Colored, pomd.DisplayCode, pomd.Details,
                                                pomd.RateTypeId, Session.State.Property.WeekendDays, Session.State.Server.OccMapMinStayActive);
        // The .htm suffix lets the Process.Start fallback open the file with the handler
        // registered for HTML.
        string htmlFilename = System.IO.Path.GetTempFileName() + ".htm";
        Norvedex.Common.Lib.WriteTextFile(htmlFilename, html);
        try
        {
          // The file opens in OpenOffice Calc when that is enabled, otherwise in Excel. Any
          // exception in either path falls back to the default HTML handler, and an error dialog
          // appears only if that also fails.
          if (Session.State.Server.EnableOpenOffice)
          {
            if (!Norvedex.Common.Reporting.ReportUtils.OpenOfficeDetection.DetectedInstallation())
              throw new Norvedex.Common.Reporting.ReportUtils.OpenOfficeDetection.OpenOfficeException();

            Common.Reporting.EmbeddedOO.Helpers.OpenWith(htmlFilename, Common.Reporting.EmbeddedOO.Helpers.OOApplications.scalc);
          }
          else
          {
            using (var xla = new Common.Reporting.ReportUtils.ExcelApplication())
              xla.Open(htmlFilename);
          }
        }
        catch (Exception ex)
        {
          Common.Log.Error("Couldn't launch excel. Trying to open occmap in browser", ex);
          try
          {
            System.Diagnostics.Process.Start(htmlFilename);
          }
          catch (Exception ex2)
          {
            Common.Log.Error("Failure launching default browser", ex2);
            Norvedex.Pms.UI.Win.PmsForm.ShowError(this, "Error printing occupancy map", "Could not open occupancy map in Microsoft Excel or your system's default web browser.");
          }
        }
      }
    }

    public override void ShowAdd()
    {
      // The permission check is made against the parent. After the edit dialog, the view's
      // invoices are reloaded so the new reservation can appear.
      if (Norvedex.Pms.UI.Win.LockablePmsForm.AssertUpdatePmsDataPermission(this.Parent, Session.ActiveUser))
      {
        Invoice invoice = Invoice.New(Session.State.Token);
        ReservationEdit.ShowReservationEdit(invoice, true, this);
        _omv.RefreshInvoices();
      }
    }

    public override void ShowAddAlternate(int index)
    {
      switch (index)
      {
        case 0:
          if (Norvedex.Pms.UI.Win.LockablePmsForm.AssertUpdatePmsDataPermission(this.Parent, Session.ActiveUser))
          {
            Invoice invoice = Invoice.New(Session.State.Token);
            invoice.Type = Invoice.InvoiceType.RetailSale;
            ReservationEdit.ShowReservationEdit(invoice, true, this);
            _omv.RefreshInvoices();
          }
          break;

        case 1:
          {
            // The guest form supplies the group's extra info and user id. Cancelling it creates no
            // group.
            AssignGuestForm agf = new AssignGuestForm(0, true);
            if (agf.ShowDialog() == DialogResult.OK)
            {
              GroupInvoice invoice = GroupInvoice.NewGroup(Session.State.Token, agf.ExtraInfo, agf.UserID);
              ReservationEdit.ShowReservationEdit(invoice, true, this);
              _omv.RefreshInvoices();
            }
          }
          break;

        default:
          // Any index other than the two alternates declared in GetToolbarOptions throws.
          throw new ApplicationException("Unhandled alternate");
      }
    }

    public override int ListCount
    {
      // The map has no list rows, so the count is always zero and Things is null.
      get { return 0; }
    }

    public override string Things
    {
      get { return null; }
    }

    protected override void RefreshData()
    {
      if (_omv != null)
        _omv.RefreshInvoices();
    }

    /// <summary>
    /// Lists every month from the month of the matrix minimum through the month of the later of the
    /// matrix maximum and one year from now. Example: a minimum on March 15 and a maximum on June
    /// 10 of the next year give 16 entries, March through June, when the one-year date is not
    /// later.
    /// </summary>
    public override void Connect(Desktop desktop)
    {
      DateTime minDate = Session.State.Server.MinDateInMatrixes;
      DateTime maxDate = Common.CollectionHelper.Max(Session.State.Server.MaxDateInMatrixes, DateTime.Now.AddYears(1));
      minDate = new DateTime(minDate.Year, minDate.Month, 1);
      maxDate = new DateTime(maxDate.Year, maxDate.Month, 1);

      DateTime monthCursor = minDate;
      _monthRecords = new List<ListRecord>();
      while(monthCursor <= maxDate)
      {
        _monthRecords.Add(new ListRecord(monthCursor));
        monthCursor = monthCursor.AddMonths(1);
      }
      _ddlStartMonth.Items.AddRange(_monthRecords.ToArray());
      _ddlStartMonth.DisplayMember = "name";
      _ddlStartMonth.ValueMember = "dt";

      desktop.SetMainScreenToolbarItems(_toolbarItems);
      
      SetToday();

      // A view is built here only if none exists yet; one already present is kept.
      if (_omv == null)
        DisplayView(true);
      ScrollToday();
      
      base.Connect(desktop);
    }

    public override void Disconnect(Desktop desktop)
    {
      // The month list and the view are both discarded here, and Connect rebuilds them.
      base.Disconnect(desktop);
      _ddlStartMonth.Items.Clear();
      DisplayView(false);
    }

    private void ScrollToday()
    {
      // With exactly two grid rows, no scrolling is done.
      if (_omv.Grid.RowsCount == 2)
        return;

      DateTime today = DateTime.Today;
      // Nothing scrolls when today falls on or after the end of the view, or more than two days
      // before its start. Otherwise the target is five columns before today, clamped at the first
      // day. Example: today as day 10 of the view gives dayOf 5 and column 6.
      int dayOf = (int)Common.Lib.DateDiff(Common.Lib.DateInterval.Day, _omv.StartDate, today);
      int numDays = _omv.NumDays;
      if (dayOf >= numDays)
        return;
      
      if(dayOf<-2)
        return;
      dayOf = dayOf - 5;
      if (dayOf < 0)
        dayOf = 0;

      int colCount = _omv.Grid.ColumnsCount;
      // Showing the last column first moves the scroll to the far right, so the next ShowCell
      // scrolls back to the target column.
      _omv.Grid.ShowCell(new SG.Position(2, colCount - 1));
      _omv.Grid.ShowCell(new SG.Position(2, Math.Min(1 + dayOf, colCount - 1)));
    }

    /// <summary>
    /// Selects the current month if it is in the list; otherwise the selection is left unchanged.
    /// </summary>
    private void SetToday()
    {
      DateTime today = DateTime.Now.Date;
      DateTime firstMonth = new DateTime(today.Year, today.Month, 1);
      for(int i = 0 ; i < _monthRecords.Count ; ++i)
      {
        if (_monthRecords[i].dt == firstMonth)
        {
          _ddlStartMonth.SelectedIndex = i;
          return;
        }
      }
    }

    private void BtnTodayClick(object sender, EventArgs e)
    {
      SetToday();
      ScrollToday();
    }

    /// <summary>
    /// Changing the month count rebuilds the view and scrolls to today; changing the start month
    /// only rebuilds it.
    /// </summary>
    private void NudNumberMonthsValueChanged(object sender, EventArgs e)
    {
      DisplayView(true);
      ScrollToday();
    }

    private void DdlStartMonthSelectedIndexChanged(object sender, EventArgs e)
    {
      DisplayView(true);
    }

    private void DdlSortBySelectedIndexChanged(object sender, EventArgs e)
    {
      // Writes the session flags with the same index mapping the constructor reads, then rebuilds
      // the view keeping the scroll position.
      switch (_ddlSortBy.SelectedIndex)
      {
        case 0:
          Session.State.Server.OccMapSortRoomsByCode = false;
          Session.State.Server.OccMapSortRoomsByType = false;
          break;
        case 1:
          Session.State.Server.OccMapSortRoomsByCode = true;
          Session.State.Server.OccMapSortRoomsByType = false;
          break;
        case 2:
          Session.State.Server.OccMapSortRoomsByCode = false;
          Session.State.Server.OccMapSortRoomsByType = true;
          break;
        case 3:
          Session.State.Server.OccMapSortRoomsByCode = true;
          Session.State.Server.OccMapSortRoomsByType = true;
          break;
      }
      DisplayView(true, true);
    }
  }
}
