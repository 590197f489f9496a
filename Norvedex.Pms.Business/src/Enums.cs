using System;
using System.Data.SqlClient;
using System.Linq;
using System.Resources;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business.Reporting;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Identifies computers by type.
	/// </summary>
	public enum ComputerClass
	{
		/// <summary>
		/// Members take implicit values from zero in declaration order, so Undefined is 0 and is
		/// also the value of a default ComputerClass field.
		/// </summary>
		Undefined,
		Server,
		Client,
		PC,
		HAPI
	} // ComputerClass

	/// <summary>
	/// Status of the client's connection with the server.
	/// </summary>
	public enum ConnectionStatus
	{
		/// <summary>
		/// Working, Error, OnlineOK and OfflineOK have the same names and values (0 to 3) as the
		/// first four members of JobStatusClass. A cast between the two enums keeps its meaning
		/// only while both keep this order.
		/// </summary>
		Working,
		Error,
		OnlineOK,
		OfflineOK,
	} // ConnectionStatus

	/// <summary>
	/// Identifies the view shown when the application starts.
	/// </summary>
	public enum InitialViewOption
	{
		/// <summary>
		/// The values are implicit (0, 1, 2). If this option is stored as a number, adding a member
		/// anywhere but the end changes what stored values mean.
		/// </summary>
		CustomerList,
		ReservationList,
		OccupancyMap
	} // InitialViewOption

	/// <summary>
	/// Identifies the demo and unlock state of an instance.
	/// </summary>
	public enum InstanceState
	{
		/// <summary>
		/// The order is the only source of the values, from DemoNotUnlockable = 0 to NonDemo = 4.
		/// Any code that compares states by number depends on this sequence.
		/// </summary>
		DemoNotUnlockable,
		DemoNotUnlockedNotExpired,
		DemoNotUnlockedExpired,
		DemoUnlocked,
		NonDemo
	} // InstanceState

	/// <summary>
	/// Identifies the status of the job processing.
	/// </summary>
	public enum JobStatusClass
	{
		/// <summary>
		/// The first four members line up by name and value with ConnectionStatus. BadComputer,
		/// PaidDisabled and Unknown (4 to 6) exist only here.
		/// </summary>
		Working,
		Error,
		OnlineOK,
		OfflineOK,
		BadComputer,
		PaidDisabled,
		Unknown
	} // JobStatusClass

	/// <summary>
	/// Identifies the types of linked records.
	/// </summary>
	public enum LinkerType
	{
		/// <summary>
		/// Undefined is 0, so an uninitialized LinkerType reads as Undefined and not as a real link
		/// kind.
		/// </summary>
		Undefined,
		InvoiceCreditCardHold,
		GroupInvoice,
		GroupPayment,
		GuestInReservation
	} // LinkerType

	/// <summary>
	/// This enum has no explicit values. Each action's number is its position, from JobExecute = 0
	/// to ExpediaInventory = 3.
	/// </summary>
	public enum LockActions
	{
		/// <summary>
		/// New lock actions belong at the end, so values already in use by existing locks keep
		/// their meaning.
		/// </summary>
		JobExecute,
		BEBookstep2Reservation,
		BECompleteReservation,
		ExpediaInventory
	} // LockActions

	/// <summary>
	/// Identifies a lock.
	/// </summary>
	public enum LockTable
	{
		/// <summary>
		/// Lock the entire database.
		/// </summary>
		LockGlobal,
		/// <summary>
		/// Lock the Counters table.
		/// </summary>
		LockCounters,
		/// <summary>
		/// Lock the MetaAttributes table.
		/// </summary>
		LockMetaAttributes,
		/// <summary>
		/// Lock the Reports table.
		/// </summary>
		LockReports
	} // LockTable

	/// <summary>
	/// Identifies the logging mode setting.
	/// </summary>
	/// <remarks>Note: Don't change the integer values - they are inherited by the ILoggers.</remarks>
	[Serializable]
	public enum LoggingModes
	{
		/// <summary>
		/// Tell the ILogger to log INFO messages only.
		/// </summary>
		INFO,
		/// <summary>
		/// Tell the ILogger to log DEBUG messages also.
		/// </summary>
		DEBUG
	} // LoggingModes

	/// <summary>
	/// Identifies the login screen setting.
	/// </summary>
	public enum LoginScreenOption
	{
		/// <summary>
		/// Disabled is 0, so a LoginScreenOption that was never set means the login screen is off.
		/// </summary>
		Disabled,
		EnabledWithPasswords,
		EnabledWithoutPasswords
	} // LoginScreenOption

	/// <summary>
	/// Identifies meta attribute categories.
	/// </summary>
	public enum MetaCategory
	{
		/// <summary>
		/// Every category takes its value from its position, CommonSettings = 0 through Intuit =
		/// 36. Categories are keyed by this enum, so inserting or removing a member renumbers every
		/// category after it.
		/// </summary>
		CommonSettings,
		ServerSettings,
		AutoEmailSettings,
		PropertySettings,
		JobSettings,
		JobFiles,
		ClientSettings,
		DbSettings,
		DistributionSettings,
		CommerceSettings,
		AccountingSettings,
		BookingEngineSettings,
		UserSettings,
		GiftCertificateSettings,
		ReportSettings,
		Enumerators,
		Invoices,
		OccasionTypeSettings,
		PhotoLarge,
		PhotoLargeThumb,
		PhotoThumb,
		PhotoPackageLarge,
		PhotoPackageThumb,
		PhotoLogo,
		ApiSettings,
		Occasion,
		Source,
		Interest,
		Reason,
		TemplateBlob,
		TemplateTypeProperties,
		PortalTemplateBlob,
		ThirdPartyGc,
		SpecialEntities,
        /// <summary>
        /// Part of the implicit sequence. Moving this member shifts ServerEntities, LicenseCodes
        /// and Intuit as well.
        /// </summary>
        OutOfService,
		ServerEntities,
        LicenseCodes,
        /// <summary>
        /// This is the last member, which makes it the only safe place to append after.
        /// </summary>
        Intuit,
		Other
	}

	/// <summary>
	/// Represents setting ids for the occasion type category.
	/// </summary>
	public enum OccasionTypeSetting
	{
		/// <summary>
		/// Identifies whether the occasion is recurring or one time.
		/// </summary>
		IsRecurring,

		/// <summary>
		/// Identifies whether or not an email should be sent for email one days before the occasion.
		/// </summary>
		SendAutoEmail,

		/// <summary>
		/// Identifies how many days before the occasion to send an email.
		/// </summary>
		Email1_DaysBeforeOccasion,

		/// <summary>
		/// Identifies template to use for email one.
		/// </summary>
		Email1_Template
	}

	/// <summary>
	/// Types of minimum stay.
	/// </summary>
	public enum MinimumStayType
	{
		/// <summary>
		/// The minimum stay is a fixed number of consecutive nights.
		/// </summary>
		Floating,

		/// <summary>
		/// The minimum stay is determined by the rate assigned to the arrival day.
		/// </summary>
		Arrival
	}

	/// <summary>
	/// Iinvoice management type.
	/// </summary>
	public enum ManagementType
	{
		/// <summary>
		/// Manage invoices with Rooms.
		/// </summary>
		ByRoom,

		/// <summary>
		/// Manage invoices with Room Types.
		/// </summary>
		ByRoomType,
	}

	/// <summary>
	/// Identifies types of MovementTickets processed by the QbPendingMovementTicketProcessor job.
	/// </summary>
	public enum MovementTicketJobStatus
	{
		/// <summary>
		/// Processing a movement ticket or waiting for the response.
		/// </summary>
		Processing,
		/// <summary>
		/// Movement ticket processed successfully by QuickBooks.
		/// </summary>
		Success,
		/// <summary>
		/// Movement ticket failed Obviously.
		/// </summary>
		Failure,
		/// <summary>
		/// Movement ticket process resulted in an exception or unexpected QbXML Response
		/// </summary>
		Error,
		InstanceIDMismatch
	}

	/// <summary>
	/// Identifies actions that can be performed on an object.
	/// </summary>
	[Flags]
	public enum ObjectAction
	{
		/// <summary>
		/// Each action is a distinct power of two, so actions combine with | and are tested with
		/// &amp;. For example, Read | Update | Delete = 1 + 2 + 8 = 11.
		/// </summary>
		Read = 1,
		Update = 2,
		Create = 4,
		Delete = 8,
		Execute = 16,
		/// <summary>
		/// A new action needs the next power of two (64). A value such as 48 would overlap Execute
		/// and Cancel.
		/// </summary>
		Cancel = 32
	} // ObjectAction

	/// <summary>
	/// Identifies details of an OtherException return code.
	/// </summary>
	public enum OtherExceptionCodes
	{
		/// <summary>
		/// Unknown is 0, so a detail code that was never assigned reads as Unknown.
		/// </summary>
		Unknown,
		CaughtException,
		InvoiceNotFound,
		InvoiceConfirmationNumberBad
	} // OtherExceptionCodes

	/// <summary>
	/// Identifies the out of service state of a room.
	/// </summary>
	[Serializable]
	public enum OutOfServiceStatus
	{
		/// <summary>
		/// OutOfService is 0 and Open is 1, so a default value of this type means out of service
		/// and not open.
		/// </summary>
		OutOfService,
		Open
	} // OutOfServiceStatus

	/// <summary>
	/// Identifies payments and refunds.
	/// </summary>
	public enum PaymentType
	{
		/// <summary>
		/// The Name attribute gives the plural display text ("Payments"). The member name stays
		/// singular.
		/// </summary>
		[Name("Payments")]
		Payment,

		/// <summary>
		/// The display text "Refunds" comes from this attribute and not from the member name.
		/// </summary>
		[Name("Refunds")]
		Refund
	} // PaymentType

	/// <summary>
	/// Identifies the kinds of photos.
	/// </summary>
	public enum PhotoType
	{
		/// <summary>
		/// NonStandard is 0, the default for a PhotoType that was never assigned.
		/// </summary>
		NonStandard,
		PropertyThumbnail,
		PropertyLargeThumbnail,
		PropertyPhoto,
		PropertyLogo,
		PackageThumbnail,
		PackagePhoto
	} // PhotoType

    /// <summary>
    /// Identifies message types sent between client and the Pms service, via the ClientMessageExchanger.
    /// </summary>
    public enum PmsServiceMessage
    {
        /// <summary>
        /// Messages are identified by position (0 to 2). A sender and receiver built with a
        /// different order would act on the wrong message.
        /// </summary>
        StartJobController,
        StopJobController,
        ResetSession
    }

    /// <summary>
	/// Identifies values of return codes sent by types that inherit from PortalApi.
	/// </summary>
	public enum PortalApiReturnCodes
	{
		/// <summary>
		/// Opration successfully completed.
		/// </summary>
		Success,

		/// <summary>
		/// Failed due to mismatch in file versions.
		/// </summary>
		JobFilesOutdated,

		/// <summary>
		/// Invalid PortalAccountID specified.
		/// </summary>
		InvalidAccountID,

		/// <summary>
		/// Authentication failed.
		/// </summary>
		AuthenticationFailed,

		/// <summary>
		/// InstanceID of the pms client does not match the InstanceID of the account.
		/// </summary>
		InstanceIDMismatch,

		/// <summary>
		/// Operation failed due to an unknown exception being thrown.
		/// </summary>
		OtherException,

		/// <summary>
		/// Client schema's too old.
		/// </summary>
		ClientSchemaTooOld,

		/// <summary>
		/// Diagnostic mode is active.
		/// </summary>
		DiagnosticMode,
		/// <summary>
		/// Locked.
		/// </summary>
		Locked,

		/// <summary>
		/// Hostname and ComputerID don't match.
		/// </summary>
		ComputerMismatch,

		/// <summary>
		/// Login with portal account is disabled.
		/// </summary>
		PortalDisabled,

		/// <summary>
		/// Bad Portal database replication.
		/// </summary>
		BadLocalReplication,
		OK,
		OK_NoMoreData,
		OK_MoreData_HighID,
		Failure,
		AccountDoesNotExist,
		AccountResubmissionRequired,
		AccountSynchDisabled,
		BehindPortal,
		ClientIPAddressNotInRange,
		ClientKeyExpired,
		ClientVersionTooLow,
		ClientVersionValidationFailed,
		ClientVersionValidationFailed2,
		ComputerHasMoved,
		CurrentClientVersionWouldViolateSubscription,
		DataChecksumError,
		DeploymentRequired,
		SendingDeniedDueToDiagnosticsMode,
	} // PortalApiReturnCodes

	/// <summary>
	/// Identifies the value of a property detail.
	/// </summary>
	public enum PropertyDetailOption
	{
		/// <summary>
		/// No is 0, so an unset property detail reads as not allowed. Limited is 2, the only value
		/// beyond yes and no.
		/// </summary>
		No,
		Yes,
		Limited
	} // PropertyDetailOption
	
	/// <summary>
	/// Identifies property details.
	/// </summary>
	public enum PropertyDetails
	{
		/// <summary>
		/// Smoking allowed.
		/// </summary>
		AllowSmoking,

		/// <summary>
		/// Pets allowed.
		/// </summary>
		AllowPets,

		/// <summary>
		/// Children allowed.
		/// </summary>
		AllowChildren,

		/// <summary>
		/// Handicap access.
		/// </summary>
		HandicapAccess
	}
	
	/// <summary>
	/// Types of Quickbooks Accounts.
	/// </summary>
	public enum QuickBooksAccountType
	{
		/// <summary>
		/// Bank = 0 and Asset = 1 come from declaration order alone.
		/// </summary>
		Bank,
		Asset
	}
	
	/// <summary>
	/// Type of mapping to use against a particular mapping.
	/// </summary>
	public enum QuickBooksMappingType
	{
		/// <summary>
		/// Tax mapping. Mapping each tax to a specific account.
		/// </summary>
		Tax,

		/// <summary>
		/// Mapping of the advance deposit account.
		/// </summary>
		AdvanceDeposit,

		/// <summary>
		/// Mapping of the gift certificate account.
		/// </summary>
		GiftCertificate,

		/// <summary>
		/// Mapping of the prepaid account account.
		/// </summary>
		PrepaidAccount,

		/// <summary>
		/// Mapping each PaymentType to a particular account.
		/// </summary>
		PaymentType
	} // QuickBooksMappingType

	/// <summary>
	/// States of Quickbooks Web Connector credentials.
	/// </summary>
	/// <remarks>
	/// THE ITEMS ARE NUMBERED ON PURPOSE; NEVER CHANGE AN ENUM VALUE AFTER THE SOFTWARE HAS BEEN RELEASED BECAUSE THIS VALUE IS SAVED TO THE DATABASE
	/// </remarks>
	public enum QuickbooksWcStatus
	{
		/// <summary>
		/// Disabled.
		/// </summary>
		Disabled = 0,
		/// <summary>
		/// Enabled.
		/// </summary>
		Enabled = 1,
	} //QuickbooksWCStatus


	/// <summary>
	/// Range for which the system will download Reservations
	/// </summary>
	/// <remarks>
	/// THE ITEMS ARE NUMBERED ON PURPOSE; NEVER CHANGE AN ENUM VALUE AFTER THE SOFTWARE HAS BEEN RELEASED BECAUSE THIS VALUE IS SAVED TO THE DATABASE
	/// </remarks>
	public enum QuickbooksWcDateRange
	{
		/// <summary>
		/// Ongoing.
		/// </summary>
		Ongoing = 0,
		/// <summary>
		/// Specific Date Range.
		/// </summary>
		SpecificDateRange = 1,
		/// <summary>
		/// Forward Only.
		/// </summary>
		ForwardOnly = 2
	} // QuickbooksWcDateRange

	/// <summary>
	/// Identifies the adjustment type of a rate.
	/// </summary>
	public enum RateAdjustmentType
	{
		/// <summary>
		/// Rate is not adjusted.
		/// </summary>
		None,

		/// <summary>
		/// Rate is discounted by a percentage.
		/// </summary>
		PercentDiscount,

		/// <summary>
		/// Rate is discounted by a fixed amount.
		/// </summary>
		FixedDiscount,

		/// <summary>
		/// The full rate is replaced by this rate.
		/// </summary>
		FlatRatePerNight,

		/// <summary>
		/// The full daily rate including the adjustment is overriden by the calculation.
		/// </summary>
		Override
	}

	/// <summary>
	/// Identifies the calculation type of a rate - there is no longer a distinction between Daily and Weekly billing by these rates.
	/// </summary>
	public enum RateCalculation
	{
		/// <summary>
		/// Calculate up to 30 nights as the daily rate.
		/// </summary>
		Daily,

		/// <summary>
		/// Calculate every 7 nights as the weekly rate.
		/// </summary>
		Weekly
	}

	/// <summary>
	/// Identifies additional rate levels.
	/// </summary>
	public enum RateStatus
	{
		/// <summary>
		/// This rate level is in use.
		/// </summary>
		Active = 0,

		/// <summary>
		/// This rate level is currently unavailable.
		/// </summary>
		BlackOut,

		/// <summary>
		///This rate level is currently 'Out Of Service'.
		/// </summary>		
		OutOfService,

		/// <summary>
		/// This rate level is deleted.
		/// </summary>
		Deleted	// must be last
	} // RateStatus

    /// <summary>
    /// These values are explicit, so members can be reordered without changing any stored state.
    /// </summary>
    public enum RebuildIndexesState
    {
        /// <summary>
        /// Stopped is 0, which makes it the state of any field or column that holds the default.
        /// </summary>
        Stopped  = 0,
        Scheduled = 1,
        TestMode = 2
    }


    /// <summary> 
	/// Types of replication.
	/// </summary>
	public enum ReplicationMode
	{
		/// <summary>
		/// Replication is disabled.
		/// </summary>
		Disabled,

		/// <summary>
		/// Replication is enabled, but currently only portal to pms is enabled
		/// </summary>
		TwoWay
	}

	/// <summary>
	/// Identifies the types of output that can be produced by the ReportManager.
	/// </summary>
	public enum ReportAction
	{
		/// <summary>
		/// Display report to the screen.
		/// </summary>
		View,

		/// <summary>
		/// Display report in the RichText Editor to be manipulated.
		/// </summary>
		Modify
	}

	/// <summary>
	/// Report classes thus far group:
	/// housekeeping
	/// reservations
	/// occupancy
	/// financial (summary, payment, revenue, giftcertificate, tax)
	/// </summary>
	public enum ReportClass
	{
		/// <summary>
		/// Housekeeping report class.
		/// </summary>
		HousekeepingReport, 
		
		/// <summary>
		/// Reservations report class.
		/// </summary>
		ReservationsReport,

		/// <summary>
		/// Occupancy report class.
		/// </summary>
		OccupancyReport,

		/// <summary>
		/// Summary Report Class.
		/// </summary>
		SummaryReport,

		/// <summary>
		/// Payment Report Class.
		/// </summary>
		PaymentReport,

		/// <summary>
		/// Revenue Report Class.
		/// </summary>
		RevenueReport, 

		/// <summary>
		/// Tax Report Class.
		/// </summary>
		TaxReport,

		/// <summary>
		/// Gift Certificate Report Class.
		/// </summary>
		GiftCertificateReport,

		/// <summary>
		/// Comparison Report Class.
		/// </summary>
		ComparisonReport,

		/// <summary>
		/// Discounts Report Class.
		/// </summary>
		DiscountsReport,

		/// <summary>
		/// Accounts Receivable Report Class.
		/// </summary>
		AccountsReceivable
	} // ReportClass

	/// <summary>
	/// Identifies systems in which reservations are entered into.
	/// </summary>
	public enum ReservationBookedOn
	{
		/// <summary>
		/// Created on the PMS.
		/// </summary>
		PMS,

		/// <summary>
		/// Created on the Bed&Breakfast.com NetRate.  This option was "deleted" with version 2.2, but since it
		/// could exist in the BFNkBookings table, this is the safest way to not break the existing code.
		/// </summary>
		[Name("Bed&Breakfast.com")]
		EvdaRiaNetRate,

		/// <summary>
		/// Booking engine.
		/// </summary>
		[Name("Booking Engine")]
		BookingEngine,

		/// <summary>
		/// Created at Webervations
		/// </summary>
		[Name("Webervations")]
		Webervations,

		/// <summary>
		/// Created with Availability Online
		/// </summary>
		[Name("Availability Online")]
		AvailabilityOnline,

		/// <summary>
		/// Created via GDS provider
		/// </summary>
		[Name("GDS")]
		GDS,

		/// <summary>
		/// Created by iPhone
		/// </summary>
		[Name("iPhone")]
		iPhone
	} // ReservationBookedOn

	/// <summary>
	/// Identifies reservation restore status.
	/// </summary>
	public enum RestoreStatus
	{
		/// <summary>
		/// Nothing is occuring.
		/// </summary>
		None = 0,

		/// <summary>
		/// In the middle of downloading and importing.
		/// </summary>
		DownloadingAndImporting = 1,

		/// <summary>
		/// Restore was successfully completed.
		/// </summary>
		Success = 2,

		/// <summary>
		/// Failue occured due to failed authentication.
		/// </summary>
		FailureAuthentication = 3,

		/// <summary>
		/// Failure occured due to mismatch of instance IDs.
		/// </summary>
		FailureInstanceID = 4,

		/// <summary>
		/// Failure occured due to wrong portal account ID.
		/// </summary>
		FailureAccountID = 5,

		/// <summary>
		/// Failure occured due to lack of server connectivity.
		/// </summary>
		FailureConnectivity = 6,

		/// <summary>
		/// Failure occured due to an empty portal database on the server.
		/// </summary>
		FailureEmptyPortalDb = 7,

		/// <summary>
		/// Failed due to an exception.
		/// </summary>
		FailureException = 8,
		InfoPacketWrongClientIP,
		InfoPacketExpired,
		WouldViolateSubscription,
		ClientVersionTooLow
	}

    /// <summary>
	/// Identifies the method of recognizing revenue.
	/// </summary>
	public enum RevenueRecognizeOption
	{
		/// <summary>
		/// Book all revenue on the departure day.
		/// </summary>
		DepartureDate,

		/// <summary>
		/// Book revenue each night of the stay.
		/// </summary>
		EachNight,

		/// <summary>
		/// Book revenue on the day of the final payment.
		/// </summary>
		FinalPayment
	} // RevenueRecognizeOption

	/// <summary>
	/// Identifies system status for a room's inclusion in the Expedia inventory.
	/// </summary>
	public enum RoomExpediaStatus
	{
		/// <summary>
		/// This room has been added to, or assigned to an existing room type mapped to, a HotelID.
		/// </summary>
		New,

		/// <summary>
		/// An active status is awaiting confirmation from the Expedia EQC DB.
		/// </summary>
		Pending,

		/// <summary>
		/// This room is correctly configured and synchroniszed with the Expedia EQC.
		/// </summary>
		Active,

		/// <summary>
		/// This room is no longer part of an actively inntracked room type.  i.e. deleted or removed
		/// from Expedia tracking.
		/// </summary>
		Inactive,

		/// <summary>
		/// This room type is not properly mapped to a HotelID, so it can't be synced to the EQC.  This 
		/// can happen if the HotelID is removed from a room type after synchronizing.  this will orphan
		/// the rooms inventory from the EQC inventory.
		/// </summary>
		Disabled
	}

	/// <summary>
	/// Identifies system status for a room's inclusion in the Brarator inventory.
	/// </summary>
	public enum RoomBraratorStatus
	{
		/// <summary>
		/// This room is removed from the brarator inventory.
		/// </summary>
		Inactive,

		/// <summary>
		/// This room is currently synchronized with the brarator inventory.
		/// </summary>
		Active,

		/// <summary>
		/// This room has been in the Inactive or Active state for 30 days and the product and rates have
		/// been notified.
		/// </summary>
		InactiveAdminNotified
	}

	/// <summary>
	/// Specifies room order in a list.
	/// </summary>
	public enum RoomSortBy
	{
		/// <summary>
		/// Sort the list by room name.
		/// </summary>
		RoomName,

		/// <summary>
		/// Sort the list by room type.
		/// </summary>
		RoomType,

		/// <summary>
		/// Sort the lists by room abbreviation.
		/// </summary>
		RoomAbbreviation
	} // RoomSortBy

	/// <summary>
	/// Identifies which sales type the reservation was made under.
	/// </summary>
	public enum SalesRestrictions
	{
		/// <summary>
		/// Reservation can be accessed through PMS and Internet front ends.
		/// </summary>
		All,

		/// <summary>
		/// Reservation can be accessed through Internet front ends only.
		/// </summary>
		PMS,

		/// <summary>
		/// Reservation can be accessed through PMS front ends only.
		/// </summary>
		Online
	}

	/// <summary>
	/// Specifies the context of a search.
	/// </summary>
	public enum SearchContext
	{
		/// <summary>
		/// This search originated on a city page.
		/// </summary>
		CityPage,

		/// <summary>
		/// This search originates on a property page.
		/// </summary>
		PropertyPage
	}

	/// <summary>
	/// DataAccessor sequences.
	/// </summary>
	public enum Sequence
	{
		/// <summary>
		/// Sequence values are implicit, Global = 0 through GroupAccounts = 8. A new sequence goes
		/// at the end so existing sequences keep their numbers.
		/// </summary>
		Global,
		EntityHistory,
		PortalAccountID,
		RateMatrix,
		TaxMatrix,
		SessionID,
        /// <summary>
        /// Part of the implicit run. Inserting before this member shifts PrePaidAccounts and
        /// GroupAccounts.
        /// </summary>
        GiftCertificates,
        PrepaidAccounts,
        GroupAccounts
	} // Sequence

	/// <summary>
	/// Identifies a sorting criteria.
	/// </summary>
	public enum SortBy
	{
		/// <summary>
		/// Sort by room abbreviation.
		/// </summary>
		Room,

		/// <summary>
		/// Sort by status.
		/// </summary>
		Status,

		/// <summary>
		/// Sort by the last name of the last guest checked in to the room at the time of invoice creation.
		/// Used by OccupancyMap.
		/// </summary>
		ReservationName
	} // SortBy

	/// <summary>
	/// Contains the Status enum, Represents the status of an entity in the database.
	/// </summary>
	public enum Status
	{
		/// <summary>
		/// Active status.
		/// </summary>
		Active,

		/// <summary>
		/// A pending status indicates that special actions are pending between the main and portal databases.
		/// </summary>
		Pending,

		/// <summary>
		/// A Deleted Status indicates data exists in the database that is associated with the record, but the
		/// record not viewable from the application, dropdown boxes, etc.
		/// </summary>
		Deleted,

		/// <summary>
		/// An inactive status identifies a room as out of service.
		/// </summary>
		/// <remarks>
		/// Added for Expedia support, but can be used to disable any product.  Products with this status do not
		/// appear in pickers, grids, or lists.
		/// 
		/// It is part hand-coded to suit the needs of Expedia in order to disable rooms for ongoing inventory 
		/// maintenance.
		/// 
		/// Additional rules and routines will likely be added to AbstractList.ActiveStatusClause and possibly
		/// elsewhere in the code to suit the needs of this and other features like it.
		/// 
		/// To make use of this feature, the setting must be put back in the DataAccessor.QueryActiveClause
		/// and RoomType.ActiveClause methods.
		/// </remarks>
		Inactive,
	} // Status

	/// <summary>
	/// Identifies the calculation type of a tax.
	/// </summary>
	public enum TaxCalculation
	{
		/// <summary>
		/// Tax is calculated every night of a stay.
		/// </summary>
		[Name("Per Day")]
		PerNight,

		/// <summary>
		/// Tax is calculated once per reservation.
		/// </summary>
		[Name("Per Reservation")]
		Once,

		/// <summary>
		/// Tax is calculated for each room for each night.
		/// </summary>
		[Name("Per Room Per Day")]
		PerRoomPerNight,

		/// <summary>
		/// Tax is calculated once per reservation per room.
		/// </summary>
		[Name("Per Room Per Reservation")]
		OncePerLodgingContainer,

		/// <summary>
		/// Tax is overriden by a TaxOverride table entry.
		/// </summary>
		Override
	}

	/// <summary>
	/// Identifies the file formats of templates.
	/// </summary>
	public enum TemplateFormat
	{
		/// <summary>
		/// Rtf is 0, the default format for a template whose format was never assigned.
		/// </summary>
		Rtf,
		Doc,
		Html
	} // TemplateFormat

	/// <summary>
	/// Identifies the types of DocumentTemplates.
	/// </summary>
	public enum TemplateType
	{
		/// <summary>
		/// None is 0 and has no Name or Reports attribute, so it is the default and maps to no
		/// report type.
		/// </summary>
		None,

		/// <summary>
		/// Name supplies the display text and Reports names the report type or types that produce
		/// data for the template. Members with no Reports attribute have no report type bound here.
		/// </summary>
		[Name("Housekeeping report")]
		[Reports(typeof(HousekeepingReport))]
		Report_Housekeeping_HK,
		
		/// <summary>
		/// Template types are implicit and sequential, so every member's number depends on how many
		/// come before it. New types must go at the end.
		/// </summary>
		[Name("Reservation By Payment Status")]
		[Reports(typeof(ReservationByPaymentStatus))] 
		Report_Rez_ByPaymentStatus,

		/// <summary>
		/// The display text says Arrival Status, but the bound type is ReservationByStatus. Those
		/// two names differ, so go by the attribute.
		/// </summary>
		[Name("Reservation By Arrival Status")]
		[Reports(typeof(ReservationByStatus))] 
		Report_Rez_ByArrivalStatus,

		[Name("Reservation By Booking Date Summary")]
		[Reports(typeof(ReservationByBookingDateSummary))]
		Report_Rez_ByBookingDateSum,

		[Name("Reservation By Booking Date Detail")]
		[Reports(typeof(ReservationByBookingDateDetail))]
		Report_Rez_ByBookingDateDetail,

		[Name("Reservation Balance")]
		[Reports(typeof(ReservationBalance))]
		Report_Rez_Balance,

		[Name("Guest Forecast")]
		[Reports(typeof(ReservationForecast))]
		Report_Rez_Forecast,

		[Name("Reservation By Group")]
		[Reports(typeof(ReservationByGroup))]
		Report_Rez_Group,

		[Name("Occupancy report")]
		[Reports(typeof(OccupancyReport))] 
		Report_Occupancy_Occupancy,

		[Name("Payments Summary")]
		[Reports(typeof(PaymentsSummary))]
		Report_Payments_Summary,

		[Name("Payments Detail")]
		[Reports(typeof(PaymentsDetail))] 
		Report_Payments_Detail,

		/// <summary>
		/// Displayed as "Gift Certificates" but bound to PaymentsDepositsUsed. The member name and
		/// the display text do not match.
		/// </summary>
		[Name("Gift Certificates")]
		[Reports(typeof(PaymentsDepositsUsed))] 
		Report_Payments_DepositsUsed,

		[Name("Advance Deposit Summary")]
		[Reports(typeof(AdvanceDepositSummary))]
		Report_Payments_ADSummary,

		[Name("Advance Deposit Detail")]
		[Reports(typeof(AdvanceDepositDetail))]
		Report_Payments_ADDetail,

		[Name("House Gift Certificates")]
		[Reports(typeof(GCHouse))] 
		Report_GC_HouseGC,

		[Name("Third Party Gift Certificates")]
		[Reports(typeof(GCThirdParty))]
		Report_GC_ThirdPartyGC,

		[Name("PrePaid Accounts")]
		[Reports(typeof(PrePaid))] 
		Report_GC_PrePaid,

		[Name("Advance Deposits")]
		[Reports(typeof(DepositReport))] 
		Report_Deposits_Deposits,

		/// <summary>
		/// AccountsReceivable is bound here and also under Report_AccReceivable_AP, so both
		/// templates are produced by the same report type.
		/// </summary>
		[Name("Accounts Receivable")]
		[Reports(typeof(AccountsReceivable))]
		Report_AccReceivable_AR,

		/// <summary>
		/// Shares its report type with Report_AccReceivable_AR. The two differ only in display name
		/// and template id.
		/// </summary>
		[Name("Accounts Payable")]
		[Reports(typeof(AccountsReceivable))]
		Report_AccReceivable_AP,

		[Name("Revenue by Room")]
		[Reports(typeof(RevenueByRoomReport))] 
		Report_Revenue_ByRoom,

		[Name("Revenue by Account")]
		[Reports(typeof(RevenueByAccountReport))]
		Report_Revenue_ByAccount,

		[Name("Revenue by Group")]
		[Reports(typeof(RevenueByGroup))]
		Report_Revenue_ByGroup,

		[Name("Revenue by RateType")]
		[Reports(typeof(RevenueByRateTypeReport))] 
		Report_Revenue_ByRateType,

		[Name("Revenue by Date")]
		[Reports(typeof(RevenueByDateDetailReport))] 
		Report_Revenue_ByDate,

		[Name("Revenue by Referral Source")]
		[Reports(typeof(RevenueBySourceReport))] 
		Report_Revenue_BySource,

		[Name("Revenue by Reason for Stay")]
		[Reports(typeof(RevenueByReasonReport))] 
		Report_Revenue_ByReason,

		[Name("Revenue by Taken By")]
		[Reports(typeof(RevenueByTakenByReport))] 
		Report_Revenue_ByTakenBy,

		[Name("Revenue by Booking Agent")]
		[Reports(typeof(RevenueByBookingAgentReport))] 
		Report_Revenue_ByBookingAgent,

		[Name("Revenue by Item")]
		[Reports(typeof(RevenueByItem))] 
		Report_Revenue_ByItem,

		[Name("Revenue by Product")]
		[Reports(typeof(RevenueByProduct))]
		Report_Revenue_ByProduct,

		[Name("Revenue by Package")]
		[Reports(typeof(RevenueByPackage))] 
		Report_Revenue_ByPackage,

		[Name("Tax Report")]
		[Reports(typeof(TaxReport))] 
		Report_Taxes_Tax,

		[Name("Summary Report")]
		[Reports(typeof(SummaryReport))] 
		Report_Summary_Summary,

		[Name("Daily Summary Report")]
		[Reports(typeof(DailySummaryReport))]
		Report_Summary_DailySummary,

		[Name("Unit Revenue")]
		[Reports(typeof(ComparisonByUnitReport))] 
		Report_Comparison_ByUnit,
	 	
		[Name("Discount Detail")]
		[Reports(typeof(DiscountsDetail))]
		Report_Disc_DiscountDetail,

		[Name("Discount Summary")]
		[Reports(typeof(DiscountSummary))] 
		Report_Disc_DiscountSummary,

		/// <summary>
		/// Customer-level documents share CustomerReportBase as their data source, unlike the
		/// reports above, each of which has its own type.
		/// </summary>
		[Name("Forgot Password")]
		[Reports(typeof(CustomerReportBase))] 
		Document_ForgotPassword,
		
		[Name("Confirmation")]
		[Reports(typeof(CustomerReportBase))] 
		Document_Confirmation,

		[Name("Cancellation")]
		[Reports(typeof(CustomerReportBase))]
		Document_Cancellation,

		/// <summary>
		/// Reports can list more than one type. The folio takes data from both FolioLineItems and
		/// FolioPayments.
		/// </summary>
		[Name("Folio")]
		[Reports(typeof(FolioLineItems), typeof(FolioPayments))] 
		Document_Folio,

		[Name("Customer Details")]
		[Reports(typeof(CustomerReportBase))] 
		Document_CustomerDetail,
		
		/// <summary>
		/// Both this member and Document_ReservationBlankEmail display "Blank Email". Display text
		/// alone cannot tell them apart, so lookups must use the enum value.
		/// </summary>
		[Name("Blank Email")]
		[Reports(typeof(CustomerReportBase))] 
		Document_BlankEmail,

		/// <summary>
		/// Same display name as Document_BlankEmail, but with no Reports attribute.
		/// </summary>
		[Name("Blank Email")]
		Document_ReservationBlankEmail,

		[Name("Gift Certificate")]
		[Reports(typeof(CustomerReportBase))] 
		Document_GiftCertificate,

		[Name("Registration Card")]
		Document_RegistrationCard,

		[Name("Envelope")]
		Document_Envelope,

		/// <summary>
		/// Both this member and Document_ReservMiscellaneous display "Miscellaneous".
		/// </summary>
		[Name("Miscellaneous")]
		Document_CustMiscellaneous,

		[Name("Miscellaneous")]
		Document_ReservMiscellaneous,

		[Name("Scheduled Reminder")]
		Document_ReservSchdledReminder,

		[Name("Scheduled Follow-up")]
		Document_ReservSchdledFollowUp,

		[Name("Scheduled Occasion")]
		Document_CustomerScheduled,

		/// <summary>
		/// BE_ members have only a display name and no Reports binding.
		/// </summary>
		[Name("GC Purchase Notification")]
		BE_GCNotification,

		[Name("GC Purchase Receipt")]
		BE_GCReceipt,

		[Name("Guest Question")]
		BE_GuestQuestion,

		[Name("Itinerary")]
		BE_Itinerary,

		[Name("Reservation Notification")]
		BE_RezNotification,

		[Name("Reservation Receipt")]
		BE_RezReceipt,

		[Name("Account Info")]
		BE_AccountInfo,

		/// <summary>
		/// GDS_ members also carry no Reports binding.
		/// </summary>
		[Name("Gds Cancel Reservation Notification")]
		GDS_CancelReservationEmail,

		[Name("Gds New Reservation Notification")]
		GDS_NewReservationEmail,

		[Name("Gds Update Reservation Notification")]
		GDS_UpdateReservationEmail,

        /// <summary>
        /// Appended last, so adding it left the values of every earlier template unchanged. Like
        /// the folio, it draws from two report types.
        /// </summary>
        [Name("Group Folio")]
        [Reports(typeof(GroupFolioSubInvoices), typeof(FolioPayments))]
        Document_GroupFolio
	} // TemplateType

	/// <summary>
	/// Words written to the transaction linker.
	/// </summary>
	public enum TransactionActionType
	{
		/// <summary>
		/// Create transaction.
		/// </summary>
		Create,

		/// <summary>
		/// Edit a transaction.
		/// </summary>
		Edit
	} // TransactionActionType

	/// <summary>
	/// Identifies the credit card destinations.
	/// </summary>
	public enum TransactionRequestType
	{
		/// <summary>
		/// Credit card payment.
		/// </summary>
		PaymentCreditCard,

		/// <summary>
		/// Cacsh payment.
		/// </summary>
		PaymentCash,

		/// <summary>
		/// Check payment.
		/// </summary>
		PaymentCheck,

		/// <summary>
		/// House Gift Certificate payment.
		/// </summary>
		PaymentHouseGift,

		/// <summary>
		/// PrePaid payment.
		/// </summary>
		PaymentPrePaid,

		/// <summary>
		/// Other payment.
		/// </summary>
		PaymentOther,

        /// <summary>
        /// Third-party payment.
        /// </summary>
        PaymentThirdParty,

        /// <summary>
        /// Group payment.
        /// </summary>
        PaymentGroup,

		/// <summary>
		/// Credit card refund.
		/// </summary>
		RefundCreditCard,

		/// <summary>
		/// Cash refund.
		/// </summary>
		RefundCash,

		/// <summary>
		/// Check refund.
		/// </summary>
		RefundCheck,

		/// <summary>
		/// House Gift Certificate refund.
		/// </summary>
		RefundHouseGift,

		/// <summary>
		/// PrePaid refund.
		/// </summary>
		RefundPrePaid,

		/// <summary>
		/// Other refund.
		/// </summary>
		RefundOther,

        /// <summary>
        /// Third-party refund.
        /// </summary>
        RefundThirdParty,

        /// <summary>
        /// Group refund.
        /// </summary>
		RefundGroup,

		/// <summary>
		/// Credit card hold.
		/// </summary>
		CreditCardHold,

		/// <summary>
		/// An empty TR.
		/// </summary>
		Empty,
	} // TransactionRequestType
	
	/// <summary>
	/// Identifies updater statuses.
	/// </summary>
	/// <remarks>
	/// THE ITEMS ARE NUMBERED ON PURPOSE; NEVER CHANGE AN ENUM VALUE AFTER THE SOFTWARE HAS BEEN RELEASED BECAUSE THIS VALUE IS SAVED TO THE DATABASE
	/// </remarks>
	public enum UpdaterStatus
	{
		/// <summary>
		/// Updater is running.
		/// </summary>
		Running = 0,

		/// <summary>
		/// Updater is not running and completed its task.
		/// </summary>
		Completed = 1,

		/// <summary>
		/// Auto-updater is not running and did not complete its task.
		/// </summary>
		Failed = 2,
	} // UpdaterStatus

	/// <summary>
	/// Identifies system user entry options.
	/// </summary>
	public enum UserCreatedOn
	{
		/// <summary>
		/// User created on the MelleRix system.
		/// </summary>
		MelleRix,

		/// <summary>
		/// User created on Bed&amp;Breakfast.com system.
		/// </summary>
		EvdaRia,

		/// <summary>
		/// User created on Webervations system.
		/// </summary>
		Webervations,

		/// <summary>
		/// User created on Availability Online system.
		/// </summary>
		AvailabilityOnline
	} // UserCreatedOn
} // Norvedex.Pms.Business
