/*
 * Draws a month calendar grid by hand on a double-buffered user control and lets the user pick one
 * date or drag across a range of dates. The Value setter is the hub: the arrows, the month list,
 * the year spinner, the Today button and grid clicks all assign Value, which clamps it to MinDate
 * and MaxDate, updates the captions, repaints and raises ValueChangeEvent. OnPaint lays out six
 * rows of seven cells and records each cell's date in dateGrid. The mouse handlers use dateGrid to
 * turn a cursor position into a date, so hit testing depends on an earlier paint. Range selection
 * keeps an anchor date and a moving end, which RangeStart and RangeEnd put in order when read.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
	[DefaultProperty("Value")]
	[DefaultBindingProperty("Value")]
	[DefaultEvent("ValueChanged")]
	internal class RichCalendar : UserControl
	{
		/// <summary>
		/// The popup now shown over the caption (the month list or the year spinner), or null.
		/// </summary>
		private Control activeControl;
		
		// Options
		
		private DateTime min = DateTime.MinValue;
		private DateTime max = DateTime.MaxValue;
		/// <summary>
		/// The date shown in each of the 42 grid cells at the last paint, read by the mouse
		/// handlers.
		/// </summary>
		private DateTime[] dateGrid = new DateTime[42];
		private Color header = Color.FromArgb(210, 210, 255);
		private Color hoverColor = Color.FromArgb(210, 210, 255);
		private Color selectedDay = Color.Maroon;
		private Color selectedForeColor = Color.White;
		private Color trailingForeColor = Color.Blue;
		private Color weekForeColor = Color.Blue;
		private Color captionColor = Color.Black;
		private Color captionHover = Color.Maroon;
		private Color navigateColor = Color.Black;
		private Color navigateHover = Color.Maroon;
		/// <summary>
		/// firstDate is the range anchor reset whenever Value changes in range mode; secondDate
		/// follows the cursor during a drag.
		/// </summary>
		private DateTime firstDate = DateTime.Now.Date;
		private DateTime secondDate = DateTime.Now.Date;
		private DateTime value = DateTime.Now.Date;

		/// <summary>
		/// Index of the grid cell under the cursor, or -1 when there is none or the cell is
		/// disabled.
		/// </summary>
		private int hoverCell = -1;
		private Bitmap crossImage;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label prev;
		private System.Windows.Forms.Label next;
		private System.Windows.Forms.Label month;
		private System.Windows.Forms.Label year;
		private System.Windows.Forms.ListBox months;
		private System.Windows.Forms.NumericUpDown years;
		private System.Windows.Forms.Button cmdToday;

		// Events
		public event EventHandler DateSelectEvent;
		/// <summary>
		/// Raised from the Value setter whenever the stored date changes, whatever caused the
		/// change.
		/// </summary>
		public event EventHandler ValueChangeEvent;
		/// <summary>
		/// Raised on mouse-up after a range-mode drag that ends on a different cell than it began
		/// on.
		/// </summary>
		public event EventHandler RangeSelectEvent;
		
		// Event handlers
		protected virtual void OnDateSelectEvent(EventArgs e) { if(DateSelectEvent!= null) DateSelectEvent(this, e); }
		protected virtual void OnValueChangeEvent(EventArgs e) { if(ValueChangeEvent!= null) ValueChangeEvent(this, e); }
		protected virtual void OnRangeSelectEvent(EventArgs e) { if(RangeSelectEvent!= null) RangeSelectEvent(this, e); }

		public void HideActiveControl()
		{
			if (activeControl != null)
			{
				activeControl.Hide();
				activeControl = null;
			}
		}
        /// <summary>
        /// Numbers the weekdays Monday 1 through Sunday 7, and OnPaint uses this as the count of
        /// previous-month cells before day 1 in a Sunday-first grid. Sunday gives 7, not 0, so a
        /// month starting on Sunday opens with a full row of the previous month and there is always
        /// at least one leading cell.
        /// </summary>
        private int getWeekDay(DayOfWeek x)
        {
            switch (x)
            {
                case DayOfWeek.Sunday: return 7;
                case DayOfWeek.Monday: return 1;
                case DayOfWeek.Tuesday: return 2;
                case DayOfWeek.Wednesday: return 3;
                case DayOfWeek.Thursday: return 4;
                case DayOfWeek.Friday: return 5;
                case DayOfWeek.Saturday: return 6;
                default: return 0;
            }
        }
        /// <summary>
        /// Month 0 stands for December of the year before, so OnPaint can pass Value.Month - 1 in
        /// January; for example (0, 2024) becomes (12, 2023) and returns 31. February gets 29 when
        /// the adjusted year is a leap year.
        /// </summary>
        private int getMaxDays(int m, int y)
        {
            if (m == 0)
            {
                m = 12;
                y--;
            }
            int[] monthLengths = new int[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
            if (m == 2 && DateTime.IsLeapYear(y)) return 29;
            return monthLengths[m - 1];
        }
		
        /// <summary>
        /// Raises any date below the DateTimePicker lower limit up to that limit, so an unset
        /// minimum of DateTime.MinValue reads back as the picker's limit.
        /// </summary>
        internal static DateTime EffectiveMinDate( DateTime minDate )
		{
            DateTime minimum = DateTimePicker.MinimumDateTime;
			if( minDate < minimum )
			{
				return minimum;
			}
			return minDate;
		}
		
		internal static DateTime EffectiveMaxDate( DateTime maxDate )
		{
            DateTime maximum = DateTimePicker.MaximumDateTime;
			if( maxDate > maximum )
			{
				return maximum;
			}
			return maxDate;
		}

		/// <summary>
		/// A new minimum pulls Value up when Value lies below it, through the Value setter, so
		/// ValueChangeEvent can fire; the repaint then crosses out the newly excluded cells.
		/// </summary>
		public DateTime MinDate
		{
			get
			{
				return EffectiveMinDate( min );
			}
			set
			{
				if( value != min )
				{
					min = value;
					
					if( Value < min )
					{
						Value = min;
					}

					Refresh();
				}
			}
		}

		/// <summary>
		/// Mirrors MinDate for the upper bound, but the repaint runs even when the maximum is
		/// unchanged.
		/// </summary>
		public DateTime MaxDate
		{
			get
			{
				return EffectiveMaxDate( max );
			}
			set
			{
				if( value != max )
				{
					max = value;
					
					if( Value > max )
					{
						Value = max;
					}
				}

				Refresh();
			}
		}
		
		/// <summary>
		/// Inverts OnPaint's layout of 20 by 15 pixel cells starting at (5, 50): the cell is row (Y
		/// - 50) / 15 times 7 plus column (X - 5) / 20. For example, X = 47 and Y = 82 give row 2,
		/// column 2, cell 16. Points outside the grid and cells dated outside MinDate..MaxDate give
		/// -1.
		/// </summary>
		private int FindMouseEventCell(MouseEventArgs e)
		{
			int cell;
			if ( e.Y > 139 || e.Y < 50 || e.X < 5 || e.X >144 ) cell = -1;
			else cell = (e.Y - 50) / 15 * 7 + (e.X - 5) / 20;
			// Before the first paint every dateGrid entry is DateTime.MinValue, which lies below
			// MinDate, so every cell reads as disabled.
			if ( cell < 0 || dateGrid[cell] < MinDate || dateGrid[cell] > MaxDate ) return -1;
			return cell;
		}

		/// <summary>
		/// Centres the month and year captions as one block, with the year label overlapping the
		/// month label's right edge by 3 pixels.
		/// </summary>
		private void CenterMonthYear()
		{
			month.Left = (this.Width - (month.Width + year.Width)) / 2 + 3;
			year.Left = month.Right - 3;
		}

		/// <summary>
		/// Sets the size that the hard-coded grid coordinates assume, then moves the caption,
		/// arrows and Today button to their final positions, replacing the ones InitializeComponent
		/// set.
		/// </summary>
		public RichCalendar()
        {
			// Sets control default size...
			this.Width = 152;
			this.Height = 173;

			// Setup for double buffer usage, no flickering when redrawing...
			this.DoubleBuffered = true;
			this.BackColor = Color.White;
			this.BorderStyle = BorderStyle.FixedSingle;
			
			InitializeComponent();
			year.Location = new Point(78, 7);
			month.Location = new Point(36, 7);
			next.Location = new Point(128, 6);
			prev.Location = new Point(4, 6);
			cmdToday.Location = new Point(50, 146);
			// Copying the embedded cross image into a second Bitmap lets the stream be closed,
			// because a Bitmap built from a stream needs that stream for its whole lifetime.
			Stream pic_stream = this.GetType().Assembly.GetManifestResourceStream("Norvedex.Common.UI.Win.RichCalendar.resources.cross.gif");
			using (Bitmap loaded = new Bitmap(pic_stream))
			{
				crossImage = new Bitmap(loaded);
			}
			pic_stream.Close();
		}
		
		/// <summary>
		/// The Value setter rewrites the captions only when the date changes, so the captions and
		/// the year spinner are filled from the initial date here.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl ();
			month.Text = (string)months.Items[value.Month - 1] + ",";
			year.Text = value.Year.ToString();
			years.Value = value.Year;
			CenterMonthYear();
		}

		[Category("Appearance")]
		public Color HeaderColor 
		{ 
			get { return header; }
			set 
			{ 
				header = value; 
				Refresh(); 
			}
		}

		[Category("Appearance")]
		public Color HoverDayColor 
		{ 
			get { return hoverColor; }
			set 
			{ 
				hoverColor = value; 
			}
		}

		[Category("Appearance")]
		public Color SelectedDayColor 
		{ 
			get { return selectedDay; }
			set 
			{ 
				selectedDay = value; 
				Refresh(); 
			}
		}

		[Category("Appearance")]
		public Color SelectedForeColor 
		{ 
			get { return selectedForeColor; }
			set 
			{ 
				selectedForeColor = value; 
				Refresh(); 
			}
		}

		[Category("Appearance")]
		public Color TrailingForeColor 
		{ 
			get { return trailingForeColor; }
			set 
			{ 
				trailingForeColor = value; 
				Refresh(); 
			}
		}

		[Category("Appearance")]
		public Color WeekForeColor 
		{ 
			get { return weekForeColor; }
			set 
			{ 
				weekForeColor = value; 
				Refresh(); 
			}
		}

		[Category("Appearance:Caption")]
		public Color CaptionColor
		{
			get { return captionColor; }
			set
			{ 
				captionColor = value;
				month.ForeColor = year.ForeColor = value;
			}
		}

		[Category("Appearance:Caption")]
		public Color CaptionHover
		{
			get { return captionHover; }
			set { captionHover = value; }
		}

		[Category("Appearance:Caption")]
		public Cursor CaptionCursor
		{
			get { return month.Cursor; }
			set { month.Cursor = year.Cursor = value; }
		}

		[Category("Appearance:Caption")]
		public System.Drawing.Font CaptionFont
		{
			get { return month.Font; }
			set { month.Font = year.Font = value; }
		}

		private void caption_MouseEnter(object sender, EventArgs e)
		{
			Label l = sender as Label;
			l.ForeColor = captionHover;
		}

		private void caption_MouseLeave(object sender, EventArgs e)
		{
			Label l = sender as Label;
			l.ForeColor = captionColor;
		}

		[Category("Appearance:Navigate")]
		public Cursor NavigatePrevCursor
		{
			get { return prev.Cursor; }
			set { prev.Cursor = value; }
		}

		[Category("Appearance:Navigate")]
		public Cursor NavigateNextCursor
		{
			get { return next.Cursor; }
			set { next.Cursor = value; }
		}
		
		[Category("Appearance:Navigate")]
		public Color NavigateColor
		{
			get { return navigateColor; }
			set { navigateColor = value; prev.ForeColor = next.ForeColor = value; }
		}
		
		[Category("Appearance:Navigate")]
		public Color NavigateHover
		{
			get { return navigateHover; }
			set { navigateHover = value; }
		}

		private void navigate_MouseEnter(object sender, EventArgs e)
		{
			Label l = sender as Label;
			l.ForeColor = NavigateHover;
		}

		private void navigate_MouseLeave(object sender, EventArgs e)
		{
			Label l = sender as Label;
			l.ForeColor = NavigateColor;
		}

        /// <summary>
        /// AddMonths takes the last day of the target month when the day does not fit, so March 31
        /// steps back to February 28 or 29; the Value setter then clamps the result.
        /// </summary>
        private void prev_MouseDown(object sender, MouseEventArgs e)
		{
			Value = Value.AddMonths(-1);
		}

        private void next_MouseDown(object sender, MouseEventArgs e)
		{
			Value = Value.AddMonths(1);
		}

		bool rangeSelect = false;

		[Category("Behavior")]
		public bool RangeSelect
		{
			get { return rangeSelect; }
			set { rangeSelect = value; }
		}

		/// <summary>
		/// The drag's anchor and moving end can come in either order; RangeStart and RangeEnd sort
		/// them so start &lt;= end.
		/// </summary>
		[Category("Data")]
		public DateTime RangeStart
		{
			get { if (firstDate < secondDate) return (firstDate); else return (secondDate); }
		}

		[Category("Data")]
		public DateTime RangeEnd
		{
			get { if (firstDate > secondDate) return (firstDate); else return (secondDate); }
		}
		
		/// <summary>
		/// False until Value is first assigned, so that first assignment runs even when it equals
		/// the initial date and still gets clamped.
		/// </summary>
		bool userHasSetValue;

		[RefreshProperties(RefreshProperties.All)]
		[Bindable(true)]
		public DateTime Value
		{
			get { return value; }
			set
			{
				bool changed = !value.Equals(Value);
				
				if (!userHasSetValue || changed)
				{
					if (value < MinDate) this.value = MinDate;
					else if (value > MaxDate) this.value = MaxDate;
					else this.value = value;
                    userHasSetValue = true;
					
					if (changed)
					{
						if (rangeSelect)
						{
							// Both range ends collapse to the assigned date, so a mouse-down on a
							// different date starts a new range.
							firstDate = secondDate = value;
						}
						
						month.Text = (string)months.Items[Value.Month - 1] + ",";
						year.Text = Value.Year.ToString();
						// Setting the spinner raises years_ValueChanged, which rebuilds the same
						// date from Value and reassigns it without a change, so the re-entry stops
						// there.
						years.Value = Value.Year;
						CenterMonthYear();
						Refresh();
						OnValueChangeEvent(EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Paints the header band and the weekday names starting from Sunday, then the 42 day
		/// cells. Cells of the neighbouring months use TrailingForeColor unless they fall inside a
		/// selected range, and every cell outside MinDate..MaxDate gets the cross image.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
			Graphics g = pe.Graphics;
            string[] dayStrings = new string[] { "Su", "Mo", "Tu", "We", "Th", "Fr", "Sa" };
			Font f = new Font("Tahoma", 8);
			SolidBrush foreBrush = new SolidBrush(this.ForeColor);
			SolidBrush selectedBrush = new SolidBrush(selectedForeColor);
			SolidBrush trailingBrush = new SolidBrush(trailingForeColor);
			SolidBrush weekBrush = new SolidBrush(weekForeColor);
			SolidBrush headerBrush = new SolidBrush(header);
			g.FillRectangle(headerBrush, 4, 4, this.Width - 10, 20);
			StringFormat centered = new StringFormat();
			centered.Alignment = StringAlignment.Center;
			RectangleF cellRect = new RectangleF(0, 28, 20, 20);
			int b;
            for (b = 0; b < 7; b++)
            {
                cellRect.X = 5 + 20 * b;
                g.DrawString(dayStrings[b], f, weekBrush, cellRect, centered);
            }
			g.DrawLine(new Pen(Color.LightGray), 4, 45, this.Width - 7, 45);
			DateTime firstOfMonth = new DateTime(Value.Year, Value.Month, 1);
            // leadingDays is the number of leading cells from the previous month, and daysInMonth
            // and daysInPrevMonth are the lengths of this month and the previous one.
            int leadingDays = getWeekDay(firstOfMonth.DayOfWeek);
			int daysInMonth, daysInPrevMonth;
            daysInMonth = getMaxDays(Value.Month, Value.Year);
            daysInPrevMonth = getMaxDays(Value.Month - 1, Value.Year);
			// An arrow is hidden when a day of the shown month equals MinDate or MaxDate exactly,
			// so navigation stops at the month that holds that bound.
			bool showPrev = true, showNext = true;
			DateTime dt;
			for (int i = 0; i < 42; i++)
			{
				cellRect.Y = 50 + (i / 7) * 15;
				cellRect.X = 5 + 20 * (i % 7);
				if (i == hoverCell) g.FillRectangle(new SolidBrush(hoverColor), cellRect.X + 1, cellRect.Y, 18, 14);
				if (i < leadingDays)
                {
                    dt = Value.AddMonths(-1);
                    // Leading cells count back from the end of the previous month. For example,
                    // with leadingDays = 3 and a 30-day previous month, cell 0 shows 28 and cell 2
                    // shows 30.
                    dt = new DateTime(dt.Year, dt.Month, i + daysInPrevMonth - leadingDays + 1);
					if (dt >= RangeStart && dt <= RangeEnd && rangeSelect)
					{
						g.FillRectangle(new SolidBrush(selectedDay), cellRect.X + 1, cellRect.Y, 18, 14);
						g.DrawString((i + daysInPrevMonth - leadingDays + 1).ToString(), f, selectedBrush, cellRect, centered);
					}
					else
					{
						g.DrawString((i + daysInPrevMonth - leadingDays + 1).ToString(), f, trailingBrush, cellRect, centered);
					}
                }
				else if (i - leadingDays >= daysInMonth)
                {
                    dt = Value.AddMonths(1);
                    // Trailing cells restart at 1 after this month's last day, i - leadingDays -
                    // daysInMonth + 1.
                    dt = new DateTime(dt.Year, dt.Month, i - leadingDays - daysInMonth + 1);
					if (dt >= RangeStart && dt <= RangeEnd && rangeSelect)
					{
					g.FillRectangle(new SolidBrush(selectedDay), cellRect.X + 1, cellRect.Y, 18, 14);
						g.DrawString((i - leadingDays - daysInMonth + 1).ToString(), f, selectedBrush, cellRect, centered);
					}
					else
					{
						g.DrawString((i - leadingDays - daysInMonth + 1).ToString(), f, trailingBrush, cellRect, centered);
					}
                }
                else
                {
                    dt = new DateTime(Value.Year, Value.Month, i - leadingDays + 1);
					if (dt == MinDate) showPrev = false;
					if (dt == MaxDate) showNext = false;
					// A day is highlighted when it is the selected day, or in range mode when it
					// lies between RangeStart and RangeEnd inclusive.
					if ((i - leadingDays + 1 == value.Day) || (dt >= RangeStart && dt <= RangeEnd && rangeSelect))
					{
						g.FillRectangle(new SolidBrush(selectedDay), cellRect.X + 1, cellRect.Y, 18, 14);
						g.DrawString((i - leadingDays + 1).ToString(), f, selectedBrush, cellRect, centered);
					}
					else
					{
						g.DrawString((i - leadingDays + 1).ToString(), f, foreBrush, cellRect, centered);
					}
                }
				// Neighbouring-month cells are recorded too, so clicking a leading or trailing day
				// moves Value into that month.
				dateGrid[i] = dt;
				 // Drawing...
				if ( dt < MinDate || dt > MaxDate ) g.DrawImage(crossImage, cellRect.X + 2, cellRect.Y);
			}
			prev.Visible = showPrev;
			next.Visible = showNext;
			g.DrawLine(new Pen(Color.LightGray), 4, 142, this.Width - 7, 142);
		}

		/// <summary>
		/// Today raises DateSelectEvent itself because it does not go through the grid's mouse-up
		/// path.
		/// </summary>
		private void cmdToday_Click(object sender, EventArgs e)
		{
			Value = DateTime.Now.Date;
			this.OnDateSelectEvent(e);
		}

		/// <summary>
		/// The month list and the year spinner are never shown together; activeControl lets the
		/// other one be hidden first.
		/// </summary>
		private void month_Click(object sender, EventArgs e)
		{
			if (activeControl != null) HideActiveControl();
			months.Location = new Point(year.Left - 65, year.Top - 2);
			months.Show();
			activeControl = months;
		}

		private void year_Click(object sender, EventArgs e)
		{
			if (activeControl != null) HideActiveControl();
			years.Location = new Point(year.Left, year.Top - 3);
			years.Show();
			activeControl = years;
		}
		/// <summary>
		/// Keeps the month and caps the day to its length in the new year, so February 29, 2024
		/// becomes February 28 when 2023 is chosen.
		/// </summary>
		private void years_ValueChanged(object sender, EventArgs e)
		{
            int days = getMaxDays(Value.Month, (int)years.Value);
            Value = new DateTime((int)years.Value, Value.Month, Math.Min(Value.Day, days));
		}

		/// <summary>
		/// The list index is zero-based, hence the + 1; the day is capped to the new month's
		/// length, so January 31 moved to April becomes April 30.
		/// </summary>
		private void months_Click(object sender, EventArgs e)
		{
            int days = getMaxDays(months.SelectedIndex + 1, Value.Year);
            int newDay;
            if (Value.Day <= days) newDay = Value.Day; else newDay = days;
            Value = new DateTime(Value.Year, months.SelectedIndex + 1, newDay);
			HideActiveControl();
		}

		private void RichCalendar_MouseLeave(object sender, EventArgs e)
		{
			hoverCell = -1;
			Refresh();
		}

		int mouseDownIndex = -1;
		bool processRangeSelection = false;

		/// <summary>
		/// Remembers the pressed cell so MouseUp can tell a click from a drag; in range mode a
		/// press on an enabled cell starts tracking, and the press itself selects that cell's date.
		/// </summary>
		private void RichCalendar_MouseDown(object sender, MouseEventArgs e)
		{
			mouseDownIndex = hoverCell;
			if (rangeSelect)
			{
				if (hoverCell >= 0)
				{
					processRangeSelection = true;
				}
			}
			if (hoverCell >= 0)
			{
				Value = dateGrid[hoverCell];
			}
		}

		/// <summary>
		/// A release outside the grid raises neither event, and range tracking ends in either case.
		/// </summary>
		private void RichCalendar_MouseUp(object sender, MouseEventArgs e)
		{
			if (hoverCell >= 0)
			{
				if (hoverCell == mouseDownIndex)
				{
					OnDateSelectEvent(e);
				}
			}
			if (rangeSelect)
			{
				processRangeSelection = false;
				if (hoverCell >= 0)
				{
					if (hoverCell != mouseDownIndex)
					{
						OnRangeSelectEvent(e);
					}
				}
			}
		}

		/// <summary>
		/// Repaints only when the hovered cell changes; while dragging, leaving the grid collapses
		/// the range back to its anchor.
		/// </summary>
		private void RichCalendar_MouseMove(object sender, MouseEventArgs e)
		{
			int index = FindMouseEventCell(e);
			if (hoverCell != index)
			{
				hoverCell = index;
				if (processRangeSelection)
				{
					if (hoverCell < 0) secondDate = firstDate;
					else secondDate = dateGrid[hoverCell];
				}
				Refresh();
			}
		}

		/// <summary>
		/// The year was already applied by years_ValueChanged, so Return only closes the spinner.
		/// </summary>
		private void years_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				HideActiveControl();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The months list and the year spinner start hidden and appear only when a caption is
		/// clicked.
		/// </summary>
		private void InitializeComponent()
		{
			this.prev = new System.Windows.Forms.Label();
			this.next = new System.Windows.Forms.Label();
			this.month = new System.Windows.Forms.Label();
			this.year = new System.Windows.Forms.Label();
			this.months = new System.Windows.Forms.ListBox();
			this.years = new System.Windows.Forms.NumericUpDown();
			this.cmdToday = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.years)).BeginInit();
			this.SuspendLayout();
			// 
			// prev
			// 
			this.prev.AutoSize = true;
			this.prev.BackColor = System.Drawing.Color.Transparent;
			this.prev.Cursor = System.Windows.Forms.Cursors.Hand;
			this.prev.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
			this.prev.Location = new System.Drawing.Point(4, 2);
			this.prev.Name = "prev";
			this.prev.Size = new System.Drawing.Size(22, 16);
			this.prev.TabIndex = 0;
			this.prev.Text = "◄";
			this.prev.MouseLeave += new System.EventHandler(this.navigate_MouseLeave);
			this.prev.MouseDown += new System.Windows.Forms.MouseEventHandler(this.prev_MouseDown);
			this.prev.MouseEnter += new System.EventHandler(this.navigate_MouseEnter);
			// 
			// next
			// 
			this.next.AutoSize = true;
			this.next.BackColor = System.Drawing.Color.Transparent;
			this.next.Cursor = System.Windows.Forms.Cursors.Hand;
			this.next.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
			this.next.Location = new System.Drawing.Point(126, 3);
			this.next.Name = "next";
			this.next.Size = new System.Drawing.Size(22, 16);
			this.next.TabIndex = 0;
			this.next.Text = "►";
			this.next.MouseLeave += new System.EventHandler(this.navigate_MouseLeave);
			this.next.MouseDown += new System.Windows.Forms.MouseEventHandler(this.next_MouseDown);
			this.next.MouseEnter += new System.EventHandler(this.navigate_MouseEnter);
			// 
			// month
			// 
			this.month.AutoSize = true;
			this.month.BackColor = System.Drawing.Color.Transparent;
			this.month.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
			this.month.Location = new System.Drawing.Point(54, 6);
			this.month.Name = "month";
			this.month.Size = new System.Drawing.Size(43, 14);
			this.month.TabIndex = 2;
			this.month.Text = "month";
			this.month.MouseLeave += new System.EventHandler(this.caption_MouseLeave);
			this.month.Click += new System.EventHandler(this.month_Click);
			this.month.MouseEnter += new System.EventHandler(this.caption_MouseEnter);
			// 
			// year
			// 
			this.year.AutoSize = true;
			this.year.BackColor = System.Drawing.Color.Transparent;
			this.year.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
			this.year.Location = new System.Drawing.Point(93, 6);
			this.year.Name = "year";
			this.year.Size = new System.Drawing.Size(30, 14);
			this.year.TabIndex = 3;
			this.year.Text = "year";
			this.year.MouseLeave += new System.EventHandler(this.caption_MouseLeave);
			this.year.Click += new System.EventHandler(this.year_Click);
			this.year.MouseEnter += new System.EventHandler(this.caption_MouseEnter);
			// 
			// months
			// 
			this.months.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
			this.months.FormattingEnabled = true;
			this.months.Items.AddRange(new object[] {
				"January",
				"February",
				"March",
				"April",
				"May",
				"June",
				"July",
				"August",
				"September",
				"October",
				"November",
				"December"});
			this.months.Location = new System.Drawing.Point(24, 23);
			this.months.Name = "months";
			this.months.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.months.Size = new System.Drawing.Size(66, 160);
			this.months.TabIndex = 4;
			this.months.Visible = false;
			this.months.Click += new System.EventHandler(this.months_Click);
			// 
			// years
			// 
			this.years.Cursor = System.Windows.Forms.Cursors.Default;
			this.years.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
			this.years.Location = new System.Drawing.Point(96, 23);
			this.years.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
			this.years.Minimum = new decimal(new int[] { 1753, 0, 0, 0 });
			this.years.Name = "years";
			this.years.Size = new System.Drawing.Size(46, 21);
			this.years.TabIndex = 0;
			this.years.Value = new decimal(new int[] { 1753, 0, 0, 0 });
			this.years.Visible = false;
			this.years.ValueChanged += new System.EventHandler(this.years_ValueChanged);
			this.years.KeyDown += new System.Windows.Forms.KeyEventHandler(this.years_KeyDown);
			// 
			// cmdToday
			// 
			this.cmdToday.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
			this.cmdToday.Location = new System.Drawing.Point(96, 139);
			this.cmdToday.Name = "cmdToday";
			this.cmdToday.Size = new System.Drawing.Size(50, 21);
			this.cmdToday.TabIndex = 5;
			this.cmdToday.Text = "Today";
			this.cmdToday.UseVisualStyleBackColor = true;
			this.cmdToday.Click += new System.EventHandler(this.cmdToday_Click);
			// 
			// RichCalendar
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.years);
			this.Controls.Add(this.months);
			this.Controls.Add(this.cmdToday);
			this.Controls.Add(this.year);
			this.Controls.Add(this.month);
			this.Controls.Add(this.next);
			this.Controls.Add(this.prev);
			this.Name = "RichCalendar";
			this.Size = new System.Drawing.Size(152, 173);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RichCalendar_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.RichCalendar_MouseMove);
			this.MouseLeave += new System.EventHandler(this.RichCalendar_MouseLeave);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RichCalendar_MouseUp);
			((System.ComponentModel.ISupportInitialize)(this.years)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
