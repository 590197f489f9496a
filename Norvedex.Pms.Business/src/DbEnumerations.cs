using System;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
	#region Enumerations

	/// <summary>
	/// Indicates the type of user account, such as guest, innkeeper, etc.
	/// </summary>
	public enum UserType
	{
		/// <summary>
		/// A guest user account.
		/// </summary>
		Guest,
		/// <summary>
		/// A system user account.
		/// </summary>
		System,
		/// <summary>
		/// An innkeeper user account.
		/// </summary>
		Innkeeper,
		/// <summary>
		/// A corporate user account.
		/// </summary>
		Business,
		/// <summary>
		/// A vendor user account.
		/// </summary>
		Vendor,
		/// <summary>
		/// Another user account.
		/// </summary>
		Other,
		/// <summary>
		/// A travel agent user account.
		/// </summary>
		TravelAgent
	}


	/// <summary>
	/// Indicates if and when fees should be charged to a guest's credit card.
	/// </summary>
	/// <remarks> Enumeration is also used by the Folio Xml settings form. </remarks>
	[Flags]
	public enum WhenToCharge
	{
		/// <summary>
		/// When payment is complete, use the most practical way to apply this
		/// fee (i.e., charge it once per invoice).
		/// </summary>
		[Name("Once per invoice")] Unspecified = 0,
		/// <summary>
		/// Charge a credit card on the day of arrival.
		/// </summary>
		[Name("Arrival date")] ArrivalDate = 1,
		/// <summary>
		/// Charge a credit card the day after arrival.
		/// </summary>
		[Name("First full day")] FirstFullDay = 2,
		/// <summary>
		/// Charge a credit card on the days in between.
		/// </summary>
		[Name("Every day in between")] EveryDayInBetween = 4,
		/// <summary>
		/// Charge a credit card the day before departure.
		/// </summary>
		[Name("Last full day")] LastFullDay = 8,
		/// <summary>
		/// Charge a credit card on the day of departure.
		/// </summary>
		[Name("Departure date")] DepartureDate = 16,
		/// <summary>
		/// Use a combination of other enumeration values.
		/// </summary>
		[Name("Main Days")] MainDays = 13
	}


	/// <summary>
	/// Indicates how PmsFolios should be synchronized with WbFolios.
	/// </summary>
	public enum WebervationsSyncType
	{
		/// <summary>
		/// Synchronize in both directions.
		/// </summary>
		Bidirectional,
		/// <summary>
		/// Only synchronize PmsFolios with WbFolios.
		/// </summary>
		UploadsOnly,
		/// <summary>
		/// Only synchronize WbFolios with PmsFolios.
		/// </summary>
		DownloadsOnly
	}

	#endregion
}
