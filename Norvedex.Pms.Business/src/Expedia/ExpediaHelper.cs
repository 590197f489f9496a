/*
 * Reads and writes a per-portal-account Expedia rate adjustment stored as a MetaAttribute in the
 * distribution settings category. A read falls back to a default held under account 0 and copies
 * that value into the account's own attribute, so later reads find it directly; a write creates or
 * updates the attribute and saves it.
 */
namespace Norvedex.Pms.Business.Expedia
{
    public class ExpediaHelper
    {
        public decimal GetExpediaRateAdjustment(int paid)
        {
            StateToken token = new StateToken(paid, false);
            MetaAttribute ma = MetaAttribute.Get(token, MetaCategory.DistributionSettings, "ExpediaRateAdjustment");
            if (ma == null)
            {
                Common.Log.Debug("ExpediaHelper.GetExpediaRateAdjustment: Using Portal Default Value");
                // The default is read under account 0, separate from the per-account name, and is
                // not checked for null before NumberValue is read.
                var defa= MetaAttribute.Get(new StateToken(0, false), MetaCategory.DistributionSettings, "DefaultExpediaRateAdjustment");
                ma = MetaAttribute.Ensure(token, MetaCategory.DistributionSettings, "ExpediaRateAdjustment", defa.NumberValue);
            }

            return ma.NumberValue.Value;
        }

        public void SetExpediaRateAdjustment(int paid, decimal rate)
        {
            StateToken token = new StateToken(paid, false);
            MetaAttribute ma = MetaAttribute.Get(token, MetaCategory.DistributionSettings, "ExpediaRateAdjustment");
            //if the mattribute doesnt exist, it's a one time setup
            if (ma == null)
            {
                ma = MetaAttribute.Ensure(token, MetaCategory.DistributionSettings, "ExpediaRateAdjustment", rate);
            }
            else
            {
                ma.NumberValue = rate;
            }
            // The attribute is saved on its own here rather than through a parent object.
            ma.SuppressMarkAsChild();
            ma.Save();
        }
    }
}
