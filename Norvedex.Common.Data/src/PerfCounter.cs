using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace Norvedex.Common.Data
{
    /// <summary>
    /// Names the Windows performance counter category of a CounterCollection. The category is created as
    /// "&lt;CommonSettings.PerformanceCountersCategory&gt; &lt;name&gt;"; with that setting empty, no category is made.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PerfCounterCategoryAttribute : Attribute
    {
        public readonly string Name;

        public PerfCounterCategoryAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Declares a Counter field of a CounterCollection as a performance counter of the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class PerfCounterAttribute : Attribute
    {
        public readonly PerformanceCounterType Type;
        public readonly string Help;

        public PerfCounterAttribute(PerformanceCounterType type, string help)
        {
            Type = type;
            Help = help;
        }
    }

    /// <summary>
    /// One counter. It always counts in memory; once its collection has attached a performance counter
    /// (and, for average counters, its base), it also updates that.
    /// </summary>
    public class Counter
    {
        private long _count;
        private long _ticks;
        private PerformanceCounter _counter;
        private PerformanceCounter _base;

        internal void Attach(PerformanceCounter counter, PerformanceCounter baseCounter)
        {
            _counter = counter;
            _base = baseCounter;
        }

        public void Increment()
        {
            Interlocked.Increment(ref _count);
            if (_counter != null)
                _counter.Increment();
        }

        /// <summary>
        /// Registers the time elapsed since start and returns it (Ticks and Clocks are the elapsed amounts).
        /// </summary>
        public TimeStamp RegisterTimeInterval(TimeStamp start)
        {
            TimeStamp elapsed = start.End();
            Interlocked.Increment(ref _count);
            Interlocked.Add(ref _ticks, elapsed.Ticks);
            if (_counter != null)
            {
                // An AverageTimer32 takes performance-counter clocks, its AverageBase the number of samples.
                _counter.IncrementBy(elapsed.Clocks);
                if (_base != null)
                    _base.Increment();
            }
            return elapsed;
        }
    }

    /// <summary>
    /// Base of a set of counters: binds every [PerfCounter] Counter field to a counter of the category named
    /// by [PerfCounterCategory], creating the category when missing. Where that can't be done (no category
    /// setting, no rights, no performance counters on this platform) the counters count in memory only.
    /// </summary>
    public abstract class CounterCollection
    {
        protected CounterCollection()
        {
            PerfCounterCategoryAttribute category = (PerfCounterCategoryAttribute)Attribute.GetCustomAttribute(GetType(), typeof(PerfCounterCategoryAttribute));
            string prefix = null;
            try
            {
                prefix = CommonSettings.PerformanceCountersCategory;
            }
            catch (Exception)
            {
                // no settings provider yet
            }
            if (category == null || string.IsNullOrEmpty(prefix))
                return;

            string categoryName = prefix + " " + category.Name;
            FieldInfo[] fields = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
            try
            {
                if (!PerformanceCounterCategory.Exists(categoryName))
                {
                    CounterCreationDataCollection data = new CounterCreationDataCollection();
                    foreach (FieldInfo field in fields)
                    {
                        PerfCounterAttribute attr = (PerfCounterAttribute)Attribute.GetCustomAttribute(field, typeof(PerfCounterAttribute));
                        if (attr == null)
                            continue;
                        data.Add(new CounterCreationData(field.Name, attr.Help, attr.Type));
                        if (IsAverage(attr.Type))
                            data.Add(new CounterCreationData(field.Name + "Base", "", PerformanceCounterType.AverageBase));
                    }
                    PerformanceCounterCategory.Create(categoryName, category.Name, PerformanceCounterCategoryType.SingleInstance, data);
                }

                foreach (FieldInfo field in fields)
                {
                    PerfCounterAttribute attr = (PerfCounterAttribute)Attribute.GetCustomAttribute(field, typeof(PerfCounterAttribute));
                    Counter counter = field.GetValue(this) as Counter;
                    if (attr == null || counter == null)
                        continue;
                    counter.Attach(new PerformanceCounter(categoryName, field.Name, false),
                        IsAverage(attr.Type) ? new PerformanceCounter(categoryName, field.Name + "Base", false) : null);
                }
            }
            catch (Exception ex)
            {
                Log.Warn("Performance counters of category '" + categoryName + "' are not available; counting in memory only.", ex);
            }
        }

        private static bool IsAverage(PerformanceCounterType type)
        {
            return type == PerformanceCounterType.AverageTimer32 || type == PerformanceCounterType.AverageCount64;
        }
    }
}
