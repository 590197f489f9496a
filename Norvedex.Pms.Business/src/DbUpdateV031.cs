/*
 * Schema update step whose ApplyUpdate does nothing, so applying it leaves the database unchanged.
 */
using Norvedex.Common;

using System.Data;

namespace Norvedex.Pms.Business {
	public class DbUpdateV031 : DbUpdateBase {
		public DbUpdateV031(int versionSerialNumber) : base(versionSerialNumber) {
		}

		public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans) {
		}
	}
}
