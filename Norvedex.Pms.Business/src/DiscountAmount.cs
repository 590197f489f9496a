/*
 * Describes one discount: an optional amount, the kind of discount, and, for percentages, which
 * part of the reservation the percent applies to. Setters store the value and then raise
 * PropertyChanged, and ToString turns the kind and amount into a short label.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.SqlClient;
using Norvedex.Common;
using Norvedex.Common.Data;
namespace Norvedex.Pms.Business
{
    [Serializable]
	public class DiscountAmount : InstanceSerializer<DiscountAmount>, INotifyPropertyChanged
	{
        #region enums
		/// <summary>
		/// ToString does not read these Description templates and builds its own wording, so
		/// editing a template leaves ToString's output unchanged.
		/// </summary>
		public enum DiscountsType : int
		{
			[Description("{0} off")]
			Fixed, 
			[Description(" {0}% off {1}")]
            Percent, 
            [Description("{0} free night(s)")]
            FreeNights, 
            [Description("{0} Extra")]
            Extra,
            [Description("{0} off")]
            Package,
            [Description("{0} fixed Rate")]
            FixedRate,
		}
        public enum PercentOf
        {
            Entire,
            Rooms,
            Extras
        }
        #endregion
        #region fields 
        decimal? 		_value;
		DiscountsType _discountType;
		PercentOf _typeOfPercent;
		[NonSerialized] public bool OverridedAmount = false;
		#endregion

        #region properties

		public decimal? Value
		{
            get { return _value; }
			set
			{
				_value = value;
				RaisePropertyChanged("Value");
			}
		}
		public DiscountsType DiscountType
		{
			get { return _discountType; }
			set
			{
				_discountType = value;
				RaisePropertyChanged("DiscountType");
			}
		}
		public PercentOf TypeOfPercent
		{
			get { return _typeOfPercent; }
			set
			{
				_typeOfPercent = value;
				RaisePropertyChanged("TypeOfPercent");
			}
		}
        #endregion
        #region methods 
        public override string ToString()
        {            
            // A null Value is shown as 0. "C2" formats currency in the current culture, so a Fixed
            // discount of 10 reads "$10.00 off " under en-US. A Percent of 15 on Rooms reads "15%
            // off Rooms", and Entire gets its own wording.
            var v = Value ?? 0;
            switch (DiscountType)
            {                
                case DiscountsType.Fixed:	return v.ToString("C2") + " off ";                    
                case DiscountsType.Percent: return v + "% off " + ((TypeOfPercent == PercentOf.Entire) ? "Entire reservation " : TypeOfPercent.ToString());                    
                // The (int) cast truncates the amount, so 2.5 nights is pluralized as 2.
                case DiscountsType.FreeNights: return v + " nights free" + Str.Pluralize((int)v);
                case DiscountsType.Package: return "Free package ";
                case DiscountsType.Extra: return "Free extra ";
                case DiscountsType.FixedRate: return "Rate Adjusted to " + v.ToString("C2");
                default:					return "";  
            }
        }
        #endregion
        #region notify
        [field: NonSerialized, Norvedex.Common.NotUndoableAttribute]
		public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged(string fieldName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
		}

		#endregion
	}
}
