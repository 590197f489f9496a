/*
 * Seeds two built-in PMS discounts, a fixed amount and a percent of the entire sale, each with
 * value 20 and code "built-in". It then records their IDs as the ManualFixedDiscount and
 * ManualPercentDiscount special entities. ApplyUpdate does not use the transaction and simply
 * delegates to CreateManualDiscounts with the state token.
 */
using Norvedex.Common.Data;
using System.Data.SqlClient;
using Norvedex.Common;
using System.Data;
using Norvedex.Pms.ImmediateJobs;

namespace Norvedex.Pms.Business
{
	public class DbUpdateV051 : DbUpdateBase
	{
		public DbUpdateV051(int schemaVersion)
			: base(schemaVersion)
		{

		}

		public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
		{
            CreateManualDiscounts(stateToken);
        }

        public static void CreateManualDiscounts(StateToken token)
        {
            Discount fixedDiscount = Discount.New(token);
            fixedDiscount.Amount.DiscountType = DiscountAmount.DiscountsType.Fixed;
            fixedDiscount.Amount.Value = 20;
            fixedDiscount.SalesTarget = SalesRestrictions.PMS;
            fixedDiscount.TypeOfDiscount = ProductBaseType.AutoDiscount;
            fixedDiscount.Name = "Manual Fixed Discount";
            fixedDiscount.Code = "built-in";
            // Save returns the persisted object, which is cast back and kept, so the ID read
            // further down is the one assigned on save.
            fixedDiscount = (Discount) fixedDiscount.Save();

            Discount percentDiscount = Discount.New(token);
            percentDiscount.Amount.DiscountType = DiscountAmount.DiscountsType.Percent;
            percentDiscount.Amount.TypeOfPercent = DiscountAmount.PercentOf.Entire;
            percentDiscount.Amount.Value = 20;
            percentDiscount.SalesTarget = SalesRestrictions.PMS;
            percentDiscount.TypeOfDiscount = ProductBaseType.AutoDiscount;
            percentDiscount.Name = "Manual Percent Discount";
            percentDiscount.Code = "built-in";
            percentDiscount = (Discount) percentDiscount.Save();

            // Runs only after both saves have returned, so both special entities point at stored
            // discounts.
            SpecialEntities.ManualFixedDiscount.Set(fixedDiscount.ID, token);
            SpecialEntities.ManualPercentDiscount.Set(percentDiscount.ID, token);
        }
    }
}
