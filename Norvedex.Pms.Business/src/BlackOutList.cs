/*
 * Keeps a list of blackout periods and answers whether a stay avoids all of them. Each
 * FreeOfBlackOuts overload reduces its input to one check-in and check-out date and hands that
 * range to CheckRange. CheckRange scans the periods in list order and returns false at the first
 * overlap. Serialize and Deserialize pass the whole list through InstanceSerializer as a string.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class BlackOutList : List<Business.BlackOut>
	{
		public string Serialize()
		{
			return InstanceSerializer<BlackOutList>.SerializeInstance(this);
		}

		public static BlackOutList Deserialize(string serialized)
		{
			return InstanceSerializer<BlackOutList>.Deserialize(serialized);
		}

		/// <summary>
		/// The range runs from the earliest first lodging date to the day after the latest last
		/// lodging date, and only lodging containers and lodging packages count. With none of them,
		/// check-in stays MaxValue and check-out stays MinValue, an inverted range.
		/// </summary>
		public bool FreeOfBlackOuts(IEnumerable<ContainerLite> containerLites, bool online)
		{
            var newCheckInDate = DateTime.MaxValue;
            var newCheckOutDate = DateTime.MinValue;
            foreach (var c in containerLites)
            {
                if (c.Type == Container.ContainerType.Lodging || c.IsLodgingPackage)
                {
                    if (c.GetFirstLodgingDate < newCheckInDate) newCheckInDate = c.GetFirstLodgingDate;
                    if (c.GetLastLodgingDate > newCheckOutDate) newCheckOutDate = c.GetLastLodgingDate.AddDays(1);
                }
            }
            return CheckRange(online, newCheckInDate, newCheckOutDate);
		}
        public bool FreeOfBlackOuts(IEnumerable<Container> container, bool online)
        {
            var newCheckInDate = DateTime.MaxValue;
            var newCheckOutDate = DateTime.MinValue;
            foreach (Container c in container)
            {
                if (c.Type == Container.ContainerType.Lodging || c.IsLodgingPackage)
                {
                    var chk = c.GetFirstLodgingDate();
                    if (chk != null && chk < newCheckInDate) newCheckInDate = (DateTime)c.GetFirstLodgingDate();
                    var chk1 = c.GetLastLodgingDate();
                    if (chk1 != null && chk1 > newCheckOutDate) newCheckOutDate = c.GetLastLodgingDate().Value.AddDays(1);
                }
            }
            return CheckRange(online, newCheckInDate, newCheckOutDate);
        }
        public bool FreeOfBlackOuts(Invoice inv, bool online)
        {
            DateTime checkin = inv.CheckInDate.Value, checkout = inv.CheckOutDate.Value;
            return CheckRange(online, checkin, checkout);            
        }

        private bool CheckRange(bool online, DateTime checkin, DateTime checkout)
        {
            foreach (BlackOut bo in this)
            {
                // A blackout applies when it isn't online-only, or when the stay is online. Three
                // inclusive tests detect overlap: check-in inside the blackout, check-out inside
                // it, or the blackout starting within the stay. Example: a blackout from the 10th
                // to the 12th and a stay from the 5th to the 20th match only the third test and
                // are rejected.
                if (bo.OnlineReservationsOnly == false || online)
                if ((checkin >= bo.Start && checkin <= bo.End) ||
                    (checkout >= bo.Start && checkout <= bo.End) ||
                    (bo.Start >= checkin && bo.Start <= checkout))
                    return false;
            }
            return true;
        }
	}
}
