/*
 * Keeps a master and a slave time picker in an ordered range within one day; each side may be a
 * RichTimePicker or a DateTimePicker in time-only mode. The Master and Slave properties hide which
 * picker type is in use. DateTimePicker values are stored as the date captured at construction
 * plus a TimeSpan and are read back through TimeOfDay. When the master's value or enabled state
 * changes, the slave's bounds are recomputed to run from the master's time up to TimeRange seconds
 * later. If AutoSlave is set, the slave is also moved to the master's time plus AutoSlave seconds.
 * Assign the master before the slave, because attaching a slave reads the master's value.
 */
namespace Norvedex.Common.UI.Win
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class TimeRangeController : Component
    {
        private RichTimePicker masterTimePicker;
        private RichTimePicker slaveTimePicker;
        private DateTimePicker masterDateTimePicker;
        private DateTimePicker slaveDateTimePicker;
        /// <summary>
        /// Date part of every DateTimePicker value and bound; captured once in Initialize and not
        /// refreshed afterwards.
        /// </summary>
        private DateTime today;
        public int minimalRange;
        /// <summary>
        /// 23:59:59.999, the last millisecond of the day and the upper bound for both pickers.
        /// </summary>
        private TimeSpan endOfDay = new TimeSpan(0, 0x17, 0x3b, 0x3b, 0x3e7);
        /// <summary>
        /// Largest allowed gap from master to slave, in seconds; -1 means the only limit is
        /// endOfDay.
        /// </summary>
        private int timeRange = -1;
        /// <summary>
        /// Offset in seconds from the master; the slave is moved to that offset on each master
        /// change, and -1 turns this off.
        /// </summary>
        public int autoSlave = -1;
        private IContainer components;

        public TimeRangeController()
        {
            this.Initialize();
        }

        public TimeRangeController(IContainer container)
        {
            // Registers with the container so the controller is disposed along with it.
            container.Add(this);
            this.Initialize();
        }

        /// <summary>
        /// Clamps the master value into [MasterMinTime, MasterMaxTime]; the second check re-reads
        /// MasterValue, so it sees the result of the first clamp.
        /// </summary>
        private void AdjustMasterRange()
        {
            TimeSpan masterValue = this.MasterValue;
            if (masterValue.CompareTo(this.MasterMinTime) < 0)
            {
                this.MasterValue = this.MasterMinTime;
            }
            if (this.MasterValue.CompareTo(this.MasterMaxTime) > 0)
            {
                this.MasterValue = this.MasterMaxTime;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Initialize()
        {
            this.InitializeComponent();
            this.today = DateTime.Now.Date;
            this.endOfDay = new TimeSpan(0, 0x17, 0x3b, 0x3b, 0x3e7);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        private static void master_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Both branches recompute the slave's bounds, but only enabling re-applies AutoSlave, so a
        /// disabled master still bounds the slave without moving it.
        /// </summary>
        private void master_EnabledChanged(object sender, EventArgs e)
        {
            if (this.HaveSlave)
            {
                if (this.MasterEnabled)
                {
                    this.SetSlaveRange();
                    if (this.autoSlave != -1)
                    {
                        this.ApplyAutoSlave();
                    }
                }
                else
                {
                    this.SetSlaveRange();
                }
            }
        }

        /// <summary>
        /// Without AutoSlave the slave keeps its own value unless the master passes it: with the
        /// slave at 10:30, moving the master from 10:00 to 11:00 lifts the slave to 11:00.
        /// </summary>
        private void master_ValueChanged(object sender, EventArgs e)
        {
            if (this.HaveSlave)
            {
                this.SetSlaveRange();
                if (this.autoSlave != -1)
                {
                    this.ApplyAutoSlave();
                }
                else if (this.SlaveValue.CompareTo(this.MasterValue) < 0)
                {
                    this.SlaveValue = this.MasterValue;
                }
            }
        }

        /// <summary>
        /// Moves the slave to master + AutoSlave, but no later than the slave's maximum.
        /// </summary>
        private void ApplyAutoSlave()
        {
            // Example: a master at 09:00 with AutoSlave 1800 gives 09:30; a master at 23:45 with
            // AutoSlave 3600 gives 24:45, which lies past SlaveMaxTime and is capped. TimeSpan(0,
            // 0, n) is n seconds.
            TimeSpan slaveValue = this.MasterValue.Add(new TimeSpan(0, 0, this.autoSlave));
            if (slaveValue.CompareTo(this.SlaveMaxTime) > 0)
            {
                slaveValue = this.SlaveMaxTime;
            }
            this.SlaveValue = slaveValue;
        }

        /// <summary>
        /// Opens the master to the whole day, then pulls its current value inside those bounds.
        /// </summary>
        private void SetMasterRange()
        {
            this.MasterMinTime = TimeSpan.Zero;
            this.MasterMaxTime = this.endOfDay;
            this.AdjustMasterRange();
        }

        /// <summary>
        /// Sets the slave's bounds to [master, min(master + TimeRange seconds, endOfDay)].
        /// </summary>
        private void SetSlaveRange()
        {
            // Widening to the whole day first lets the slave value move anywhere, since a
            // DateTimePicker rejects a Value outside MinDate..MaxDate.
            this.SlaveMinTime = TimeSpan.Zero;
            this.SlaveMaxTime = this.endOfDay;
            // The slave is lifted before SlaveMinTime rises to the master, so it never sits below
            // the new minimum.
            if (this.SlaveValue.CompareTo(this.MasterValue) < 0)
            {
                this.SlaveValue = this.MasterValue;
            }
            this.SlaveMinTime = this.MasterValue;
            TimeSpan slaveMaxTime = this.endOfDay;
            if (this.timeRange != -1)
            {
                // Example: a master at 10:00 with TimeRange 3600 gives 11:00; a master at 23:30
                // gives 24:30, which is past endOfDay, so the maximum becomes 23:59:59.999.
                slaveMaxTime = this.MasterValue.Add(new TimeSpan(0, 0, this.timeRange));
                if (this.endOfDay.CompareTo(slaveMaxTime) < 0)
                {
                    slaveMaxTime = this.endOfDay;
                }
            }
            this.SlaveMaxTime = slaveMaxTime;
        }

        private static void slave_Enter(object sender, EventArgs e)
        {
        }

        [Category("Data")]
        public int AutoSlave
        {
            get
            {
                return this.autoSlave;
            }
            set
            {
                this.autoSlave = value;
            }
        }

        /// <summary>
        /// The Master properties below throw ArgumentException while this is false, except
        /// MasterEnabled's getter.
        /// </summary>
        public bool HaveMaster
        {
            get
            {
                return ((this.masterTimePicker != null) || (this.masterDateTimePicker != null));
            }
        }

        public bool HaveSlave
        {
            get
            {
                return ((this.slaveTimePicker != null) || (this.slaveDateTimePicker != null));
            }
        }

        [Category("Data"), DefaultValue(0)]
        public int MinimalRange
        {
            get
            {
                return this.minimalRange;
            }
            set
            {
                this.minimalRange = value;
            }
        }

        [Category("Data")]
        public RichTimePicker MasterTimePicker
        {
            get
            {
                return this.masterTimePicker;
            }
            set
            {
                // Only one kind of master is kept: assigning a RichTimePicker drops any
                // DateTimePicker master, and the DateTimePicker setter does the reverse.
                if ((this.masterDateTimePicker != null) && (value != null))
                {
                    this.masterDateTimePicker = null;
                }
                this.masterTimePicker = value;
                if (this.masterTimePicker != null)
                {
                    this.masterTimePicker.ValueChanged += new EventHandler(this.master_ValueChanged);
                    this.masterTimePicker.Enter += new EventHandler(TimeRangeController.master_Enter);
                    this.masterTimePicker.EnabledChanged += new EventHandler(this.master_EnabledChanged);
                    // Order matters: the master's bounds are set first, the slave's bounds are
                    // then built from the master's value, and finally the master is reset to
                    // 00:00.
                    this.SetMasterRange();
                    if (this.HaveSlave)
                    {
                        this.SetSlaveRange();
                    }
                    this.MasterValue = TimeSpan.Zero;
                }
            }
        }

        public DateTimePicker MasterDateTimePicker
        {
            get
            {
                return this.masterDateTimePicker;
            }
            set
            {
                if ((this.masterTimePicker != null) && (value != null))
                {
                    this.masterTimePicker = null;
                }
                this.masterDateTimePicker = value;
                if (this.masterDateTimePicker != null)
                {
                    this.masterDateTimePicker.ValueChanged += new EventHandler(this.master_ValueChanged);
                    this.masterDateTimePicker.Enter += new EventHandler(TimeRangeController.master_Enter);
                    this.masterDateTimePicker.EnabledChanged += new EventHandler(this.master_EnabledChanged);
                    // Time-only display with up/down buttons keeps the user from editing the date
                    // part, which stays on today.
                    this.masterDateTimePicker.Format = DateTimePickerFormat.Time;
                    this.masterDateTimePicker.ShowUpDown = true;
                    // MinDate is about to become today; if MaxDate were still earlier, the picker
                    // would reject a MinDate later than its MaxDate, so MaxDate is raised first.
                    if (this.masterDateTimePicker.MaxDate < this.today)
                    {
                        this.masterDateTimePicker.MaxDate = this.today + this.endOfDay;
                    }
                    this.masterDateTimePicker.MinDate = this.today;
                    // Limits the picker to today from 00:00 through 23:59:59.999.
                    this.masterDateTimePicker.MaxDate = this.today + this.endOfDay;
                    if (this.HaveSlave)
                    {
                        this.SetSlaveRange();
                    }
                    this.MasterValue = TimeSpan.Zero;
                }
            }
        }

        [Category("Data")]
        public TimeSpan MasterMaxTime
        {
            // A DateTimePicker master reports only the time of day of its MaxDate.
            get
            {
                if (this.masterTimePicker != null)
                {
                    return this.masterTimePicker.MaxTime;
                }
                if (this.masterDateTimePicker != null)
                {
                    return this.masterDateTimePicker.MaxDate.TimeOfDay;
                }
                throw new ArgumentException("No master timer set");
            }
            set
            {
                if (this.masterTimePicker != null)
                {
                    this.masterTimePicker.MaxTime = value;
                }
                else
                {
                    if (this.masterDateTimePicker == null)
                    {
                        throw new ArgumentException("No master timer set");
                    }
                    // If MinDate lies on a later date, a MaxDate of today plus value would fall
                    // below it, so MinDate is first moved back to today at the same time of day.
                    if (this.masterDateTimePicker.MinDate > (this.today + this.endOfDay))
                    {
                        this.masterDateTimePicker.MinDate = this.today + this.masterDateTimePicker.MinDate.TimeOfDay;
                    }
                    this.masterDateTimePicker.MaxDate = this.today + value;
                }
            }
        }

        [Category("Data")]
        public TimeSpan MasterMinTime
        {
            get
            {
                if (this.masterTimePicker != null)
                {
                    return this.masterTimePicker.MinTime;
                }
                if (this.masterDateTimePicker != null)
                {
                    return this.masterDateTimePicker.MinDate.TimeOfDay;
                }
                throw new ArgumentException("No master timer set");
            }
            set
            {
                if (this.masterTimePicker != null)
                {
                    this.masterTimePicker.MinTime = value;
                }
                else
                {
                    if (this.masterDateTimePicker == null)
                    {
                        throw new ArgumentException("No master timer set");
                    }
                    // This mirrors MasterMaxTime: a MaxDate before today would sit below the new
                    // MinDate, so it is first moved onto today.
                    if (this.masterDateTimePicker.MaxDate < this.today)
                    {
                        this.masterDateTimePicker.MaxDate = this.today + this.masterDateTimePicker.MaxDate.TimeOfDay;
                    }
                    this.masterDateTimePicker.MinDate = this.today + value;
                }
            }
        }

        [Category("Data")]
        public bool MasterEnabled
        {
            get
            {
                if (this.masterTimePicker != null)
                {
                    return this.masterTimePicker.Enabled;
                }
                // With no master this reads false instead of throwing.
                return ((this.masterDateTimePicker != null) && this.masterDateTimePicker.Enabled);
            }
            set
            {
                if (this.masterTimePicker != null)
                {
                    this.masterTimePicker.Enabled = value;
                }
                else if (this.masterDateTimePicker != null)
                {
                    this.masterDateTimePicker.Enabled = value;
                }
                else
                {
                    throw new ArgumentException("No master timer set");
                }
            }
        }

        [Category("Data")]
        public TimeSpan MasterValue
        {
            get
            {
                if (this.masterTimePicker != null)
                {
                    return this.masterTimePicker.Value;
                }
                if (this.masterDateTimePicker != null)
                {
                    return this.masterDateTimePicker.Value.TimeOfDay;
                }
                throw new ArgumentException("No master timer set");
            }
            set
            {
                if (this.masterTimePicker != null)
                {
                    this.masterTimePicker.Value = value;
                }
                else
                {
                    if (this.masterDateTimePicker == null)
                    {
                        throw new ArgumentException("No master timer set");
                    }
                    // The time is anchored to the captured date, so a value of 14:30 becomes today
                    // at 14:30.
                    this.masterDateTimePicker.Value = this.today + value;
                }
            }
        }

        [Category("Data")]
        public RichTimePicker SlaveTimePicker
        {
            get
            {
                return this.slaveTimePicker;
            }
            set
            {
                if ((this.slaveDateTimePicker != null) && (value != null))
                {
                    this.slaveDateTimePicker = null;
                }
                if (this.slaveTimePicker != null)
                {
                    this.slaveTimePicker.Enter -= new EventHandler(TimeRangeController.slave_Enter);
                }
                this.slaveTimePicker = value;
                if (value != null)
                {
                    // Syncs the new slave to the master at once; this reads MasterValue, so the
                    // setter throws ArgumentException when no master is attached.
                    this.master_ValueChanged(this, EventArgs.Empty);
                    this.slaveTimePicker.Enter += new EventHandler(TimeRangeController.slave_Enter);
                    this.SetSlaveRange();
                }
            }
        }

        [Category("Data")]
        public DateTimePicker SlaveDateTimePicker
        {
            get
            {
                return this.slaveDateTimePicker;
            }
            set
            {
                if ((this.slaveTimePicker != null) && (value != null))
                {
                    this.slaveTimePicker = null;
                }
                if (this.slaveDateTimePicker != null)
                {
                    this.slaveDateTimePicker.Enter -= new EventHandler(TimeRangeController.slave_Enter);
                }
                this.slaveDateTimePicker = value;
                if (value != null)
                {
                    // Same sync as for a RichTimePicker slave; it runs before the picker is set to
                    // time-only mode and given today's bounds, and SetSlaveRange runs again
                    // afterwards.
                    this.master_ValueChanged(this, EventArgs.Empty);
                    this.slaveDateTimePicker.Enter += new EventHandler(TimeRangeController.slave_Enter);
                    this.slaveDateTimePicker.Format = DateTimePickerFormat.Time;
                    this.slaveDateTimePicker.ShowUpDown = true;
                    if (this.slaveDateTimePicker.MaxDate < this.today)
                    {
                        this.slaveDateTimePicker.MaxDate = this.today + this.endOfDay;
                    }
                    // The minimum starts at the master's time when a master exists; SetSlaveRange
                    // then applies the TimeRange maximum.
                    this.slaveDateTimePicker.MinDate = this.today + (this.HaveMaster ? this.MasterValue : TimeSpan.Zero);
                    this.slaveDateTimePicker.MaxDate = this.today + this.endOfDay;
                    this.SetSlaveRange();
                }
            }
        }

        [Category("Data")]
        public TimeSpan SlaveMaxTime
        {
            get
            {
                if (this.slaveTimePicker != null)
                {
                    return this.slaveTimePicker.MaxTime;
                }
                if (this.slaveDateTimePicker != null)
                {
                    return this.slaveDateTimePicker.MaxDate.TimeOfDay;
                }
                throw new ArgumentException("No slave timer set");
            }
            set
            {
                if (this.slaveTimePicker != null)
                {
                    this.slaveTimePicker.MaxTime = value;
                }
                else
                {
                    if (this.slaveDateTimePicker == null)
                    {
                        throw new ArgumentException("No slave timer set");
                    }
                    // This uses the same guard as MasterMaxTime, so the new MaxDate never falls
                    // below a MinDate on a later date.
                    if (this.slaveDateTimePicker.MinDate > (this.today + this.endOfDay))
                    {
                        this.slaveDateTimePicker.MinDate = this.today + this.slaveDateTimePicker.MinDate.TimeOfDay;
                    }
                    this.slaveDateTimePicker.MaxDate = this.today + value;
                }
            }
        }

        [Category("Data")]
        public TimeSpan SlaveMinTime
        {
            get
            {
                if (this.slaveTimePicker != null)
                {
                    return this.slaveTimePicker.MinTime;
                }
                if (this.slaveDateTimePicker != null)
                {
                    return this.slaveDateTimePicker.MinDate.TimeOfDay;
                }
                throw new ArgumentException("No slave timer set");
            }
            set
            {
                if (this.slaveTimePicker != null)
                {
                    this.slaveTimePicker.MinTime = value;
                }
                else
                {
                    if (this.slaveDateTimePicker == null)
                    {
                        throw new ArgumentException("No slave timer set");
                    }
                    // This uses the same guard as MasterMinTime, so the new MinDate never exceeds
                    // a MaxDate left before today.
                    if (this.slaveDateTimePicker.MaxDate < this.today)
                    {
                        this.slaveDateTimePicker.MaxDate = this.today + this.slaveDateTimePicker.MaxDate.TimeOfDay;
                    }
                    this.slaveDateTimePicker.MinDate = this.today + value;
                }
            }
        }

        [Category("Data")]
        public bool SlaveEnabled
        {
            get
            {
                if (this.slaveTimePicker != null)
                {
                    return this.slaveTimePicker.Enabled;
                }
                // As for the master, no slave reads as false instead of throwing.
                return ((this.slaveDateTimePicker != null) && this.slaveDateTimePicker.Enabled);
            }
            set
            {
                if (this.slaveTimePicker != null)
                {
                    this.slaveTimePicker.Enabled = value;
                }
                else if (this.slaveDateTimePicker != null)
                {
                    this.slaveDateTimePicker.Enabled = value;
                }
                else
                {
                    throw new ArgumentException("No slave timer set");
                }
            }
        }

        [Category("Data")]
        public TimeSpan SlaveValue
        {
            get
            {
                if (this.slaveTimePicker != null)
                {
                    return this.slaveTimePicker.Value;
                }
                if (this.slaveDateTimePicker != null)
                {
                    return this.slaveDateTimePicker.Value.TimeOfDay;
                }
                throw new ArgumentException("No slave timer set");
            }
            set
            {
                if (this.slaveTimePicker != null)
                {
                    this.slaveTimePicker.Value = value;
                }
                else
                {
                    if (this.slaveDateTimePicker == null)
                    {
                        throw new ArgumentException("No slave timer set");
                    }
                    // Anchored to the captured date like MasterValue.
                    this.slaveDateTimePicker.Value = this.today + value;
                }
            }
        }

        /// <summary>
        /// Read only in SetSlaveRange, so a new value takes effect the next time the master changes
        /// or a picker is assigned.
        /// </summary>
        [Category("Data")]
        public int TimeRange
        {
            get
            {
                return this.timeRange;
            }
            set
            {
                this.timeRange = value;
            }
        }
    }
}
