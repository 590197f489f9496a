/*
 * Builds the full set of sale report fields for one invoice, on top of the customer fields the
 * base class defines from the invoice's primary contact. The constructor stores the invoice and
 * transaction manager, loads the folio's display transactions and the metadata for custom invoice
 * text fields and checkboxes, then defines fields in sequence: stay details, a deposit derived
 * from the room line items, charge and payment totals, card details, room descriptions, discount,
 * and finally the custom fields. The static helpers turn packages, extras and discounts into text
 * and work on any invoice without building a report.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Norvedex.Pms.Business;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using System.Collections;

namespace Norvedex.Pms.Business
{
    public class InvoiceReportBase : CustomerReportBase
	{
		// Holds an Invoice which the report will 
		// base all of its sale specific fields. 
		protected Invoice Invoice;
		// Used to obtain the transaction infomation of an Invoice
		protected TransactionManager TransMan;
        /// <summary>
        /// Transactions of this invoice's folio, looked up by invoice ID and the table name for the
        /// invoice's runtime type, filtered for display.
        /// </summary>
        protected TransactionCollection Transactions;
		
		/// <summary>
		/// Metadata for custom invoice text fields; entry i supplies the label of custom field i+1.
		/// It must be loaded before DefineCustomFields runs.
		/// </summary>
		private readonly MetaAttributeCollection _customFields;
		/// <summary>
		/// Metadata for custom invoice checkboxes, indexed the same way as _customFields.
		/// </summary>
		private readonly MetaAttributeCollection _customBools;
		
		// Flag for if there should be prepaid Rates displayed in the reports
		protected bool HidePrepaids;
		
		/// <summary>
		/// This constructor fills the report fields from the invoice: guest and stay
		/// details, deposit, payment and refund totals, rooms, packages, extras,
		/// discount and custom field information.
		/// </summary>
		/// <param name="state"> 
		/// Properly Initialized State Variable that provides the context for the report.
		/// </param>
		/// <param name="invoice">
		/// The invoice that will serve as the basis for the report.
		/// </param>
		/// <param name="transMan"> 
		/// Transaction Manager to assist in extracting the transaction information into this report.
		/// </param>
		public InvoiceReportBase(State state, Invoice invoice,
			TransactionManager transMan) : base(state, invoice.PrimaryContact)
		{
			Invoice = invoice;
			HidePrepaids = invoice.DisablePrepaidRateDisplay;
			TransMan = transMan;
            Transactions = TransactionCollection.GetForFolio(Invoice.ID, EntityTypeMap.GetTableNameByEntityType(Invoice.GetType())).FilteredForDisplay;
			// Both metadata lists are read before any field is defined, because DefineCustomFields
			// at the end of the constructor reads them.
			_customFields = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(null, MetaCategory.Enumerators.ToString(), EnumeratorType.CustomInvoiceFieldType.ToString()));
			_customBools = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(null, MetaCategory.Enumerators.ToString(), EnumeratorType.CustomInvoiceBooleanType.ToString()));

			DefineReportField(Field.Sales.AllGuestNames, Invoice.GetAllAssignedGuestNames());
			DefineReportField(Field.Sales.GroupName, Invoice.GroupName);
			// The label is blank when there is no group name, so the caption only appears together
			// with a name.
			DefineReportField(Field.Sales.GroupNameLabel, String.IsNullOrEmpty(Invoice.GroupName) ? "" : "Group Name:");
			DefineReportField(Field.Sales.ConfirmationNum, Invoice.ConfirmationNumber);
			// Missing dates give empty strings instead of reaching .Value on a null date.
			DefineReportField(Field.Sales.LongCheckInDate, Invoice.CheckInDate != null ? Invoice.CheckInDate.Value.ToLongDateString() : "");
			DefineReportField(Field.Sales.CheckOutDateLong, Invoice.CheckOutDate != null ? Invoice.CheckOutDate.Value.ToLongDateString() : "");
			DefineReportField(Field.Sales.CheckInDate, Invoice.CheckInDate != null ? Invoice.CheckInDate.Value.ToShortDateString() : "");
			DefineReportField(Field.Sales.CheckOutDate, Invoice.CheckOutDate != null ? Invoice.CheckOutDate.Value.ToShortDateString() : "");
			DefineReportField(Field.Sales.CheckInTime, Invoice.ArrivalTime);
			DefineReportField(Field.Sales.CheckOutTime, Invoice.DepartureTime);
			// Adults and kids are summed, e.g. 2 adults and 1 kid give "3".
			DefineReportField(Field.Sales.NumGuests, (Invoice.NumberOfAdults + Invoice.NumberOfKids).ToString());
			DefineReportField(Field.Sales.NumberOfNights, Invoice.NumberOfNights.ToString());
			DefineReportField(Field.Sales.NumberOfNightsReserved, Invoice.NumberOfNightsReserved.ToString());
			DefineReportField(Field.Sales.SaleRecordDate, Invoice.GetCreationDate().ToShortDateString());
			DefineReportField(Field.Sales.InternalNotes, Invoice.Notes);
			DefineReportField(Field.Sales.ReservationReason, Invoice.Reason);
			DefineReportField(Field.Sales.ReservationSource, Invoice.Source);
			// Bookings made outside the PMS report the BookedOn value's GetValue text; PMS
			// bookings report the TakenBy entry.
			string resTakenBy = (Invoice.BookedOn != ReservationBookedOn.PMS) ? ((Enum)Invoice.BookedOn).GetValue() : Invoice.TakenBy;
			DefineReportField(Field.Sales.ResTakenBy, resTakenBy);
			DefineReportField(Field.Sales.LodgingPackages, GetLodgingPachagesInfo(Invoice));

			// Counts package containers that are not lodging packages, keyed by container name,
			// for the add-on package field.
			Dictionary<string, int> lodgingPackages = new Dictionary<string,int>();
			// Set up the the deposit information
			decimal totalDeposit = 0;
			decimal totalLodging = 0;
			decimal firstNightWithTax = 0;
			decimal firstNight = 0;
			decimal averageNightlyRate = 0;
			decimal averageNightlyLodging = 0;
			decimal maxNightWithTax = 0;
			decimal maxNight = 0;
			int roomCount = 0;
			// Starts at the latest possible date so the first room line item met always becomes
			// the earliest seen.
			DateTime firstDate = DateTime.MaxValue;

			// Only Room line items feed the deposit figures. Example: rooms at 100 + 10 tax
			// (earliest date) and 120 + 12 tax give totalDeposit 242, totalLodging 220, roomCount
			// 2, first night 110 and 100, max night 132 and 120, averages 121 and 110.
			foreach (Container container in Invoice.Containers)
			{
				foreach (LineItem lineItem in container.LineItems)
				{
					if (lineItem.Type != LineItem.LineItemType.Room)
						continue;
					roomCount++;
					totalDeposit += lineItem.Amount + lineItem.Tax;
					totalLodging += lineItem.Amount;

					// The strict comparison keeps the first item met when two share the earliest
					// date.
					if (firstDate > lineItem.Date)
					{
						firstDate = lineItem.Date;
							firstNightWithTax = lineItem.Amount + lineItem.Tax;
							firstNight = lineItem.Amount;
					}

					if (maxNightWithTax < lineItem.Amount + lineItem.Tax)
						maxNightWithTax = lineItem.Amount + lineItem.Tax;

					if (maxNight < lineItem.Amount)
						maxNight = lineItem.Amount;
				}

				// Averages are recomputed after each container, so once the loop ends they cover
				// every room item on the invoice; an invoice with no rooms yields 0 instead of
				// dividing by zero.
				averageNightlyRate = roomCount == 0 ? 0 : (totalDeposit/roomCount);
				averageNightlyLodging = roomCount == 0 ? 0 : (totalLodging/roomCount);


				// Get a count for the number of lodging packages
				if (container.Type == Container.ContainerType.Package &&
					!container.IsLodgingPackage)
				{
					if (lodgingPackages.ContainsKey(container.Name))
						lodgingPackages[container.Name]++;
					else
						lodgingPackages.Add(container.Name, 1);
				}
			}


			// PriceCalculator derives the deposit from these figures and the state; the result is
			// currency-formatted for the current culture and used for both deposit fields.
			string depositAmount = PriceCalculator.CalculateDepositAmount(state,
				totalDeposit, totalLodging, firstNightWithTax, firstNight, averageNightlyRate,
				averageNightlyLodging, maxNightWithTax, maxNight, roomCount).ToString("C2");
			DefineReportField(Field.Sales.DepositDue, depositAmount);
			DefineReportField(Field.Sales.Deposit, depositAmount);
			DefineReportField(Field.Sales.AddonPackages, GetAddonPackagesInfo(lodgingPackages));
			DefineReportField(Field.Sales.Extra, GetExtrasInfo(Invoice));
			DefineReportField(Field.Sales.RoomsAssigned, Invoice.GetRoomNames());
			DefineReportField(Field.Sales.RoomExtensions, Invoice.GetRoomExtensions());
			// With HidePrepaids set, each total uses the non-prepaid net-rate amounts; otherwise
			// it uses the full invoice amounts.
			DefineReportField(Field.Sales.TotalCharges, (HidePrepaids ?
				Invoice.NetRateTotalNonPrepaids : Invoice.TotalAmountBeforeTaxAndMarkup).ToString("C2"));
			DefineReportField(Field.Sales.TotalTax, (HidePrepaids ?
				Invoice.NetRateTotalTaxesNonPrepaids : Invoice.TotalTaxes).ToString("C2"));
			DefineReportField(Field.Sales.TotalCosts, (HidePrepaids ?
				Invoice.NetRateTotalNonPrepaids + Invoice.NetRateTotalTaxesNonPrepaids :
				Invoice.TotalAmountWithoutMarkup).ToString("C2"));
			DefineReportField(Field.Sales.CancellationFee, Invoice.TotalCancellationFees.ToString("C2"));

			DefineReportField(Field.Sales.AverageDailyRate, (HidePrepaids ?
				Invoice.AverageDailyRateNonPrepaids : Invoice.AverageDailyRateBeforeTax).ToString("C2"));
			DefineReportField(Field.Sales.GuestNotes, Invoice.GuestNotes);

			// Setup Credit card Information
			if (Invoice.HasPaymentCard && Invoice.FirstPaymentCard != null)
			{
				DefineReportField(Field.Sales.CreditCardUsed, Invoice.FirstPaymentCard.DisplayAccountNumber);
				DefineReportField(Field.Sales.CreditCardType,
					CreditCardAccount.CreditCardNames[invoice.FirstPaymentCard.CardType]);
			}
			else if (Invoice.HasCardOnHold && Invoice.CardOnHold != null)
			{
				DefineReportField(Field.Sales.CreditCardUsed, Invoice.CardOnHold.DisplayAccountNumber);
				DefineReportField(Field.Sales.CreditCardType,
					CreditCardAccount.CreditCardNames[invoice.CardOnHold.CardType]);
			}
			else
			{
				DefineReportField(Field.Sales.CreditCardUsed, "N/A");
				DefineReportField(Field.Sales.CreditCardType, "N/A");
			}

			// AmountPaid, PaymentTotal and RefundTotal are defined here and again in both branches
			// below, where group invoices supply their own paid and due amounts.
			DefineReportField(Field.Sales.AmountPaid, (HidePrepaids ?
				TransMan.TotalPaidNonPrepaids : TransMan.TotalPaid).ToString("C2"));
			// Amount due is charges plus tax minus the transaction balance, leaving out
			// commissions and, when hiding prepaids, prepaid items. Example: 500 + 50 against a
			// balance of 600 gives -50, so AmountDue shows -50 and RefundDue shows 50.
			decimal totalDue = HidePrepaids ?
				Invoice.NetRateTotalNonPrepaids + Invoice.NetRateTotalTaxesNonPrepaids -
				TransMan.BalanceWithoutPrepaidsAndCommissions :
				Invoice.TotalAmountWithoutMarkup - TransMan.BalanceWithoutCommissions;
			DefineReportField(Field.Sales.AmountDue, totalDue.ToString("C2"));
			// RefundDue is the size of a negative total and zero otherwise.
			DefineReportField(Field.Sales.RefundDue, (totalDue < 0 ? -totalDue : 0).ToString("C2"));
			DefineReportField(Field.Sales.PaymentTotal, (HidePrepaids ?
				TransMan.TotalPaymentsNonPrepaids : TransMan.TotalPayments).ToString("C2"));
			DefineReportField(Field.Sales.RefundTotal, (HidePrepaids ?
				TransMan.TotalRefundsNonPrepaids : TransMan.TotalRefunds).ToString("C2"));
			// Temmporary checks to deal with group payments/refunds
			GroupInvoice groupInvoice = Invoice as GroupInvoice;
			// Group invoices use their Rooms text for every room field and their own TotalPaid and
			// TotalDue.
			if (groupInvoice != null)
			{
				DefineReportField(Field.Sales.RoomsDescription, groupInvoice.Rooms);
				DefineReportField(Field.Sales.RoomsAbbr, groupInvoice.Rooms);
				DefineReportField(Field.Sales.RoomsFull, groupInvoice.Rooms);
				DefineReportField(Field.Sales.RoomExtensions, groupInvoice.GetRoomExtensions());
				DefineReportField(Field.Sales.RoomsType, groupInvoice.Rooms);
				DefineReportField(Field.Sales.AmountPaid, groupInvoice.TotalPaid.ToString("C2"));
				DefineReportField(Field.Sales.AmountDue, groupInvoice.TotalDue.ToString("C2"));
				DefineReportField(Field.Sales.PaymentTotal, (HidePrepaids ?
					TransMan.TotalPaymentsNonPrepaids : TransMan.TotalPayments).ToString("C2"));
				DefineReportField(Field.Sales.RefundTotal, (HidePrepaids ?
					TransMan.TotalRefundsNonPrepaids : TransMan.TotalRefunds).ToString("C2"));
			}
			else
			{
				DefineReportField(Field.Sales.AmountPaid,
					(HidePrepaids ? TransMan.TotalPaidNonPrepaids : TransMan.TotalPaid).ToString("C2"));
				DefineReportField(Field.Sales.AmountDue, totalDue.ToString("C2"));
				DefineReportField(Field.Sales.PaymentTotal,
					(HidePrepaids ? TransMan.TotalPaymentsNonPrepaids : TransMan.TotalPayments).ToString("C2"));
				DefineReportField(Field.Sales.RefundTotal,
					(HidePrepaids ? TransMan.TotalRefundsNonPrepaids : TransMan.TotalRefunds).ToString("C2"));

				// Single invoices take each room field from one lookup keyed by the kind of room
				// text wanted.
				Dictionary<PmsReportBase.RoomReportData, string> roomDescription = PmsReportBase.GetRoomsDescription(Invoice);
				DefineReportField(Field.Sales.RoomExtensions, Invoice.GetRoomExtensions());
				DefineReportField(Field.Sales.RoomsDescription, roomDescription[PmsReportBase.RoomReportData.Description]);
				DefineReportField(Field.Sales.RoomsAbbr, roomDescription[PmsReportBase.RoomReportData.Abreviation]);
				DefineReportField(Field.Sales.RoomsFull, roomDescription[PmsReportBase.RoomReportData.FullName]);
				DefineReportField(Field.Sales.RoomsType, roomDescription[PmsReportBase.RoomReportData.RoomType]);
			}

			DefineReportField(Field.DiscountCodes.Discount, "Discount:");
			// GetDiscount can return null, which the two helpers below render as a placeholder
			// name and an empty amount.
			Discount discount = Discount.GetDiscount(Invoice);
			DefineReportField(Field.DiscountCodes.InvoiceDiscountName, GetDiscountName(discount));
			DefineReportField(Field.DiscountCodes.InvoiceDiscountAmt, GetDiscountAmount(Invoice, discount));

			// Runs last because it reads Invoice and both metadata lists set at the top of the
			// constructor.
			DefineCustomFields();
		}

		#region Static Helper methods

		/// <summary>
		/// Returns the discount's name, or a fixed message when there is no discount.
		/// </summary>
		public static string GetDiscountName(Discount discount)
		{
			if (discount == null)
				return "No discount available.";

			return discount.Name;
		}

		/// <summary>
		/// Fixed, percent and free-night discounts report the discount line item's amount as
		/// currency; other types treat Amount.Value as a product ID and report that product's name.
		/// The result is empty when there is no discount, no matching line item, no value, or the
		/// product lookup fails.
		/// </summary>
		public static string GetDiscountAmount(Invoice invoice, Discount discount)
		{
			if (discount != null)
			{
				if (discount.Amount.DiscountType == DiscountAmount.DiscountsType.Fixed ||
					discount.Amount.DiscountType == DiscountAmount.DiscountsType.Percent ||
					discount.Amount.DiscountType == DiscountAmount.DiscountsType.FreeNights)
				{
					LineItem discountCharge = Discount.GetDiscountLineItem(invoice);
					if (discountCharge != null)
						return discountCharge.Amount.ToString("C2");
				}
				else
				{
					ProductBase product = null;
					// Any exception from the cast or lookup leaves product null, so the method
					// falls through to the empty result.
					try
					{
						if (discount.Amount.Value != null)
							product = ProductBase.Get((double) discount.Amount.Value.Value);
					}
					catch (Exception)
					{
					}
					if (product != null)
						return product.Name;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Lists each lodging package container as its rooms and name, comma-separated, e.g. "101
		/// with Getaway, 102 with Spa"; returns a fixed message when there are none.
		/// </summary>
		public static string GetLodgingPachagesInfo(Invoice invoice)
		{
			StringBuilder lodgingPacks = new StringBuilder();
			foreach (Container container in invoice.Containers)
			{
				if (container.Type == Container.ContainerType.Package && container.IsLodgingPackage)
				{
					if (lodgingPacks.Length > 0)
						lodgingPacks.Append(", ");
					lodgingPacks.AppendFormat("{0} with {1}", container.GetRoomNames(), container.Name);
				}
			}

			if (lodgingPacks.Length <= 0)
				return "No lodging packages";
			return lodgingPacks.ToString();
		}

		/// <summary>
		/// Counts non-lodging package containers by name the same way the constructor does, then
		/// formats them.
		/// </summary>
		public static string GetAddonPackagesInfo(Invoice invoice)
		{
			Dictionary<string, int> packs = new Dictionary<string, int>();
			foreach (Container container in invoice.Containers)
			{
				if (container.Type == Container.ContainerType.Package && !container.IsLodgingPackage)
				{
					if (packs.ContainsKey(container.Name))
						packs[container.Name]++;
					else
						packs.Add(container.Name, 1);
				}
			}

			return GetAddonPackagesInfo(packs);
		}

		/// <summary>
		/// Joins names with ", " and adds a count when it exceeds one, e.g. {Spa: 1, Golf: 3} gives
		/// "Spa, Golf x 3"; the order follows the dictionary's enumeration, and empty input gives
		/// an empty string.
		/// </summary>
		private static string GetAddonPackagesInfo(Dictionary<string, int> packs)
		{
			StringBuilder packageInfo = new StringBuilder();
			foreach (KeyValuePair<string, int> addon in packs)
			{
				if (packageInfo.Length > 0)
					packageInfo.Append(", ");
				if (addon.Value == 1)
					packageInfo.Append(addon.Key);
				else
					packageInfo.AppendFormat("{0} x {1}", addon.Key, addon.Value);
			}

			if (packageInfo.Length <= 0)
				return "";
			return packageInfo.ToString();
		}

		/// <summary>
		/// Uses the default exclusions built from the invoice's state token.
		/// </summary>
		public static string GetExtrasInfo(Invoice invoice)
		{
			return GetExtrasInfo(invoice, null);
		}

		/// <summary>
		/// Counts active Extra line items by product ID inside containers that are not packages and
		/// are neither deleted nor cancelled, skipping items without a product ID and excluded IDs.
		/// The name shown comes from the first item seen for each product, so three items of one
		/// product produce "Name x 3".
		/// </summary>
		public static string GetExtrasInfo(Invoice invoice, List<double> excludedExtras)
		{
			if (excludedExtras == null)
				excludedExtras = GenerateExcludedExtras(invoice.StateToken);

			Dictionary<double, int> extras = new Dictionary<double, int>();
			Dictionary<double, string> extraNames = new Dictionary<double, string>();

			foreach (Container container in invoice.Containers)
			{
				// Get a count for the number of purchased extras
				if (container.Type != Container.ContainerType.Package && !container.IsLodgingPackage
					&& (container.Status != LineItem.LineItemStatus.Deleted 
                    && container.Status != LineItem.LineItemStatus.Cancelled))
				{
					foreach (LineItem lineItem in container.LineItems)
					{
						if (lineItem.Type != LineItem.LineItemType.Extra ||
							lineItem.Status != LineItem.LineItemStatus.Active)
							continue;
						if (lineItem.ProductID == null ||
							excludedExtras.Contains(lineItem.ProductID.Value))
							continue;
						if (extras.ContainsKey(lineItem.ProductID.Value))
							extras[lineItem.ProductID.Value]++;
						else
						{
							extras.Add(lineItem.ProductID.Value, 1);
							extraNames.Add(lineItem.ProductID.Value, lineItem.Name);
						}
					}
				}
			}

			StringBuilder extraInfo = new StringBuilder();
			foreach (KeyValuePair<double, int> extra in extras)
			{
				if (extraInfo.Length > 0)
					extraInfo.Append(", ");
				if (extra.Value == 1)
					extraInfo.Append(extraNames[extra.Key]);
				else
					extraInfo.AppendFormat("{0} x {1}", extraNames[extra.Key], extra.Value);
			}

			return extraInfo.Length <= 0 ? "" : extraInfo.ToString();
		}

		/// <summary>
		/// Collects the product IDs of the gratuity and cancellation-fee extras, skipping any that
		/// is not set, so the list holds zero to two entries.
		/// </summary>
		internal static List<double> GenerateExcludedExtras(StateToken token)
		{
			List<double> excludedExtras = new List<double>();
			double? gratuityExtraId = SpecialEntities.GratuityExtra.Get(token);
			double? cancelationFeeExtraId = SpecialEntities.CancellationFeeExtra.Get(token);

			if (gratuityExtraId != null)
				excludedExtras.Add(gratuityExtraId.Value);
			if (cancelationFeeExtraId != null)
				excludedExtras.Add(cancelationFeeExtraId.Value);

			return excludedExtras;
		}

		#endregion


		/// <summary>
		/// Defines six labels and six values for the text fields, then the same for the checkboxes.
		/// A label is the metadata string plus a colon, or empty when fewer metadata entries exist;
		/// values go through DefineCustomField with the slot index.
		/// </summary>
		private void DefineCustomFields()
		{
			DefineReportField(Field.Sales.CustomField1Label, _customFields.Count > 0 ? _customFields[0].StringValue + ":" : "");
			DefineReportField(Field.Sales.CustomField2Label, _customFields.Count > 1 ? _customFields[1].StringValue + ":" : "");
			DefineReportField(Field.Sales.CustomField3Label, _customFields.Count > 2 ? _customFields[2].StringValue + ":" : "");
			DefineReportField(Field.Sales.CustomField4Label, _customFields.Count > 3 ? _customFields[3].StringValue + ":" : "");
			DefineReportField(Field.Sales.CustomField5Label, _customFields.Count > 4 ? _customFields[4].StringValue + ":" : "");
			DefineReportField(Field.Sales.CustomField6Label, _customFields.Count > 5 ? _customFields[5].StringValue + ":" : "");
			// Without an invoice the values list is null, and DefineCustomField receives that
			// null.
			IList<string> fields = this.Invoice != null ? this.Invoice.CustomFields : null;
			DefineCustomField(_customFields, fields, Field.Sales.CustomField1, 0);
			DefineCustomField(_customFields, fields, Field.Sales.CustomField2, 1);
			DefineCustomField(_customFields, fields, Field.Sales.CustomField3, 2);
			DefineCustomField(_customFields, fields, Field.Sales.CustomField4, 3);
			DefineCustomField(_customFields, fields, Field.Sales.CustomField5, 4);
			DefineCustomField(_customFields, fields, Field.Sales.CustomField6, 5);
			
			DefineReportField(Field.Sales.CustomCheck1Label, _customBools.Count > 0 ? _customBools[0].StringValue + ":" : "");
			DefineReportField(Field.Sales.CustomCheck2Label, _customBools.Count > 1 ? _customBools[1].StringValue + ":" : "");
			DefineReportField(Field.Sales.CustomCheck3Label, _customBools.Count > 2 ? _customBools[2].StringValue + ":" : "");
			DefineReportField(Field.Sales.CustomCheck4Label, _customBools.Count > 3 ? _customBools[3].StringValue + ":" : "");
			DefineReportField(Field.Sales.CustomCheck5Label, _customBools.Count > 4 ? _customBools[4].StringValue + ":" : "");
			DefineReportField(Field.Sales.CustomCheck6Label, _customBools.Count > 5 ? _customBools[5].StringValue + ":" : "");
			fields = null;
			if (this.Invoice != null)
			{
				// Checkbox values become a fixed six-slot Yes/No array; slots past the invoice's
				// CustomBooleans count read No, e.g. [true] gives Yes, No, No, No, No, No.
				fields = new String[6];
				for (int i = 0; i < fields.Count; i++)
				{
					if (i < this.Invoice.CustomBooleans.Count && this.Invoice.CustomBooleans[i])
						fields[i] = "Yes";
					else
						fields[i] = "No";
				}
			}
			DefineCustomField(_customBools, fields, Field.Sales.CustomCheck1, 0);
			DefineCustomField(_customBools, fields, Field.Sales.CustomCheck2, 1);
			DefineCustomField(_customBools, fields, Field.Sales.CustomCheck3, 2);
			DefineCustomField(_customBools, fields, Field.Sales.CustomCheck4, 3);
			DefineCustomField(_customBools, fields, Field.Sales.CustomCheck5, 4);
			DefineCustomField(_customBools, fields, Field.Sales.CustomCheck6, 5);
		}
    }
}
