/*
 * Holds one blackout period: start and end dates, a name, and a flag that limits it to online
 * reservations. Each setter stores the value first and then raises PropertyChanged with the
 * property's name, so listeners read the new value.
 */
using System;
using System.Data.SqlClient;
using System.ComponentModel;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class BlackOut : INotifyPropertyChanged 
	{
		DateTime 	_start;
		DateTime 	_end;
        string      _name;
		bool        _online;

		public DateTime Start
		{
			get { return _start; }
			set
			{
				_start = value;
				RaisePropertyChanged("Start");
			}
		}
		public DateTime End
		{
			get { return _end; }
			set
			{
				_end = value;
				RaisePropertyChanged("End");
			}
		}
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }
		public bool OnlineReservationsOnly
		{
			get { return _online; }
			set
			{
				_online = value;
				RaisePropertyChanged("OnlineReservationsOnly");
			}
		}

		#region notify
		/// <summary>
		/// The event's backing field is excluded from serialization, so subscribers are not
		/// serialized along with the period.
		/// </summary>
		[field: NonSerialized, Norvedex.Common.NotUndoableAttribute]
		public event PropertyChangedEventHandler PropertyChanged;
		protected void RaisePropertyChanged(string property)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(property));
		}

		#endregion
	}
}
