/*
 * Tests how XCalendarView lays out its grid and maps positions, and how AddRoomGrid keeps its
 * selection. The range from 30 March to 8 April covers ten days, which gives ten day columns after
 * one header column. The three rows sit under two header rows: the month band and the day row.
 * Logical positions count from the first day cell, so a header maps to -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvedex.Pms.UI.Win;
using SourceGrid2;
using Xunit;

namespace Norvedex.Pms.UI.Win.Tests
{
    public class CalendarTests
    {
        [Fact]
        public void PrepareGridLaysOutMonthsDaysAndRows()
        {
            using (XCalendarView view = new XCalendarView())
            {
                view.PrepareGrid(3, new DateTime(2024, 3, 30), new DateTime(2024, 4, 8), 100, 30);

                // Three room rows plus the month band and the day header row.
                Assert.Equal(3 + 2, view.Grid.RowsCount);
                Assert.Equal(10 + 1, view.Grid.ColumnsCount);
                Assert.Equal(10, view.ColCount);
                Assert.Equal(new DateTime(2024, 4, 8), view.EndDate);
                // the month band: March 30-31, then April 1-8
                Assert.Equal(2, view.Grid.Cells[0, 1].ColumnSpan);
                // April begins at column 3, after March's two columns 1–2, and spans its eight
                // days.
                Assert.Equal(8, view.Grid.Cells[0, 3].ColumnSpan);
                Assert.Equal(new DateTime(2024, 4, 1), view.Grid.Cells[1, 3].Value);
                // Cell row 4, column 10 is the last row on the last day, which has no content yet.
                Assert.Equal(XCalendarView.CalendarCell.Type.Empty, view.Grid.Cells[4, 10].CellType);
            }
        }

        /// <summary>
        /// Logical position = cell position minus 2 rows and 1 column; converting back must give
        /// the cell again.
        /// </summary>
        [Theory]
        [InlineData(2, 1, 0, 0)]   // first row, first day
        [InlineData(4, 10, 2, 9)]  // last row, last day
        [InlineData(1, 3, -1, 2)]  // day header
        [InlineData(3, 0, 1, -1)]  // row header
        public void CellAndLogicalPositionsMap(int row, int column, int logicalRow, int logicalColumn)
        {
            using (XCalendarView view = new XCalendarView())
            {
                view.PrepareGrid(3, new DateTime(2024, 3, 30), new DateTime(2024, 4, 8), 100, 30);

                Position logical = view.PositionCellToLogical(new Position(row, column));
                Assert.Equal(new Position(logicalRow, logicalColumn), logical);
                view.PositionLogicalToCell(ref logical);
                Assert.Equal(new Position(row, column), logical);
            }
        }

        [Fact]
        public void AddRoomGridTakesOneRoomPerNightOrOnePackage()
        {
            // rooms 0 and 1, then a package; night 3 of room 1 is taken
            using (AddRoomGrid grid = new AddRoomGrid())
            {
                grid.GetRowContent = row => new AddRoomGrid.RowContent { Name = "r" + row, IsPackage = row == 2 };
                grid.GetRoomNightContent = (row, day) => new AddRoomGrid.RoomNightContent { Amount = 100, IsAvailable = !(row == 1 && day == 3) };
                // Four days from 4 March (logical columns 0–3) and three rows, as the ranges below
                // show.
                grid.Initialize(new DateTime(2024, 3, 4), 4, 3);
                // The package row (cell row 4, logical row 2) is one cell spanning all four days,
                // with the cells it covers disabled.
                grid.Grid.Cells[4, 1].ColumnSpan = 4;
                for (int c = 2; c <= 4; c++) grid.Grid.Cells[4, c].CellType = XCalendarView.CalendarCell.Type.Disabled;

                grid.SelectRoom(0);
                grid.SelectRoomNight(1, 1);
                grid.SelectRoomNight(1, 2);
                grid.SelectRoomNight(1, 3);
                // One room per night: room 1 takes nights 1–2 from room 0, while its taken night 3
                // stays with room 0.
                Assert.Equal(new[] { "0:0-0", "0:3-3", "1:1-2" }, Ranges(grid));

                grid.SelectRoom(2);
                // Choosing the package drops every room selection.
                Assert.Equal(new[] { "2:0-3" }, Ranges(grid));

                // A room night in turn drops the package.
                grid.SelectRoomNight(0, 1);
                Assert.Equal(new[] { "0:1-1" }, Ranges(grid));
            }
        }

        private static IEnumerable<string> Ranges(XCalendarView view)
        {
            // Each range is written as row:first-last in logical columns.
            return view.GetSelectionRowRanges().Select(r => r.Row + ":" + r.Col0 + "-" + r.Col1).ToArray();
        }
    }
}
