using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>
    /// The rate calendar: one row per room (or room type), one column per day from today. Each day
    /// shows a rate and a figure chosen by SetShowStyle, from the Content the owner gives through
    /// GetContent; the day headers add the day's occupancy from GenerateOccPercent.
    /// </summary>
    public class XRateGrid : XCalendarView
    {
        public enum RateStyles
        {
            None,
            BaseRate,
            EffectiveRate
        }

        public enum AdditionalStyles
        {
            None,
            /// <summary>Rooms available.</summary>
            Available,
            MinimumStay,
            /// <summary>Available / allocated.</summary>
            AvailableAllocated,
            /// <summary>Available / allocated / booked.</summary>
            AvailableAllocatedBooked
        }

        public class Content
        {
            public string BaseRate { get; set; }
            public string AdjustedRate { get; set; }
            public bool IsAdjusted { get; set; }
            public int Allocated { get; set; }
            public int Booked { get; set; }
            public int Available { get; set; }
            public int MinimumStay { get; set; }
            public bool IsInService { get; set; }
        }

        public class RowInfo
        {
            /// <summary>False when the row has no rate: it is shown gray.</summary>
            public bool IsAvailable { get; set; }
        }

        private RateStyles _rateStyle = RateStyles.EffectiveRate;
        private AdditionalStyles _additionalStyle = AdditionalStyles.None;
        private readonly Dictionary<DateTime, int> _occupancy = new Dictionary<DateTime, int>();

        public XRateGrid()
        {
            RowDescription = "Room";
            HeaderColumnWidth = 150;
            ColumnWidth = 60;
        }

        public event EventHandler OnRightClick;

        public Func<int, int, Content> GetContent { get; set; }
        public Func<int, RowInfo> GetRowInfo { get; set; }

        /// <summary>What the rows are, shown above their names.</summary>
        public string RowDescription { get; set; }

        /// <summary>While set, Refresh does nothing.</summary>
        public bool SuspendRefresh { get; set; }

        protected override bool UsesSharedHeaderBehaviors
        {
            get { return false; }
        }

        /// <summary>Builds the grid for the rows and dayCount days from today.</summary>
        public void Initialize(int dayCount, List<string> rowNames)
        {
            RowHeight = 2 * Font.Height + 6;
            PrepareGrid(rowNames.Count, DateTime.Today, DateTime.Today.AddDays(dayCount - 1), HeaderColumnWidth, ColumnWidth);
            PopulateRowHeaders(rowNames, null);
            // a third line in the day headers for the occupancy
            SizeRowGrid(3 * Font.Height + 6, HeaderRows - 1);
        }

        /// <summary>
        /// The share of the rooms in service that are occupied, per day from start to end: occupied
        /// for the day over roomCount less the rooms out of service that day (0 when none are left).
        /// </summary>
        public void GenerateOccPercent(Dictionary<DateTime, int> occupied, int roomCount, DateTime start, DateTime end, Dictionary<DateTime, int> outOfService)
        {
            _occupancy.Clear();
            for (DateTime day = start.Date; day <= end.Date; day = day.AddDays(1))
            {
                int booked, closed;
                occupied.TryGetValue(day, out booked);
                if (outOfService != null) outOfService.TryGetValue(day, out closed); else closed = 0;
                int inService = roomCount - closed;
                _occupancy[day] = inService > 0 ? (int)Math.Round(100.0 * booked / inService) : 0;
            }
            Grid.Invalidate();
        }

        public void SetShowStyle(RateStyles rateStyle, AdditionalStyles additionalStyle)
        {
            _rateStyle = rateStyle;
            _additionalStyle = additionalStyle;
            Grid.Invalidate();
        }

        public void SelectionClear()
        {
            Grid.Selection.Clear();
            OnSelectionChanged();
        }

        /// <summary>Selects every day of every row that has a rate.</summary>
        public void SelectionAddAll()
        {
            for (int r = HeaderRows; r < Grid.RowsCount; r++)
                for (int c = HeaderColumns; c < Grid.ColumnsCount; c++)
                    AddToSelection(new Position(r, c));
            OnSelectionChanged();
        }

        public override void Refresh()
        {
            if (!SuspendRefresh)
                base.Refresh();
        }

        protected override bool CanSelect(Position cell)
        {
            return base.CanSelect(cell) && (GetRowInfo == null || GetRowInfo(cell.Row - HeaderRows).IsAvailable);
        }

        protected override void OnCellRightClick(Position cell)
        {
            if (OnRightClick != null) OnRightClick(this, EventArgs.Empty);
        }

        /// <summary>The description over the names, and the occupancy under each day.</summary>
        protected override void PaintHeaderCell(Position position, PaintEventArgs e, Rectangle rectangle)
        {
            base.PaintHeaderCell(position, e, rectangle);
            if (position.Row != HeaderRows - 1)
                return;
            Rectangle bottom = new Rectangle(rectangle.X, rectangle.Bottom - Font.Height - 2, rectangle.Width, Font.Height);
            if (position.Column < HeaderColumns)
            {
                TextRenderer.DrawText(e.Graphics, RowDescription, Font, Rectangle.Inflate(bottom, -3, 0), ForeColor, TextFormatFlags.Left);
                return;
            }
            int percent;
            if (_occupancy.TryGetValue(StartDate.AddDays(position.Column - HeaderColumns), out percent))
                TextRenderer.DrawText(e.Graphics, percent + "%", Font, bottom, SystemColors.GrayText, TextFormatFlags.HorizontalCenter);
        }

        protected override void PaintDayCell(Position position, PaintEventArgs e, Rectangle rectangle)
        {
            int row = position.Row - HeaderRows, day = position.Column - HeaderColumns;
            RowInfo info = GetRowInfo == null ? null : GetRowInfo(row);
            Content content = GetContent == null ? null : GetContent(row, day);
            if (info != null && !info.IsAvailable)
                PaintEmptyBackground(null, position, e, rectangle, SystemColors.ControlLight, SystemColors.ControlLight);
            else
                base.PaintDayCell(position, e, rectangle);
            if (content == null)
                return;
            if (!content.IsInService)
                PaintGradient(e.Graphics, rectangle, Color.Transparent, Color.Transparent, System.Drawing.Drawing2D.LinearGradientMode.Vertical, true);

            string rate = _rateStyle == RateStyles.BaseRate ? content.BaseRate : _rateStyle == RateStyles.EffectiveRate ? content.AdjustedRate : null;
            string figure;
            switch (_additionalStyle)
            {
                case AdditionalStyles.Available: figure = content.Available.ToString(); break;
                case AdditionalStyles.MinimumStay: figure = "min " + content.MinimumStay; break;
                case AdditionalStyles.AvailableAllocated: figure = content.Available + "/" + content.Allocated; break;
                case AdditionalStyles.AvailableAllocatedBooked: figure = content.Available + "/" + content.Allocated + "/" + content.Booked; break;
                default: figure = null; break;
            }
            Color color = Grid.Selection.Contains(position) ? SystemColors.HighlightText : ForeColor;
            Rectangle half = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height / 2);
            if (rate != null)
            {
                // An adjusted effective rate is set off in bold.
                using (Font font = new Font(Font, _rateStyle == RateStyles.EffectiveRate && content.IsAdjusted ? FontStyle.Bold : FontStyle.Regular))
                    TextRenderer.DrawText(e.Graphics, rate, font, figure == null ? rectangle : half, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            if (figure != null)
            {
                Rectangle lower = rate == null ? rectangle : new Rectangle(rectangle.X, half.Bottom, rectangle.Width, rectangle.Height - half.Height);
                TextRenderer.DrawText(e.Graphics, figure, Font, lower, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            PaintBorder(null, position, e, rectangle);
        }
    }
}
