/*
 * Holds one room type's availability for online listing: its name and description, standard and
 * maximum occupancy, extra-person fees and averaged rates. An instance is either built empty and
 * filled through its properties, or copied from an AvailableRoom. The copy passes the two
 * identifiers through PmsIDGenerator.GetEntityID and copies every other value unchanged, so ID and
 * RoomTypeID may differ from the source's values.
 */
using System;
using Norvedex.Pms.ImmediateJobs;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Lets runtime serializers that require this attribute persist an instance, private fields
	/// included.
	/// </summary>
	[Serializable]
	public class AvailableOnlineRoom
	{
		private int _PAID;
		private int _ID;
		private int _RoomTypeID;
		private string _RoomTypeName;
        private string _RoomTypeDescription;
        private int _StandardAdults;
        private int _StandardChildren;
        private int _BaseCapacity;
        private int _MaximumCapacity;
        private int _MaximumAdults;
        private int _MaximumChildren;
        private decimal _ExtraAdultFee;
        private decimal _ExtraChildFee;
		/// <summary>
		/// The five averaged amounts are stored exactly as assigned. This class neither computes
		/// them nor checks that they agree with one another.
		/// </summary>
		private decimal _AverageRate;
		private decimal _AverageRateWithMarkup;
		private decimal _AverageRateWithTax;
		private decimal _AverageRateWithTaxAndMarkup;
		private decimal _AverageTax;


		public int PAID {get {return _PAID;} set {_PAID = value;}}
		public int ID {get {return _ID;} set {_ID = value;}}
		public int RoomTypeID {get {return _RoomTypeID;} set { _RoomTypeID = value;}}
		public string RoomTypeName {get {return _RoomTypeName;} set {_RoomTypeName = value;}}
        public string RoomTypeDescription { get { return _RoomTypeDescription; } set { _RoomTypeDescription = value; } }
        public int StandardAdults { get { return _StandardAdults; } set { _StandardAdults = value; } }
        public int StandardChildren {get {return _StandardChildren;} set {_StandardChildren = value;}}
        public int BaseCapacity {get {return _BaseCapacity;} set {_BaseCapacity = value;}}
        public int MaximumCapacity { get { return _MaximumCapacity; } set { _MaximumCapacity = value; } }
        public int MaximumAdults { get { return _MaximumAdults; } set { _MaximumAdults = value; } }
        public int MaximumChildren {get {return _MaximumChildren;} set {_MaximumChildren = value;}}
        public decimal ExtraAdultFee { get { return _ExtraAdultFee; } set { _ExtraAdultFee = value; } }
        public decimal ExtraChildFee { get { return _ExtraChildFee; } set { _ExtraChildFee = value; } }
        public decimal AverageRate { get { return _AverageRate; } set { _AverageRate = value; } }
        public decimal AverageRateWithMarkup { get { return _AverageRateWithMarkup; } set { _AverageRateWithMarkup = value; } }
        public decimal AverageRateWithTax { get { return _AverageRateWithTax; } set { _AverageRateWithTax = value; } }
        public decimal AverageRateWithTaxAndMarkup { get { return _AverageRateWithTaxAndMarkup; } set { _AverageRateWithTaxAndMarkup = value; } }
        public decimal AverageTax { get { return _AverageTax; } set { _AverageTax = value; } }

        /// <summary>
        /// Leaves every number at zero and both strings null until the properties are set.
        /// </summary>
        public AvailableOnlineRoom() { }

        /// <summary>
        /// The room argument is read on the first line, so passing null throws a
        /// NullReferenceException before any field is set.
        /// </summary>
        public AvailableOnlineRoom(AvailableRoom room)
        {
            // PAID is copied as is, unlike the two identifiers below.
            this._PAID = room.PAID;
            // ID and RoomTypeID are stored in the form GetEntityID returns rather than the
            // source's raw values.
            this._ID = PmsIDGenerator.GetEntityID(room.ID);
            this._RoomTypeID = PmsIDGenerator.GetEntityID(room.RoomTypeID);
            this._RoomTypeName = room.RoomTypeName;
            this._RoomTypeDescription = room.RoomTypeDescription;
            this._StandardAdults = room.StandardAdults;
            this._StandardChildren = room.StandardChildren;
            this._BaseCapacity = room.BaseCapacity;
            this._MaximumCapacity = room.MaximumCapacity;
            this._MaximumAdults = room.MaximumAdults;
            this._MaximumChildren = room.MaximumChildren;
            this._ExtraAdultFee = room.ExtraAdultFee;
            this._ExtraChildFee = room.ExtraChildFee;
            this._AverageRate = room.AverageRate;
            this._AverageRateWithMarkup = room.AverageRateWithMarkup;
            this._AverageRateWithTax = room.AverageRateWithTax;
            this._AverageRateWithTaxAndMarkup = room.AverageRateWithTaxAndMarkup;
            this._AverageTax = room.AverageTax;
        }

	}
}
