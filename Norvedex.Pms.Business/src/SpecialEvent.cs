/*
 * Special calendar events are kept as XML in the StringValue of MetaAttributes named SpecialEvent
 * in the SpecialEntities category. SpecialEvent serializes its public read-write properties
 * through InstanceSerializer and keeps either the backing MetaAttribute or its id. When only the
 * id is held, the attribute is loaded by id before Save or Delete. SpecialEventAnalizer loads all
 * events keyed by start time, and EventOnDay picks the event covering a given day, moving
 * recurring events into that day's year.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Norvedex.Pms.Business
{
  [Serializable]
  public class SpecialEvent : InstanceSerializer<SpecialEvent>
  {
    /// <summary>
    /// The attribute and id are private fields, so XmlSerializer leaves them out; the id is
    /// restored from the attribute when loading.
    /// </summary>
    [NonSerialized()]
    private MetaAttribute _ma;

    private double _id;

    public SpecialEvent()
    {
      this.StartDate = DateTime.Today;
      this.EndDate = DateTime.Today.AddDays(1);
      this.SelectedColor = Color.WhiteSmoke.ToArgb();
    }

    public string EventName { get; set; }

    public string Description { get; set; }

    public DateTime StartDate { get; set; }

    public DateTime EndDate { get; set; }

    public string FormattedDate
    {
      get
      {
        // Recurring events show month and day only, for example 12/24 - 12/26; others show full
        // short dates.
        if (Recurring)
          return string.Format("{0}/{1} - {2}/{3}", this.StartDate.Month, this.StartDate.Day, this.EndDate.Month, this.EndDate.Day);
        return string.Format("{0} - {1}", this.StartDate.ToShortDateString(), this.EndDate.ToShortDateString());
      }
    }


    public bool Recurring { get; set; }

    public double ID
    {
      get { return _id; }
    }

    public int SelectedColor { get; set; }

    public bool Gradient { get; set; }

    public static SpecialEvent New(StateToken token)
    {
      MetaAttribute ma = MetaAttribute.New(token);
      ma.Category = MetaCategory.SpecialEntities.ToString();
      ma.Name = "SpecialEvent";
      return new SpecialEvent() { _ma = ma, _id=ma.ID, SelectedColor = Color.WhiteSmoke.ToArgb() };
    }

    public void Save()
    {
      // Items from SpecialEventCollectionLite carry only the id, so the attribute is loaded here.
      // Items from SpecialEventCollection carry the attribute but leave ID at 0.
      if (_ma == null)
        _ma = MetaAttribute.Get(_id);
      _ma.StringValue = Serialize();
      _ma.Save();
    }

    public static SpecialEvent Get(double id)
    {
      MetaAttribute ma = MetaAttribute.Get(id);
      SpecialEvent se = Deserialize(ma.StringValue);
      se._ma = ma;
      se._id = ma.ID;
      return se;
    }

    public void Delete()
    {
      if (_ma == null)
        _ma = MetaAttribute.Get(_id);
      // Deletion only marks the attribute's status and saves it.
      _ma.Status = Status.Deleted;
      _ma.Save();
    }

    public static List<SpecialEvent> SpecialEventCollection(StateToken token)
    {
      MetaAttributeCollection mac = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(token, MetaCategory.SpecialEntities, "SpecialEvent"));
      List<SpecialEvent> eventCollection = new List<SpecialEvent>();
      foreach (MetaAttribute ma in mac)
      {
        SpecialEvent se = SpecialEvent.Deserialize(ma.StringValue);
        se._ma = ma;
        eventCollection.Add(se);
      }
      return eventCollection;
    }

    public static List<SpecialEvent> SpecialEventCollectionLite(StateToken token)
    {
      MetaAttributeCollection mac = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(token, MetaCategory.SpecialEntities, "SpecialEvent"));
      List<SpecialEvent> eventCollection = new List<SpecialEvent>();
      foreach (MetaAttribute ma in mac)
      {
        SpecialEvent se = SpecialEvent.Deserialize(ma.StringValue);
        se._id = ma.ID;
        eventCollection.Add(se);
      }
      return eventCollection;
    }
  }

  public class SpecialEventAnalizer
  {

    protected SortedList<DateTime, SpecialEvent> _sortedEvents;
    protected ComparerDates _comparer = new ComparerDates();

    public SpecialEventAnalizer(StateToken token)
    {
      List<SpecialEvent> events = SpecialEvent.SpecialEventCollectionLite(token);
      _sortedEvents = new SortedList<DateTime, SpecialEvent>(_comparer);
      foreach (SpecialEvent se in events)
      {
        // SortedList keys must be unique, so a repeated start time moves forward one tick at a
        // time to the first free key within the next hour. Two events starting at midnight are
        // keyed at midnight and at midnight plus one tick.
        if (_sortedEvents.ContainsKey(se.StartDate))
        {
          for (DateTime time = se.StartDate.AddTicks(1); time < se.StartDate.AddHours(1); time = time.AddTicks(1))
          {
            if (!_sortedEvents.ContainsKey(time))
            {
              _sortedEvents.Add(time, se);
              break;
            }
          }
        }
        else
        {
          _sortedEvents.Add(se.StartDate, se);
        }
      }
    }

    public SpecialEvent EventOnDay(DateTime day)
    {
      SpecialEvent se = null;

      foreach (KeyValuePair<DateTime, SpecialEvent> pair in _sortedEvents)
      {
        // Recurring events are moved by the year gap between the day and the event's end. Take an
        // event from Dec 30 2020 to Jan 2 2021 and the day Dec 31 2023: the gap is 2, raised to 3
        // because the event spans a year end and December is past January. That gives Dec 30 2023
        // to Jan 2 2024, which contains the day.
        int increaseYear = day.Year - pair.Value.EndDate.Year;
        if (pair.Value.Recurring)
        {
          if (pair.Value.StartDate.Year < pair.Value.EndDate.Year)
          {
            if (day.Month > pair.Value.EndDate.Month)
            {
              increaseYear += 1;
            }
          }
        }

        DateTime start = pair.Value.Recurring ? pair.Value.StartDate.AddYears(increaseYear).Date : pair.Value.StartDate.Date;
        DateTime end = pair.Value.Recurring ? pair.Value.EndDate.AddYears(increaseYear).Date : pair.Value.EndDate.Date;
        if (day.Year >= start.Year && day.Year <= end.Year)
        {
          if (day >= start)
          {
            if (se != null)
            {
              // When several events cover the day, the one with the earliest stored, unshifted
              // EndDate wins. On a tie, the later key in the sorted list wins.
              if (se.EndDate >= pair.Value.EndDate && day <= end)
              {
                se = pair.Value;
              }
            }
            else
            {
              if (day <= end)
              {
                se = pair.Value;
              }
            }
          }
        }
      }

      return se;
    }

  }

  public class ComparerDates : IComparer<DateTime>
  {
    #region IComparer<DateTime> Members

    /// <summary>
    /// Orders by raw ticks, ignoring DateTimeKind.
    /// </summary>
    public int Compare(DateTime x, DateTime y)
    {
      if (x.Ticks < y.Ticks)
        return -1;
      if (x.Ticks == y.Ticks)
        return 0;
      return 1;
    }

    #endregion
  }

}
