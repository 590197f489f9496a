/*
 * A time-of-day editor built from a ComboBox that shows the formatted time and a hidden up-down
 * DateTimePicker at the same spot. Clicking or dropping down the combo shows and focuses the
 * picker. A picker change stores the new time through SetTextValue(TimeSpan) and hides the picker,
 * and losing focus also hides it. Text typed into the combo is parsed with TimeSpan.TryParse when
 * the combo is left. The allowed range lives on the picker as MinDate and MaxDate on today's date,
 * and each change to _value is checked against it before ValueChanged is raised.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Norvedex.Common.UI.Win
{
    public class RichTimePicker : System.Windows.Forms.Panel
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboField;
        private System.Windows.Forms.DateTimePicker timerPicker;

        [Category("Data"), Bindable(true)]
        public TimeSpan Value
        {
            get
            {
                return _value;
            }
            set
            {
                SetTextValue(value);		// Force a reformat

            }
        }

        [Category("Data")]
		public TimeSpan MinTime
        {
            get
            {
				return timerPicker.MinDate.TimeOfDay;
            }
            set
            {			
                // Stored as today plus the span; a span of 25 hours lands on tomorrow, past
                // MaxDate, so it is rejected, as is a negative span or one later than MaxTime.
                DateTime t = DateTime.Now.Date + value;
                if (value.CompareTo(TimeSpan.Zero) >= 0 && t.CompareTo(timerPicker.MaxDate) <= 0)
                {
                    timerPicker.MinDate = t;
                }
            }
        }

        [Category("Data")]
		public TimeSpan MaxTime
        {
            get
            {
				return timerPicker.MaxDate.TimeOfDay;
			}
			set
			{
                DateTime t = DateTime.Now.Date + value;
                // Must not be earlier than MinDate and not past 23:59:59, matching the picker's
                // initial MaxDate.
                if (t.CompareTo(timerPicker.MinDate) >= 0 && value.CompareTo(new TimeSpan(23,59,59))<= 0)
                {
                    timerPicker.MaxDate = t;
                }
			}
		}

        private TimeSpan _value = DateTime.Now.TimeOfDay;
		/// <summary>
		/// Standard DateTime format string; "t" is the short time pattern.
		/// </summary>
		private string format = "t";

        [Category("Appearance")]
        public string Format
		{
			get 
			{ 
				return format;
			}
			set 
			{
                // Null is accepted, two nulls count as equal, and any change reformats the shown
                // text.
                if ((value != null && !value.Equals(format)) ||
                    (value == null && format != null))
                {
                    format = value;
                    SetTextValue();
                }
			}
        }

        [Category("Appearance")]
        public System.Drawing.Font Font
        {
            get
            {
                return this.timerPicker.Font;
            }
            set
            {
                this.timerPicker.Font = value;
                this.comboField.Font = value;
            }
        }

        [Category("Appearance")]
        public System.Drawing.Color Foreground
        {
            get
            {
                return this.timerPicker.ForeColor;
            }
            set
            {
                // Foreground and Background also set the picker's calendar colours so both child
                // controls match.
                this.timerPicker.ForeColor = value;
                this.timerPicker.CalendarForeColor = value;
                this.comboField.ForeColor = value;
            }
        }

        [Category("Appearance")]
        public System.Drawing.Color Background
        {
            get
            {
                return this.timerPicker.BackColor;
            }
            set
            {
                this.timerPicker.BackColor = value;
                timerPicker.CalendarMonthBackground = value;
                this.comboField.BackColor = value;
            }
        }

        #region Events

        public event EventHandler ValueChanged;

        #endregion // Events

        public RichTimePicker()
        {
            InitializeComponent();
            // Shows the initial _value, the time of day at construction.
            SetTextValue();
            timerPicker.Format = DateTimePickerFormat.Time;
            timerPicker.ShowUpDown = true;
            timerPicker.Visible = false;
        }

        #region class RichTimePicker: Event handlers
        private void timerPicker_ValueChanged(object sender, EventArgs e)
        {
    		// SetTextValue(TimeSpan) may ignore the picked time, but the picker is hidden either
    		// way.
    		SetTextValue(timerPicker.Value.TimeOfDay);
			timerPicker.Visible = false;

        }

        private void timerPicker_LostFocus(object sender, EventArgs e)
        {
            SetTextValue();
            timerPicker.Visible = false;
        }

        private void comboField_Click(object sender, EventArgs e)
        {
			timerPicker.Visible = true;
			timerPicker.Focus();

        }

        private void comboField_DropDown(object sender, EventArgs e)
        {
			timerPicker.Visible = true;
			timerPicker.Focus();
        }

        private void comboField_KeyDown(object sender, KeyEventArgs e)
        {
            // Passes the combo's own KeyEventArgs to the panel's OnKeyDown, so a SuppressKeyPress
            // set there also stops the key in the combo.
            OnKeyDown(e);
        }

        /// <summary>
        /// Wired to the combo's Leave event in InitializeComponent.
        /// </summary>
        private void comboField_ValueMemberChanged(object sender, EventArgs e)
        {
            SetValidTime(comboField.Text);
        }

        #endregion // Event handlers

        #region class RichTimePicker: Overrides
        protected void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }
        private void SetValidTime(string time)
        {
            TimeSpan t;

            // A parse failure restores the text of the current value and discards what was typed.
            if (TimeSpan.TryParse(time, out t))
            {
                SetTextValue(t);
            }
            else
            {
                SetTextValue();

            }
        }

        private void SetTextValue(TimeSpan value)
        {
            // CompareTo returns 0 for equal spans, so reassigning the current time raises nothing.
            if (value.CompareTo(_value) == 0 || value.CompareTo(MinTime)<0 ||  value.CompareTo(MaxTime)>0)
            {
                //date did not change.
                return;
            }
            this._value = value;
            SetTextValue();
            OnValueChanged(EventArgs.Empty);
        }

        private void SetTextValue()
        {
            // A TimeSpan cannot be formatted with DateTime patterns such as "t", so it is added to
            // today's date first; clearing Items keeps the drop-down list empty.
            DateTime t = DateTime.Now.Date + Value;
            string  text = t.ToString(Format);
            comboField.Items.Clear();
            comboField.Text = text;

        }

        /// <summary>
		/// The OnKeyDown event is raised when the user presses a key on the keyboard.
		/// </summary>
		/// <param name="e">A KeyEventArgs object that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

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

            // A, P and M let AM/PM designators be typed; the Oemcomma entry and the KeyValue
            // checks admit separator keys.
            if (e.KeyCode == Keys.Back
                || e.KeyCode == Keys.Delete
                || e.KeyData == Keys.Oemcomma // :
                || e.KeyData == Keys.Space // space
                || e.KeyCode == Keys.A // A
                || e.KeyCode == Keys.P // P
                || e.KeyCode == Keys.M // M
                || e.KeyCode == Keys.Left
                || e.KeyCode == Keys.Right
                || e.KeyValue == 15 // :
                || e.KeyValue == 77 // M
                || e.KeyValue == 80 // P
                || e.KeyValue == 186 // :
                )
            {
                return; // editing keys and time separators are OK
            }
            // Writes each rejected key to the console before dropping it.
            Console.WriteLine("Suppressed key = '" + e.KeyValue + "' '" + e.KeyData + "' '" + e.KeyCode + "'");

			
			e.SuppressKeyPress = true;


		} // OnKeyDown

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion // Overrides

        #region Designer generated code

        /// <summary>
        /// MinDate at today's midnight and MaxDate one second before the next midnight give a
        /// full-day default range; both controls share location (3,30), so the shown picker covers
        /// the combo.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboField = new System.Windows.Forms.ComboBox();
            this.timerPicker = new System.Windows.Forms.DateTimePicker();
            this.SuspendLayout();
            // 
            // comboField
            // 
            this.comboField.FormattingEnabled = true;
            this.comboField.IntegralHeight = false;
            this.comboField.Location = new System.Drawing.Point(3, 30);
            this.comboField.Name = "comboField";
            this.comboField.Size = new System.Drawing.Size(197, 27);
            this.comboField.TabIndex = 1;
            this.comboField.Leave += new System.EventHandler(this.comboField_ValueMemberChanged);
            this.comboField.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboField_KeyDown);
            this.comboField.DropDown += new System.EventHandler(this.comboField_DropDown);
            this.comboField.Click += new System.EventHandler(this.comboField_Click);
            // 
            // timerPicker
            // 
            this.timerPicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.timerPicker.Location = new System.Drawing.Point(3, 30);
            this.timerPicker.MaxDate = DateTime.Now.Date.AddDays(1.0).AddSeconds(-1.0);
            this.timerPicker.MinDate = DateTime.Now.Date;
            this.timerPicker.Name = "timerPicker";
            this.timerPicker.ShowUpDown = true;
            this.timerPicker.Size = new System.Drawing.Size(197, 27);
            this.timerPicker.TabIndex = 2;
            this.timerPicker.ValueChanged += new System.EventHandler(this.timerPicker_ValueChanged);
            this.timerPicker.LostFocus += new System.EventHandler(this.timerPicker_LostFocus);
            // 
            // RichTimePicker
            // 
            this.AutoSize = true;
            this.Controls.Add(this.comboField);
            this.Controls.Add(this.timerPicker);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Size = new System.Drawing.Size(200, 33);
            this.ResumeLayout(false);
        }

        #endregion // Designer generated code
    }
}
