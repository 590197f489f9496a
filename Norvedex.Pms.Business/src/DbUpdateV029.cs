/*
 * A database update step for its version serial number whose ApplyUpdate changes nothing.
 */
using System;

namespace Norvedex.Pms.Business
{
	public class DbUpdateV029 : DbUpdateBase
	{
		public DbUpdateV029(Int32 versionSerialNumber)
			:base(versionSerialNumber)
		{
		}


		public override void ApplyUpdate(StateToken stateToken, System.Data.IDbTransaction trans)
		{
		}
	}
}
