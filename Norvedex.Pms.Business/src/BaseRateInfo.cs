/*
 * Holds one base rate's fees and weekday and weekend prices, keyed by its rate type and product.
 */
namespace Norvedex.Pms.Business
{
    public class BaseRateInfo
    {
        public double BaseRateId;
        public double RateTypeId;
        public double ProductTypeId;
        public decimal ExtraAdultFee;
        public decimal ExtraChildFee;
        public decimal WeekendRate;
        public decimal WeekdayRate;
        public int MinStay;

        /// <summary>
        /// Copies the ID, rate type, product, both extra-person fees and both rates from the given
        /// BaseRate.
        /// </summary>
        public BaseRateInfo(BaseRate br)
        {
            BaseRateId = br.ID;
            RateTypeId = br.RateTypeID;
            ProductTypeId = br.ProductID;
            ExtraAdultFee = br.ExtraAdultFee;
            ExtraChildFee = br.ExtraChildFee;
            WeekendRate = br.WeekendRate;
            WeekdayRate = br.WeekdayRate;
        }
    }
}
