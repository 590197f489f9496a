using System.Data;

using Norvedex.Pms.Business;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV026 : DbUpdateBase
    {
        public DbUpdateV026(int versionSerialNumber)
            : base(versionSerialNumber)
		{
		}

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            // Marking every tax dirty makes the collection save rebuild each tax matrix.
            TaxCollection taxes = TaxCollection.Get(stateToken);

            // force the matrix to be rebuilt
            foreach (Tax tax in taxes)
            {
                tax.ForceMatrixDirty();
            }

            // save the taxes by calling Save on the TaxCollection
            taxes.Save();
        }
    }
}
