/*
 * A payment account limited to the check type, whose check number is stored in the base class's
 * display account number. New and Get go through the client data portal, while GetRow builds an
 * instance directly from a payment accounts row.
 */
namespace Norvedex.Pms.Business
{
	using System;
	using Norvedex.Common;
	using HAPIModel = Model;

	[Serializable]
	public class CheckAccount : PaymentAccountBase
	{
		public string CheckNumber
		{
			get
			{
				return DisplayAccountNumber;
			}
			set
			{
				DisplayAccountNumber = value;
			}
		}

		private CheckAccount()
			: base()
		{
		}

		internal override bool IsValidPaymentAccountType( PaymentAccountType type )
		{
			return (type == PaymentAccountType.Check);
		}

		/// <summary>
		/// Returns a newly created check account
		/// </summary>
		/// <param name="state"></param>
		/// <param name="ownerID"></param>
		/// <returns></returns>
		public static CheckAccount New( StateToken state, double ownerID )
		{
			CheckAccount retVal = (CheckAccount) ClientDataPortal.Create( new CreateCriteriaBase( state, typeof( CheckAccount ) ) );
			// Each new account is tied to its owner and given a fixed name and the check type.
			retVal.ReferenceID = ownerID;
			retVal.Name = "Check Account";
			retVal._type = PaymentAccountType.Check;
			return retVal;
		}

		public static CheckAccount New( StateToken state, User owner )
		{
			return CheckAccount.New( state, owner.ID );
		}

		public static CheckAccount Get( double paymentAccountID )
		{
			CheckAccount retVal = (CheckAccount) ClientDataPortal.Fetch( new PaymentAccountBase.Criteria( paymentAccountID, typeof( CheckAccount ) ) );
			// A fetched object still marked new is treated as not found, so the caller gets null.
			if( retVal.IsNew )
			{
				retVal = null;
			}
			return retVal;
		}
		
		internal static CheckAccount GetRow( HAPIModel.PaymentAccountsRow row )
		{
			CheckAccount retVal = new CheckAccount();
			SetFields( retVal, row );
			// Instances built from a row skip the data portal and are flagged as existing child
			// objects.
			retVal.MarkOld();
			retVal.MarkAsChild();
			return retVal;
		}
	}
}
