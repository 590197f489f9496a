/*
 * A combo box that shows a date as text and opens a CalendarForm popup when message 0x0201 arrives
 * over the right end of the box. Value drives the shown text: each change reformats Text through
 * SetTextValue, pushes the date into the popup's calendar and raises ValueChanged. Text the user
 * types is parsed back in SetValidDate when focus leaves, either as a full date or, in
 * ExpirationMonth style, as month/year. Calendar value changes are posted to the control's own
 * message queue and applied later in WndProc. Day and range selections hide the popup and set
 * Value at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Norvedex.Common.UI.Win
{
    #region Class: RichDatePicker
    /// <summary>
    /// Most calendar-related properties store nothing here and read or write the popup's
    /// richCalendar directly, so they can only be used after the constructor has created _popup.
    /// </summary>
    public class RichDatePicker : ComboBox
    {
        #region Non-public fields

        /// <summary>
        /// Starts as a date with no time part, but the Value setter accepts any DateTime, and the
        /// Short and Long formats do not display the time.
        /// </summary>
        private DateTime value = DateTime.Now.Date;
        private DateTimePickerFormat format = DateTimePickerFormat.Short;
        private string customFormat;
        /// <summary>
        /// Copy of the last Text written by SetTextValue, which lets SetValidDate tell unedited
        /// text from user input.
        /// </summary>
        private string shownText;
        /// <summary>
        /// Created in the constructor and never replaced; every Calendar* and range property goes
        /// through it.
        /// </summary>
        private CalendarForm _popup;
        #endregion

        #region Events

        public event EventHandler RangeSelectEvent;
        public event EventHandler ValueChanged;
        /// <summary>
        /// Raised by SetValidDate after unparsable text has been replaced with the text of the
        /// unchanged Value.
        /// </summary>
        public event EventHandler OnInvalidDate;

        [Category("Property Changed")]
        public event EventHandler FormatChanged;

        #endregion // Events

        [Category("Data")]
        [Bindable(true)]
        public DateTime Value
        {
            get
            {
                return value;
            }
            set
            {
                // Assigning the current value does nothing: there is no reformat, no calendar
                // update and no ValueChanged.
                if (this.value != value)
                {
                    this.value = value;
                    SetTextValue();
                    // By the time ValueChanged fires, both Text and the calendar already show the
                    // new date.
                    _popup.richCalendar.Value = value;
                    OnValueChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Private message id posted to this control's own handle; WndProc recognises it and
        /// applies pendingValue.
        /// </summary>
        private const int WM_SETVALUEASYNC = 0xABCD;
        private DateTime pendingValue;
        /// <summary>
        /// Returns before the value is applied; Value changes only when the message loop dispatches
        /// the posted message, and each queued message applies whatever pendingValue holds at that
        /// moment.
        /// </summary>
        public void SetValueAsync(DateTime value)
        {
            this.pendingValue = value;
            NativeWIN32.PostMessage(this.Handle, WM_SETVALUEASYNC, 0, 0);
        }
        [Category("Behavior")]
        public bool RangeSelect
        {
            get
            {
                return _popup.richCalendar.RangeSelect;
            }
            set
            {
                _popup.richCalendar.RangeSelect = value;
            }
        }
        /// <summary>
        /// Chooses how SetValidDate parses typed text; changing it does not reformat the current
        /// Text.
        /// </summary>
        private DatePickerStyle _style;
        [Category("Behavior")]
        public DatePickerStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                _style = value;
            }
        }

        [Category("Data")]
        public DateTime MinDate
        {
            get
            {
                return _popup.richCalendar.MinDate;
            }
            set
            {
                _popup.richCalendar.MinDate = value;
            }
        }

        [Category("Data")]
        public DateTime MaxDate
        {
            get
            {
                return _popup.richCalendar.MaxDate;
            }
            set
            {
                _popup.richCalendar.MaxDate = value;
            }
        }

        /// <summary>
        /// Read-only here; the range is set only through the popup calendar.
        /// </summary>
        [Category("Data")]
        public DateTime RangeStart
        {
            get
            {
                return _popup.richCalendar.RangeStart;
            }
        }

        [Category("Data")]
        public DateTime RangeEnd
        {
            get
            {
                return _popup.richCalendar.RangeEnd;
            }
        }

        [Category("Appearance")]
        public System.Drawing.Font CalendarFont
        {
            get
            {
                return _popup.richCalendar.Font;
            }
            set
            {
                _popup.richCalendar.Font = value;
            }
        }

        [Category("Appearance")]
        public System.Drawing.Color CalendarForeColor
        {
            get
            {
                return _popup.richCalendar.ForeColor;
            }
            set
            {
                _popup.richCalendar.ForeColor = value;
            }
        }

        [Category("Appearance")]
        public System.Drawing.Color CalendarMonthBackground
        {
            get
            {
                return _popup.richCalendar.BackColor;
            }
            set
            {
                _popup.richCalendar.BackColor = value;
            }
        }

        [Category("Appearance")]
        public System.Drawing.Color CalendarTitleBackColor
        {
            get
            {
                return _popup.richCalendar.HeaderColor;
            }
            set
            {
                _popup.richCalendar.HeaderColor = value;
            }
        }
        [Category("Appearance")]
        public System.Drawing.Color CalendarTitleForeColor
        {
            get
            {
                return _popup.richCalendar.CaptionColor;
            }
            set
            {
                _popup.richCalendar.CaptionColor = value;
            }
        }

        [Category("Appearance")]
        public System.Drawing.Color CalendarTrailingForeColor
        {
            get
            {
                return _popup.richCalendar.TrailingForeColor;
            }
            set
            {
                _popup.richCalendar.TrailingForeColor = value;
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [Category("Appearance")]
        public DateTimePickerFormat Format
        {
            get
            {
                return format;
            }
            set
            {
                if (format != value)
                {
                    format = value;
                    SetTextValue();
                    OnFormatChanged(EventArgs.Empty);
                }
            }
        } // Format

        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Category("Behavior")]
        public string CustomFormat
        {
            get
            {
                return customFormat;
            }
            set
            {
                // Accepts null, and reformats only when the string actually differs, treating two
                // nulls as equal.
                if ((value != null && !value.Equals(customFormat)) ||
                    (value == null && customFormat != null))
                {
                    customFormat = value;
                    SetTextValue();
                }
            }
        } // CustomFormat


        /// <summary>
        /// SetTextValue runs before _popup exists, which works because it only touches Text;
        /// calendar-backed properties depend on the popup created below.
        /// </summary>
        public RichDatePicker()
            : base()
        {
            InitializeComponent();
            this.Size = new System.Drawing.Size(100, 20);
            SetTextValue();


            _popup = new CalendarForm();
            // Day and range selection close the popup and set Value immediately, while plain
            // calendar value changes go through SetValueAsync.
            _popup.richCalendar.DateSelectEvent += new EventHandler(richCalendar_DateSelectEvent);
            _popup.richCalendar.RangeSelectEvent += new EventHandler(richCalendar_RangeSelectEvent);
            _popup.richCalendar.ValueChangeEvent += new EventHandler(richCalendar_ValueChangeEvent);

        } // RichDatePicker

        protected virtual void OnFormatChanged(EventArgs e)
        {
            if (FormatChanged != null)
            {
                FormatChanged(this, e);
            }
        }

        protected void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this,e);
            }
        }

        void richCalendar_DateSelectEvent(object sender, EventArgs e)
        {
            _popup.Hide();
            Value = _popup.richCalendar.Value;

        }
        void richCalendar_ValueChangeEvent(object sender, EventArgs e)
        {
            this.SetValueAsync(_popup.richCalendar.Value);
        }
        /// <summary>
        /// The sender passed on is the calendar, not this picker.
        /// </summary>
        void richCalendar_RangeSelectEvent(object sender, EventArgs e)
        {
            _popup.Hide();
            Value = _popup.richCalendar.RangeStart;
            if (RangeSelectEvent != null)
            {
                RangeSelectEvent(sender, e);
            }
        }

        private void SetValidDate(string date)
        {

            try
            {
                // ExpirationMonth expects month/year: for text 3/27, year 27 is below 1000 and
                // becomes 2027, Value is first set to day 1 of month 3, then moved forward one
                // month and back one day, to the 31st.
                if (_style == DatePickerStyle.ExpirationMonth)
                {
                    // Text that is still the formatted Value is not month/year, so it is left as is.
                    if (date == shownText)
                    {
                        return;
                    }
                    // Text without a '/' makes dts[1] throw, and that ends up in the catch below
                    // like any other parse failure.
                    string[] dts = date.Split(new char[] { '/' });
                    int year = int.Parse(dts[1]);
                    if (year < 1000)
                    {
                        year += 2000;
                    }
                    Value = new DateTime(year, int.Parse(dts[0]), 1);
                    Value = Value.AddMonths(1).AddDays(-1.0);
                }
                else
                {
                    // Every other style parses with DateTime.Parse, following the current
                    // culture's date rules.
                    Value = DateTime.Parse(date);
                }
            }
            catch (Exception)
            {
                // Any exception, including a month outside 1 to 12, restores the text of the
                // unchanged Value before OnInvalidDate is raised.
                SetTextValue();

                if (OnInvalidDate != null)
                {
                    OnInvalidDate(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Formats Value according to format; Custom with a null or blank pattern shows empty text
        /// instead of falling back to Short.
        /// </summary>
        private void SetTextValue()
        {

            if (format == DateTimePickerFormat.Short)
            {
                Text = Value.ToShortDateString();
            }
            else if (format == DateTimePickerFormat.Long)
            {
                Text = Value.ToLongDateString();
            }
            else if (format == DateTimePickerFormat.Custom)
            {
                if (customFormat == null || string.IsNullOrEmpty(customFormat.Trim()))
                {
                    Text = "";
                }
                else
                {
                    Text = Value.ToString(customFormat);
                }
            }
            else
            {
                Text = "Unsupported format";
            }

            shownText = Text;

            OnTextChanged(EventArgs.Empty); //forec the event raised

            // Reselecting keeps the whole text highlighted, so the next typed character replaces
            // it.
            if (Focused)
            {
                SelectAll();
            }
        }

        /// <summary>
        /// base runs first, so KeyDown subscribers see every key, including those suppressed below.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // KeyData carries modifier bits, so Shift plus a digit falls outside this range and is
            // suppressed; the keypad test uses KeyCode and ignores modifiers.
            if ((int)e.KeyData >= (int)Keys.D0
                && (int)e.KeyData <= (int)Keys.D9)
            {
                return; // numbers are OK
            }
            if ((int)e.KeyCode >= (int)Keys.NumPad0
                && (int)e.KeyCode <= (int)Keys.NumPad9)
            {
                return; // numbers from keypad also OK
            }
            if (e.KeyCode == Keys.Back
                || e.KeyCode == Keys.Delete
                || e.KeyData == Keys.OemQuestion // /
                || e.KeyData == Keys.OemPeriod // .
                || e.KeyValue == 110 //decimal
                || e.KeyData == Keys.OemMinus // -
                || e.KeyValue == 109 // -
                || e.KeyCode == Keys.Divide // /
                || e.KeyCode == Keys.Left
                || e.KeyCode == Keys.Right
                )
            {
                return; // editing keys and separators are OK
            }
            // Stops the character from reaching the text; letters and every other key not listed
            // above are dropped.
            e.SuppressKeyPress = true;
        } // OnKeyDown

        /// <summary>
        /// Typed text is committed here and again in OnLostFocus; in ExpirationMonth style the
        /// second call returns early because the text already equals shownText.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SetValidDate(this.Text);
            base.OnLeave (e);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            SelectAll();
        }
        protected override void OnLostFocus(EventArgs e)
        {
            SetValidDate(this.Text);
            base.OnLostFocus(e);
        }

        protected override void WndProc(ref Message m)
        {

            // For message 0x0201 the low 16 bits of LParam hold the x coordinate, and only the
            // rightmost 25 pixels open the popup.
            if (m.Msg == 0x0201)
            {

                int x = m.LParam.ToInt32() & 0xffff;
                if (this.Width - 25 < x)
                {
                    Control top = this.TopLevelControl;
                    // Places the popup's right edge at the control's right edge, one pixel below
                    // the control.
                    Point pt = this.PointToScreen(new Point(this.Width - _popup.Width, this.Height + 1));
                    if (top != null)
                    {
                        Point box = top.PointToScreen(new Point(0, top.ClientSize.Height));
                        // If the popup would extend past the bottom of the top-level control's
                        // client area, it is moved above the control instead; with Height 20 and a
                        // popup height of 150 it rises by 172 pixels.
                        if (pt.Y + _popup.Height > box.Y) pt.Y -= (this.Height + 1 + _popup.Height + 1);
                    }

                    _popup.Location = pt;
                    // Raised before Show, so handlers can adjust the popup before it appears; the
                    // return below skips base.WndProc, so the combo box does not also process the
                    // message.
                    if (ExpandCalendarPreview != null)
                    {
                        ExpandCalendarPreview(this);
                    }
                    _popup.Show();
                    return;
                }
            }
            else if (m.Msg == WM_SETVALUEASYNC)
            {
                // pendingValue is read when the message is dispatched, not when it was posted.
                Value = pendingValue;
                //set here to avoid infiker calls while dragging
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Receives this picker as its argument just before the popup is shown.
        /// </summary>
        public event Action<object> ExpandCalendarPreview;

        #region Designer generated code

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }


        #endregion // Designer generated code

        #region DatePickerStyle enum

        /// <summary>
        /// Read only by SetValidDate: Normal parses full dates, while ExpirationMonth parses
        /// month/year and moves to the month's last day.
        /// </summary>
        public enum DatePickerStyle
        {
            Normal = 0,
            ExpirationMonth = 1
        }

        #endregion // DatePickerStyle enum
    }

    #endregion // Class: RichDatePicker

    #region WIN32API

    /// <summary>
    /// This class is use to send a message to async a value.
    /// </summary>
    public class NativeWIN32
    {
        /// <summary>
        /// PostMessage queues the message for the window's thread and returns without waiting,
        /// which is what defers SetValueAsync.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int PostMessage(
           IntPtr hWnd, // handle to destination window 
           int msg, // message 
           int wParam, // first message parameter 
           int lParam // second message parameter
        );
    }

    #endregion // WIN32API
}
