using System;

namespace Norvedex.Pms.Business.Intuit
{
	#region Enumerations

	/// <summary>
	/// Indicates the application type of a QBMSClient.
	/// </summary>
	public enum QBMSAppType
	{
		/// <summary>
		/// Used for third party desktop applications.
		/// </summary>
		Desktop,
		/// <summary>
		/// Used for web-based applications.
		/// </summary>
		Hosted,
		/// <summary>
		/// Desktop sign-on (SignonDesktopRq) at the merchantaccount host, as QBMSRequestor chooses for it.
		/// </summary>
		PAYMENT_HUB
	}

	/// <summary>
	/// Indicates the type of charge in the Intuit Special Program.
	/// </summary>
	[Serializable]
	public enum SpecialProgram
	{
		/// <summary>
		/// Charge a guest an advanced deposit.
		/// </summary>
		AdvanceDeposit,
		/// <summary>
		/// Charge a guest an amount specific to an assured reservation program.
		/// </summary>
		AssuredReservation,
		/// <summary>
		/// Charge the guest at a later date.
		/// </summary>
		DelayedCharge,
		/// <summary>
		/// Charge the guest once the folio is paid in full.
		/// </summary>
		ExpressService,
		/// <summary>
		/// Charge the guest once per invoice.
		/// </summary>
		NormalCharge,
		/// <summary>
		/// Charge the guest the no show fee amount.
		/// </summary>
		NoShowCharge
	}

	/// <summary>
	/// Indicates the type of extra charge.
	/// </summary>
	[Serializable]
	public enum ChargeType
	{
		/// <summary>
		/// Conventions and conferences charges.
		/// </summary>
		ConventionFees,
		/// <summary>
		/// Gift shop charges.
		/// </summary>
		GiftShop,
		/// <summary>
		/// Golf charges.
		/// </summary>
		Golf,
		/// <summary>
		/// Health club charges.
		/// </summary>
		HealthClub,
		/// <summary>
		/// General hotel charges.
		/// </summary>
		Hotel,
		/// <summary>
		/// Restaurant charges.
		/// </summary>
		Restaurant,
		/// <summary>
		/// Salon charges.
		/// </summary>
		Salon,
		/// <summary>
		/// Tennis center charges.
		/// </summary>
		Tennis
	}


	/// <summary>
	/// Indicates the type of extra charges.
	/// </summary>
	[Serializable]
	public enum ExtraCharges
	{
		/// <summary>
		/// Gift shop charges.
		/// </summary>
		GiftShop,
		/// <summary>
		/// Laundry charges.
		/// </summary>
		Laundry,
		/// <summary>
		/// Mini bar charges.
		/// </summary>
		Minibar,
		/// <summary>
		/// Food and beverage charges.
		/// </summary>
		Restaurant,
		/// <summary>
		/// Telephone charges.
		/// </summary>
		Telephone,
		/// <summary>
		/// Other miscellaneous charges.
		/// </summary>
		Other

	}

	#endregion

	#region Interfaces

	/// <summary>
	/// QBMSClient interface for QBMS connections
	/// </summary>
	public interface RequestSender
	{
		/// <summary>
		/// Sends XML to the QBMS Credit Card Payment service.
		/// </summary>
		/// <param name="URL"> redirect url to QBMS Service </param>
		/// <param name="request"> xml request string </param>
		string SendRequest(string URL, string request);
	}

	#endregion
}
