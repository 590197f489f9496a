/*
 * Exposes the gift certificate settings stored under MetaCategory.GiftCertificateSettings for the
 * StateToken's account, read on each access through one MetaProvider; Refresh reloads that
 * provider so later reads see changed values.
 */
namespace Norvedex.Pms.Business.Settings
{
    using System.Resources;

    using Norvedex.Common.Data;

    public class GiftCertificates
    {
        private MetaProvider _provider;

        public decimal DefaultFaceValue
        {
            // 0.0m is the default handed to TryLoad for this key.
            get { return _provider.TryLoad("DefaultFaceValue", 0.0m); }
        }

        public decimal DefaultSalePrice
        {
            get { return _provider.TryLoad("DefaultSalePrice", 0.0m); }
        }

        public int? ExpirationMonths
        {
            get { return _provider.LoadNullableInt("ExpirationMonths"); }
        }

        public GiftCertificates(StateToken token)
        {
            _provider = new MetaProvider(MetaCategory.GiftCertificateSettings, token);
        }

        public void Refresh()
        {
            _provider.Refresh();
        }
    }
}
