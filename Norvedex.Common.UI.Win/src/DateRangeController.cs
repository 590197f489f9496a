/*
 * Ties two RichDatePicker controls so that the slave's allowed dates follow the master. Assigning
 * the master subscribes to its value, range-selection, enabled and focus events; each handler
 * recomputes the slave's MinDate and MaxDate through SetSlaveRange and may move the slave's value.
 * Assigning the slave runs the value-changed logic at once, so the master must be assigned first,
 * and the slave must be set before any master event fires.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    public class DateRangeController : System.ComponentModel.Component
    {
        private int _dateRange = 10;
        private RichDatePicker _master = null;
        private RichDatePicker _slave = null;
        /// <summary>
        /// Offset in days from the master's value; on each master change the slave is moved there.
        /// -1 turns this off.
        /// </summary>
        private int _autoSlave = -1;
        private int _minimalRange = 0;
        private System.ComponentModel.IContainer components = null;

        [Category("Data"),
        ]
        public RichDatePicker MasterDatePicker
        {
            get { return _master; }
            set
            {
                _master = value;
                if (_master != null)
                {
                    _master.ValueChanged += new EventHandler(MasterValueChanged);
                    _master.RangeSelectEvent += new EventHandler(MasterRangeSelectEvent);
                    _master.Enter += new EventHandler(MasterEnter);
                    _master.EnabledChanged += new EventHandler(MasterEnabledChanged);
                }
            }
        }

        private void MasterEnter(object sender, EventArgs e)
        {
            _master.SelectAll();
        }

        public bool ApplyIfMasterDisabled
        {
            get; set;
        }

        void MasterRangeSelectEvent(object sender, EventArgs e)
        {
            // В данном случае у нас окончательное окно 
            SetSlaveRange();

            // Moves the slave to the end of the master's selected range; if the picker rejects
            // that value, the slave goes to its MaxDate instead.
            if (_slave.Value != _master.RangeEnd && _slave.Value != _slave.MaxDate)
                try
                {
                    _slave.Value = _master.RangeEnd;
                }
                catch (Exception)
                {
                    _slave.Value = _slave.MaxDate;
                }

        }

        void MasterValueChanged(object sender, EventArgs e)
        {
            // В данном случае у нас стартовое окно
            SetSlaveRange();

            // Если разрешено автоматически выставлять слейв - выставляем
            if (_autoSlave != -1)
            {
                _slave.Value = _master.Value.AddDays(_autoSlave);
            }
        }

        /// <summary>
        /// Unlike a value change, this moves the slave only when the master has just become
        /// enabled.
        /// </summary>
        void MasterEnabledChanged(object sender, EventArgs e)
        {
            // В данном случае у нас стартовое окно
            SetSlaveRange();

            // Если разрешено автоматически выставлять слейв - выставляем
            if (_autoSlave != -1 && _master.Enabled)
            {
                _slave.Value = _master.Value.AddDays(_autoSlave);
            }
        }

        private void SetSlaveRange()
        {
            // When the master is disabled and ApplyIfMasterDisabled is false, the slave instead
            // gets a window of DateRange days on each side of the current time.
            if (!_master.Enabled && !ApplyIfMasterDisabled)
            {
                _slave.MinDate = DateTime.Now.AddDays(-_dateRange);
                _slave.MaxDate = DateTime.Now.AddDays(_dateRange);
                return;
            }

            // Skips reassignment when the slave already spans exactly from the master's value to
            // DateRange days later.
            if (_slave.MinDate == _master.Value && _slave.MaxDate == _master.Value.AddDays(_dateRange))
                return;

            // Example: with DateRange 10, MinimalRange 2 and the master on day D, the slave gets
            // D+2 to D+10. With MinimalRange 15 the maximum becomes D+15, so the window never ends
            // before it starts.
            _slave.MinDate = _master.Value.AddDays(_minimalRange);
            _slave.MaxDate = _master.Value.AddDays(Math.Max(_minimalRange, _dateRange));
        }

        [Category("Data"), ]
        public RichDatePicker SlaveDatePicker
        {
            get { return _slave; }
            set
            {
                if (_slave != null)
                   _slave.Enter -= new EventHandler(SlaveEnter);

                _slave = value;
                // Sets the new slave's range, and its AutoSlave value, at once; this reads the
                // master, which must already be assigned.
                MasterValueChanged(this, EventArgs.Empty);

                _slave.Enter += new EventHandler(SlaveEnter);
            }
        }

        private void SlaveEnter(object sender, EventArgs e)
        {
            _slave.SelectAll();
        }

        [Category("Data"), ]
        public int DateRange
        {
            get { return _dateRange; }
            set { _dateRange = value; }
        }

        [Category("Data"), ]
        public int AutoSlave
        {
            get { return _autoSlave; }
            set { _autoSlave = value; }
        }

        [Category("Data"), DefaultValue(0)]
        public int MinimalRange
        {
            get { return _minimalRange; }
            set { _minimalRange = value; }
        }

        public DateRangeController()
        {
            InitializeComponent();
        }

        public DateRangeController(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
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
            components = new System.ComponentModel.Container();
        }
    }
}
