/*
 * Grid row for one room. GenerateRowData builds its cells from a RoomRowInfo, in this order:
 * header, guest combo box, adult count, child count, then one edit cell per night. When the info
 * has packages, it also adds a summary panel shown below the top strip. The row counts its checked
 * nights and enables the guest and count cells only while that count is above zero, raising
 * RowSelectionChanged as the count changes. MeassureArrangements reads the header's height, so it
 * needs GenerateRowData to have run first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.BookingGrid
{
    public class PanelRow : BaseRow
    {
        #region Fields

        private Panel TopPanel = new Panel();
        private Panel SummaryPanel = new System.Windows.Forms.Panel();
        private SummaryPanel _summary;
        private bool _showPackages;
        private System.ComponentModel.IContainer components;

        # endregion

        # region events and Delegates

        public delegate void RowSelection(PanelRow panel);

        public enum SelectionState
        {
            MultiSelected = 0,
            FirstSelected = 1,
            None = 2
        }

        # endregion

        #region Constructor
        public PanelRow(int position)
            : base(position)
		{ }

        #endregion


        /// show the packages
        public bool ShowPackages
        {
            get { return _showPackages; }
            set
            {
                // While a package is selected, the skip flag keeps the summary open and ignores
                // any request to change it. Once the selection returns to the placeholder, the
                // flag is cleared and the request goes ahead.
                if (skipShowPackages)
                {
                    if (_rowInfo.Packages.SelectedItem.Package != null) return;
                    skipShowPackages = false;
                }

                if (_showPackages != value)
                {
                    if (_showPackages)
                    {
                        Controls.Remove(SummaryPanel);
                        Height = TopPanel.Height;
                    }
                    else
                    {
                        // The summary panel sits directly under the top strip, one pixel narrower
                        // than it, and the row's height grows to cover both.
                        _summary.Width = TopPanel.Width - 1;
                        SummaryPanel.Width = TopPanel.Width - 1;
                        SummaryPanel.Location = new Point(0, TopPanel.Height);
                        Controls.Add(SummaryPanel);
                        Height = TopPanel.Height + SummaryPanel.Height;
                    }
                }
                _showPackages = value;

            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Manages the event where the row header is clicked
        /// </summary>
        private void _rowHeader_HeaderClicked(BaseCell sender)
        {           
            // The row info returns the new checked count. A nonzero count enables the row and sets
            // the edit cells' hidden check status; zero clears it.
            _checkedCellCount = _rowInfo.RowHeaderClicked();
            _enableControls = _checkedCellCount == 0 ? false : true;
            RowEnabled = _checkedCellCount == 0 ? false : true;

            foreach (BaseCell cell in _rowCells)
            {
                if (cell is EditCell)
                    ((EditCell)cell).SetCheckStatusHidden(_checkedCellCount == 0 ? false : true);
            }

            RowSelectionChanged(this);
        }

        /// <summary>
        /// Clears the Row, useful when calculating a new bookin
        /// </summary>
        public void ClearRow()
        {
            // Resets the count and the enabled state without going through CheckedCellCount. The
            // selection event is raised directly instead.
            _checkedCellCount = 0;
            _enableControls = false;
            RowEnabled = false;

            foreach (BaseCell cell in _rowCells)
            {
                if (cell is EditCell)
                    ((EditCell)cell).SetCheckStatusHidden(false);
            }

            RowSelectionChanged(this);
        }

        #region Properties and Delegates

        public event RowSelection RowSelectionChanged = delegate { };
        private int _checkedCellCount;
        public int CheckedCellCount
        {
            get { return _checkedCellCount; }
            // The enabled state changes only on the edges: from 0 to a positive count it turns on;
            // from 1 to a lower count, or 0 set to 0, it turns off. Other moves, such as 3 to 2,
            // leave it as it is.
            protected set
            {
                if (_checkedCellCount == 0 && value > _checkedCellCount)
                {
                    _enableControls = true;
                    RowEnabled = true;
                }
                else if ((_checkedCellCount == 1 && value < _checkedCellCount) ||
                    (_checkedCellCount == 0 && value == 0))
                {
                    _enableControls = false;
                    RowEnabled = false;
                }

                _checkedCellCount = value;

                if (RowSelectionChanged != null)
                    RowSelectionChanged(this);
            }
        }

        private void _rowInfo_RowCheckedChange(RoomNightCellInfo info)
        {
            // A booked night adds one and an unbooked night subtracts one, with the same edge
            // rules as CheckedCellCount. For example, with a count of 1, unbooking a night gives 0
            // and disables the row. The event is held back while GenerateRowData runs.
            int x = _checkedCellCount;

            if (info.Booked) x++;
            else x--;

            if (_checkedCellCount == 0 && x > _checkedCellCount)
            {
                _enableControls = true;
                RowEnabled = true;
            }
            else if ((_checkedCellCount == 1 && x < _checkedCellCount) || (_checkedCellCount == 0 && x == 0))
            {
                _enableControls = false;
                RowEnabled = false;
            }

            _checkedCellCount = x;

            if (RowSelectionChanged != null && !_supressEvents)
                RowSelectionChanged(this);
        }
        bool _supressEvents;

        protected bool _enableControls;
        public override bool RowEnabled
        {
            get
            {
                return base.RowEnabled;
            }
            set
            {
                base.RowEnabled = value;

                // The editable cells follow both the row flag and _enableControls, so either one
                // being false disables them.
                bool enable = base.RowEnabled && _enableControls;

                _guestAssigment.CellEnabled = enable;
                _numAdults.CellEnabled = enable;
                _numChilds.CellEnabled = enable;

                Invalidate();
            }
        }
        #endregion       
         
        #region Generate the Row
        RowHeaderCell _rowHeader;
        ComboBoxCell _guestAssigment;
        ControlCell _numAdults;
        ControlCell _numChilds;
        RoomRowInfo _rowInfo;

        bool skipShowPackages = false;

        public event ComboBoxCell.TurnRowOff TurnOff = delegate { };

        public void GenerateRowData(RoomRowInfo info)
        {
            // The info learns this row's index, and events stay suppressed while the initial
            // booked nights are counted.
            info.RowIndex = RowIndex;
            _supressEvents = true;
            _rowInfo = info;
            _rowInfo.RowValueChanged += new RoomRowInfo.InvalidateRow(_rowInfo_RowValueChanged);
            _rowInfo.RowCheckedChange += new RoomRowInfo.CheckedStatusChanged(_rowInfo_RowCheckedChange);


            _rowHeader = new RowHeaderCell(info.RowHeader);
            _rowHeader.Location = new Point(info.RowHeader.X, 0);
            _rowHeader.BackColor = Color.LightGray;
            _rowHeader.HeaderClicked += new BaseCell.CellActionPeformed(_rowHeader_HeaderClicked);
            TopPanel.Controls.Add(_rowHeader);
            _rowCells.Add(_rowHeader);

            _guestAssigment = new ComboBoxCell(info.Contact);
            _guestAssigment.Location = new Point(info.Contact.X, 0);
            _guestAssigment.TurnOff += TurnOff;
            TopPanel.Controls.Add(_guestAssigment);
            _rowCells.Add(_guestAssigment);
            _guestAssigment.Enabled = info.Editable;

            _numAdults = new NumericUpdownCell(info.Adults);
            _numAdults.Location = new Point(info.Adults.X, 0);
            TopPanel.Controls.Add(_numAdults);
            _rowCells.Add(_numAdults);
            _numAdults.Enabled = info.Editable;

            _numChilds = new NumericUpdownCell(info.Children);
            _numChilds.Location = new Point(info.Children.X, 0);
            TopPanel.Controls.Add(_numChilds);
            _rowCells.Add(_numChilds);
            _numChilds.Enabled = info.Editable;

            // Night cells start hidden; PrePaint reveals only those inside the viewport.
            foreach (RoomNightCellInfo i in info.Nights)
            {
                EditCell editCell = new EditCell(i);

                if (i.Booked)
                    _rowInfo_RowCheckedChange(i);

                editCell.BackColor = Color.White;
                editCell.Location = new Point(i.X, 0);
                editCell.Enabled = info.Editable;
                editCell.CellEdited += new EditCell.EditCellCommand(cell_CellEdited);
                editCell.Visible = false;
                TopPanel.Controls.Add(editCell);
                _rowCells.Add(editCell);
            }

            if (info.Packages.AvailablePackages.Count > 0)
            {
                _summary = new SummaryPanel();
                _summary.BackColor = Color.White;
                _summary.Enabled = info.Editable;
                _summary.Packages = info.Packages;

                // A row that already has a package selected opens its summary and then sets the
                // skip flag, so the summary stays open.
                if (_rowInfo.Packages.SelectedItem.Package != null)
                {
                    ShowPackages = true;
                    skipShowPackages = true;

                } _summary.PackageChanged += new SummaryPanel.SelectedPackageChanged(_summary_PackageChanged);

                SummaryPanel.Height = _summary.Height;
                SummaryPanel.Controls.Add(_summary);
            }

            RowWidth = info.ColumnsInfo.RowWidth;

            // The selection event held back during setup is raised once here, and the row is then
            // left disabled.
            if (_checkedCellCount > 0)
            {
                RowSelectionChanged(this);
                RowEnabled = false;
            }

            _supressEvents = false;
        }

        private void _summary_PackageChanged(Package package)
        {
            // Selecting a real package locks the summary open; going back to the placeholder
            // unlocks it.
            if (package != null) skipShowPackages = true;
            else skipShowPackages = false;
        }

        private void _rowInfo_RowValueChanged()
        {
            Refresh();
        }     

        private void cell_CellEdited(EditCell cell)
        {
            CellEdited(cell);
        }

        public event EditCell.EditCellCommand CellEdited = delegate { };        
        #endregion

        public override void MeassureArrangements()
        {
            // The top strip is never wider than the row's content, and the control takes that
            // width.
            TopPanel.Width = Math.Min(VisibleWidth, RowWidth);
            TopPanel.Height = _rowHeader.Height;
            Width = TopPanel.Width;
            TopPanel.Location = new Point(0,0);

            Controls.Add(TopPanel);

            if (_showPackages)
            {
                _summary.Width = TopPanel.Width - 1;
                SummaryPanel.Width = TopPanel.Width - 1;
                Height = TopPanel.Height + SummaryPanel.Height;
                SummaryPanel.Location = new Point(0, TopPanel.Height);
                Controls.Add(SummaryPanel);
            }
            else Height = TopPanel.Height;
        }
    }
}
