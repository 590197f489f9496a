/*
 * A dialog adds a gift certificate to an invoice, or edits one already on it, keeping a
 * certificate account and an invoice line item in step. The static show methods build the form,
 * set the invoice, then the line item (which creates or loads the account), then bind the
 * controls. They then show the form modally and commit or roll back the invoice parent's edit
 * according to the result. While the form is open, the sale date, the does-not-expire box and the
 * expiry picker keep the account's expiry date consistent with one another. Saving checks the
 * number, puts the line item in a container, saves the account and then the invoice, and may
 * advance the server's number counter; a Cancel result rolls both entities back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Entities;
using Norvedex.Pms.UI.Win;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
	public class AddGiftCertificate : PmsForm
    {
		/// <summary>
		/// The invoice the certificate line belongs to; ShowAddGiftCertificateForm sets it before
		/// anything else reads it.
		/// </summary>
		private Invoice _invoice;
		/// <summary>
		/// Null while adding until the first save creates a line; btnSave_Click stores the new line
		/// here, so a later save takes the edit path instead of adding another line.
		/// </summary>
		private LineItem _lineItem;

		/// <summary>
		/// A null line item means a new certificate: a new account gets a suggested number, the
		/// configured expiry and the default face value and sale price. Otherwise the account is
		/// loaded from the line's product ID.
		/// </summary>
		private LineItem LineItem
		{
			set
			{
				_lineItem = value;
				if (_lineItem != null)
				{
					_account = GiftCertificateAccount.GetByProductID(_lineItem.ProductID.Value);
				}
				else
				{
					_account = GiftCertificateAccount.New(Session.State.Token, _invoice.PrimaryContact, 0);
					// The suggestion is kept in a field so btnSave_Click can tell whether the user
					// typed over it.
					suggestedAccountNumber = ClientBusinessProcess.Server.SuggestCertificateNumber(Session.State.Token).ToString();
					_account.AccountNumber = suggestedAccountNumber;
					int? defaultCertificateExpiryPeriodInMonths = Session.State.GiftCertificates.ExpirationMonths;
					// With no ExpirationMonths setting the account starts with no expiry date;
					// otherwise the expiry is counted from the same initial sale date the picker
					// will show.
					_account.ExpirationDate = defaultCertificateExpiryPeriodInMonths.HasValue ? (DateTime?)GetInitialDateOfSale().AddMonths(defaultCertificateExpiryPeriodInMonths.Value) : null;
					// apply default gift certificate values...
					MetaAttributeCollection attributes = 
						MetaAttributeCollection.Get( new MetaAttributeCollection.Criteria( Session.State.Token, new MetaCategory[] { MetaCategory.GiftCertificateSettings } ) );                    
					// Both defaults come from the gift certificate settings category; the face
					// value goes straight onto the account, while the sale price waits in
					// unitPrice until AddBindings shows it.
					_account.FaceValue = attributes.ByCategoryByName[MetaCategory.GiftCertificateSettings]["DefaultFaceValue"].NumberValue.Value;
					unitPrice = attributes.ByCategoryByName[MetaCategory.GiftCertificateSettings]["DefaultSalePrice"].NumberValue.Value;
				}
			}
		}

		/// <summary>
		/// The certificate that the bindings, the print and email actions and the save all act on;
		/// it is null only until the LineItem setter runs, which is why the date handlers check it.
		/// </summary>
		private GiftCertificateAccount _account;
		/// <summary>
		/// Default sale price for a new certificate; only AddBindings' add branch reads it, because
		/// an edit binds the line item's own UnitPrice.
		/// </summary>
		private decimal unitPrice = 0.0m;
		/// <summary>
		/// Set by ShowAddGiftCertificateForm after the bindings are made; when true, save rechecks
		/// the number's uniqueness even if the number is unchanged.
		/// </summary>
		public bool IsAdd = false;
		private string suggestedAccountNumber;
		/// <summary>
		/// Stays false until bindings are done, so setting the sale date during AddBindings does
		/// not recompute and overwrite the loaded expiry date.
		/// </summary>
		private bool dateBound = false;

		/// <summary>
		/// Restores saved positions under this form's own key and points both template buttons at
		/// the gift certificate document type; no data is loaded here, because the static show
		/// method does that.
		/// </summary>
		public AddGiftCertificate()
		{
			InitializeComponent();
			LoadFormPositions("AddGiftCertificatePositions", Session.UserSettings);
			btnPrint.TemplateType = btnEmail.TemplateType = TemplateType.Document_GiftCertificate;
		}

		/// <summary>
		/// On add there is no line item to bind, so the sale date and price text are set directly
		/// and the balance label is hidden. On edit, the date and price bind two-way to the line
		/// item, and the balance label is filled from the account's last use. The account fields
		/// bind the same way in both cases.
		/// </summary>
		private void AddBindings()
		{
			if (_lineItem == null)
			{
				dateSale.Value = GetInitialDateOfSale();
				lblBalance.Visible = false;
				this.txtSalePrice.Text = string.Format("{0:F2}", unitPrice);
			}
			else
			{
				this.DefaultBind(dateSale, _lineItem, "Date");
				// F2 shows two decimals, so a price of 12.5 reads 12.50; OnPropertyChanged writes
				// the text back as it changes.
				txtSalePrice.DataBindings.Add("Text", _lineItem, "UnitPrice", true,
					DataSourceUpdateMode.OnPropertyChanged, null, "F2");
				DateTime? lastUsed = _account.GetLastUsedDate();
				if (lastUsed.HasValue)
					lblBalance.Text = string.Format("Last used on {0}, balance: {1}", lastUsed.Value.ToShortDateString(), _account.Balance.ToString("C2"));
				else
					lblBalance.Text = string.Format("Never used, balance: {0}", _account.Balance.ToString("C2"));
			}

			// The text-value box's Enabled state follows cbHideDollar.Checked through this
			// binding, so setting the check box below also decides whether the box can be edited.
			txtOtherValue.DataBindings.Add("Enabled", cbHideDollar, "Checked");
			this.DefaultBind(txtTo, _account, "To");
			this.DefaultBind(txtFrom, _account, "From");
			this.DefaultBind(txtMessage, _account, "Message");
			txtFaceValue.DataBindings.Add("Text", _account, "FaceValue", true,
				DataSourceUpdateMode.OnPropertyChanged, null, "F2");

			this.DefaultBind(txtOtherValue, _account, "ValueMessage");
			// The text-value box is enabled by this check box, so it starts checked only when the
			// account already carries a value text.
			cbHideDollar.Checked = !string.IsNullOrEmpty(_account.ValueMessage);

			this.DefaultBind(txtNumber, _account, "AccountNumber");
			this.DefaultBind(txtNotes, _account, "Notes");
			// Sets the picker and the does-not-expire box from the account's date while dateBound
			// is still false.
			SetExpirationDateLabel(_account.ExpirationDate);
			// From here on, changes to the sale date recompute the expiry date.
			this.dateBound = true;
		}

		/// <summary>
		/// For example, for a reservation from the 10th to the 14th, opening the form on the 12th
		/// dates the sale the 12th, and opening it on the 20th dates it at the check-in, the 10th.
		/// A null CheckInDate makes the range test false, so the sale is dated now.
		/// </summary>
		private DateTime GetInitialDateOfSale()
		{
			DateTime date;
			// During an ongoing reservation stay the sale is dated now; otherwise it is dated at
			// check-in, or now if there is no check-in date.
			if (_invoice.Type == Invoice.InvoiceType.Reservation && DateTime.Now >= _invoice.CheckInDate && DateTime.Now <= _invoice.CheckOutDate)
				date = DateTime.Now;
			else
				date = _invoice.CheckInDate ?? DateTime.Now;
			return date;
		}

		/// <summary>
		/// Both the sale price box and the face value box are wired to this handler in
		/// InitializeComponent.
		/// </summary>
		private void Amount_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateDecimalText(sender, e);
		}

		private void cbHideDollar_CheckedChanged(object sender, EventArgs e)
		{
			// Unchecking drops the value text, so the certificate falls back to showing its
			// amount.
			if (!cbHideDollar.Checked)
				_account.ValueMessage = null;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// The number is only rechecked when it is new or was changed, so an unchanged
			// certificate does not collide with its own saved number.
			if (IsAdd || _account.NameHasChanged)
			{
				if (!IsNameUnique(_account.Name, PaymentAccountBase.PaymentAccountType.GiftCertificate))
				{
					this.ShowError("Gift Certificate Number Not Unique", "Gift certificate number already is used on a different gift certificate.");
					return;
				}
			}
			// On add, the line item is created only now, in the container chosen below, and
			// SetLineItemValues then fills it from the form.
			if (_lineItem == null)
			{
				Container extraContainer = _invoice.ExtrasContainer;
				// With packages the user picks the container for the extra; the invoice's extras
				// container is used otherwise.
				if (_invoice.HasPackages)
				{
					// The out argument replaces the default extras container with the one picked
					// in that dialog.
					AddExtraToPackage.ShowAddExtraToPackage(_invoice, this, out extraContainer);
				}
				_lineItem = extraContainer.LineItems.AddNew(Session.State.Token);
			}
			SetLineItemValues(_lineItem);

            // The account is saved before the invoice, and either failing stops here, leaving the
            // number unconsumed.
            DialogResult result = Save(_account);
			if (result != DialogResult.OK)
				return;
			result = Save(_invoice);
			if (result != DialogResult.OK)
				return;

            // The server counter is advanced only for a new certificate whose number was typed
            // over the suggestion, is an integer and is higher. For example, with 1050 suggested,
            // entering 1200 consumes 1200, while entering 900 or a non-numeric number consumes
            // nothing.
            if (_account.IsNew && suggestedAccountNumber != _account.AccountNumber)
            {
                // added/updated account number
                if (Str.IsInt(_account.AccountNumber))
                {
                    int accountNumberEntered = int.Parse(_account.AccountNumber);
                    // This local shadows the field, so the string has to be read through
                    // this.suggestedAccountNumber; Str.IsInt above guards the parse of the entered
                    // number.
                    int suggestedAccountNumber = int.Parse(this.suggestedAccountNumber);
                    
                    if (accountNumberEntered > suggestedAccountNumber)
                        ClientBusinessProcess.Server.ConsumeCertificateNumber(Session.State.Token, accountNumberEntered);
                }
            }
            
            _account.Save();
		}

		/// <summary>
		/// Overwrites the same fields on add and edit, so an edited line takes the form's current
		/// date, price and number, and the quantity is always one. For example, account number 1050
		/// gives the name "Gift Certificate 1050".
		/// </summary>
		private void SetLineItemValues(LineItem li)
		{
			li.Type = LineItem.LineItemType.GiftCertificate;
			li.InvoiceID = _invoice.ID;
			li.Date = dateSale.Value;
			// The line points at the certificate through its product ID, the same key the LineItem
			// setter uses to load the account on edit.
			li.ProductID = _account.GiftCertificateID;
			li.AssignedToUserID = _invoice.PrimaryContactID;
			// Parses the displayed price text; on edit that text is also bound to UnitPrice, so
			// the same value is written here.
			li.UnitPrice = Str.ToDecimal(txtSalePrice.Text);
			li.Quantity = 1;
			// The tax breakdown follows the sale date, so it is rebuilt from li.Date set above.
			li.TaxBreakdown = TaxBreakdown.New(li.Date);
			li.Name = "Gift Certificate " + _account.AccountNumber;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// The button's DialogResult is Cancel, so the close that follows also reaches the
			// Cancel branch of AddGiftCertificate_FormClosing.
			CancelEntities();
		}

		private void AddGiftCertificate_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing with a Cancel result, including the Cancel button and the window's close
			// box, rolls back the invoice and account edits.
			if (DialogResult == DialogResult.Cancel)
			{
				CancelEntities();
			}
		}

		private void CancelEntities()
		{
			// The invoice is cancelled before the account.
			Cancel(_invoice);
			Cancel(_account);
		}

		private void dateSale_ValueChanged(object sender, EventArgs e)
		{
			// Once the bindings are done, a new sale date recomputes the expiry with no explicit
			// date given, and then refreshes the picker and the does-not-expire box.
			if (_account != null && dateBound)
			{
				UpdateExpirationDate(dateSale.Value, null);
				SetExpirationDateLabel(_account.ExpirationDate);
			}
		}

		/// <summary>
		/// For example, with ExpirationMonths set to 12, a sale on 15 March expires on 15 March of
		/// the next year. AddMonths clamps to the month's end, so a sale on 31 January with 1 month
		/// expires on the last day of February.
		/// </summary>
		private void UpdateExpirationDate(DateTime saleDate, DateTime? expirationDate)
		{
			// Dates at or before 1900-01-01 count as no expiry date.
			if (expirationDate.HasValue && expirationDate.Value > new DateTime(1900, 1, 1))
				_account.ExpirationDate = expirationDate;

			else if (Session.State.GiftCertificates.ExpirationMonths != null && !cbDoesNotExpire.Checked)
				_account.ExpirationDate = saleDate.AddMonths(Session.State.GiftCertificates.ExpirationMonths.Value);
			else
			{
				// With no configured months, a certificate that expires gets 24 months from the
				// sale date.
				if (!cbDoesNotExpire.Checked)
					_account.ExpirationDate = saleDate.AddMonths(24);
				else
					_account.ExpirationDate = null;
			}	
		}

		/// <summary>
		/// Checking or unchecking cbDoesNotExpire here fires cbDoesNotExpire_CheckedChanged, which
		/// clears the account's date or shows it again in the picker.
		/// </summary>
		private void SetExpirationDateLabel(DateTime? expirationDate)
		{
			// Uses the same 1900-01-01 cutoff as UpdateExpirationDate. Setting the picker value
			// also fires dateExpires_ValueChanged, which writes the same date back to the account.
			if (expirationDate.HasValue && expirationDate.Value > new DateTime(1900, 1, 1))
			{
				dateExpires.Value = _account.ExpirationDate.Value;
				cbDoesNotExpire.Checked = false;
				dateExpires.Enabled = true;
			}
			else
			{
				// Leaves the picker blank and disabled for a certificate with no expiry.
				dateExpires.Text = "";
				cbDoesNotExpire.Checked = true;
				dateExpires.Enabled = false;
			}
		}

		/// <summary>
		/// Fills the RTF form of the chosen template from a document built over the in-memory
		/// account, so values not yet saved are included.
		/// </summary>
		private void btnPrint_Activated(object sender,
			Norvedex.Pms.Client.ReportManagement.ReportMgmtEventArgs<Norvedex.Pms.Client.ReportManagement.ReportTemplateTag> e)
		{
			object doc = null;
			// doc is assigned inside the long operation and read afterwards as the generated
			// report text.
			BeginLongOperation(delegate() {
				GiftCertificateDocument gcDoc = new GiftCertificateDocument(Session.State, _account);
				Norvedex.Common.Reporting.ReportTemplate template = e.Args.Template[TemplateFormat.Rtf];
				doc = Norvedex.Common.Reporting.ReportEngine.Generate(template, template.Analyze(gcDoc.FieldInfo), null, gcDoc);
			});
			// The report title uses the account's Name, while the line item's name uses
			// AccountNumber.
			Desktop.ViewReport("Gift Certificate " + _account.Name, (string)doc);
		}

		private void btnEmail_Activated(object sender,
			Norvedex.Pms.Client.ReportManagement.ReportMgmtEventArgs<Norvedex.Pms.Client.ReportManagement.ReportTemplateTag> e)
		{
			// Returns without sending when ValidateEmailConfiguration reports false.
			if (!ValidateEmailConfiguration(Session.State))
				return;
			try
			{
				// Wraps the manager passed in the event args and sends the invoice, the template
				// and the account together.
				Norvedex.Pms.Client.ReportManagement.GCReportManager manager = new Norvedex.Pms.Client.ReportManagement.GCReportManager(e.Args.Manager);
				manager.SendEmail(this, e.Args, _invoice, e.Args.Template, _account);
			}
			catch (Exception ex)
			{
				// The failure is logged before it is shown, so the exception type is kept even
				// after the user dismisses the message.
				Log.Error(string.Format("{0} occurred sending email!", ex.GetType().Name), ex);
				MessageBox.Show(this, ex.Message, Messages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Passes a null line item, so the LineItem setter takes its add branch and creates the
		/// account.
		/// </summary>
		public static DialogResult ShowAddGiftCertificate(ref Invoice invoice, Control owner)
		{
			LineItem li = null;
			return ShowAddGiftCertificateForm(ref invoice, ref li, owner, true);
		}

		/// <summary>
		/// The line item must carry a ProductID, because the setter reads ProductID.Value to load
		/// the account.
		/// </summary>
		public static DialogResult ShowEditGiftCertificate(ref Invoice invoice, ref LineItem lineItem, Control owner)
		{
			return ShowAddGiftCertificateForm(ref invoice, ref lineItem, owner, false);
		}

		private static DialogResult ShowAddGiftCertificateForm(ref Invoice invoice, ref LineItem lineItem, Control owner, bool isAdd)
		{
			DialogResult result = DialogResult.Abort;
			// The wait cursor covers building, binding and showing the form, and is restored after
			// the form is disposed.
			owner.Cursor = Cursors.WaitCursor;
			// Whether a parent exists is read before the dialog opens, so the edit on it is
			// applied on OK and cancelled on any other result.
			bool containerExists = invoice.Parent != null;

			using (AddGiftCertificate window = new AddGiftCertificate())
			{
				// The invoice must be set before LineItem, because the setter's add branch reads
				// _invoice for the contact and the initial sale date.
				window._invoice = invoice;
				window.LineItem = lineItem;
				// AddBindings needs _account, which the LineItem setter creates or loads, so it
				// must run after that assignment.
				window.AddBindings();

				window.Text = GenerateFormTitle(isAdd, Messages.GiftCertificate, "");
				window.IsAdd = isAdd;
				// ShowDialog blocks until the form closes; by then FormClosing has already rolled
				// back the entities on a Cancel result.
				result = window.ShowDialog(owner);
				
				// Only an OK result commits the parent's edit; every other result rolls it back.
				if (result == DialogResult.OK && containerExists != false)
				{
					invoice.Parent.ApplyEdit();
				}
				else if (containerExists)
				{
					invoice.Parent.CancelEdit();
				}
			}
			owner.Cursor = Cursors.Default;
			return result;
		}

		/// <summary>
		/// Checking the box disables the picker and clears the expiry date; unchecking it
		/// re-enables the picker, gives the account a date if it has none, and shows that date.
		/// </summary>
		private void cbDoesNotExpire_CheckedChanged(object sender, EventArgs e)
		{
			if (cbDoesNotExpire.Checked)
			{
				dateExpires.Enabled = false;
				_account.ExpirationDate = null;
			}
			else
			{
				dateExpires.Enabled = true;
				if (_account != null)
				{
					// An account left without a date gets one from the sale date here. With the
					// box unchecked, UpdateExpirationDate always assigns a date, so Value below is
					// set.
					if (!_account.ExpirationDate.HasValue)
						UpdateExpirationDate(dateSale.Value, null);

					// Setting Value fires dateExpires_ValueChanged, which writes the same date
					// back to the account.
					dateExpires.Value = _account.ExpirationDate.Value;
				}

				dateExpires.Enabled = true;
			}
		}

		/// <summary>
		/// Every picker change, including changes made in code, is copied straight to the account.
		/// </summary>
		private void dateExpires_ValueChanged(object sender, EventArgs e)
		{
			_account.ExpirationDate = this.dateExpires.Value;
		}

		/// <summary>
		/// Runs when focus leaves the number box; both empty text and a number held by an active
		/// certificate keep the focus in the box.
		/// </summary>
		private void Number_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string number = ((TextBox)sender).Text;
			if (string.IsNullOrEmpty(number))
			{
				this.ShowError("Gift Certificate Number Empty", "Gift certificate number can not be empty");
				e.Cancel = true;
			}
			else if (!IsNameUnique(number, PaymentAccountBase.PaymentAccountType.GiftCertificate))
			{
				this.ShowError("Gift Certificate Number Not Unique", "Gift certificate number already is used on a different gift certificate.");
				e.Cancel = true;
			}
		}

		/// <summary>
		/// A number counts as unique when no active account of the given type has that name.
		/// Inactive accounts are not counted.
		/// </summary>
		public static bool IsNameUnique(string text, PaymentAccountBase.PaymentAccountType type)
		{
			// Within each inner group the type, the active status and the exact name must all
			// match, and the groups are joined by Or.
			FilterCriteria criteria = new FilterCriteria(typeof(GiftCertificatePrePaidCollectionRO), FilterCriteria.CombinationType.Or, new FilterCriteria[]
				{
					new FilterCriteria(typeof(GiftCertificatePrePaidCollectionRO), FilterCriteria.CombinationType.And, new Filter[]
					{
						new Filter(new DropDownFilterTemplate("PaymentAccounts.Type"), Conditional.IsEnumEqualToAny, type),
						new Filter(new DropDownFilterTemplate("PaymentAccounts.Status"), Conditional.IsEnumEqualToAny, AccountStatus.Active),
						new Filter(new StringFilterTemplate("PaymentAccounts.Name", "PaymentAccounts.Name"), Conditional.EqualToString, text)
					}),
					new FilterCriteria(typeof(GiftCertificatePrePaidCollectionRO), FilterCriteria.CombinationType.And, new Filter[]
					{
						new Filter(new DropDownFilterTemplate("PaymentAccounts.Type"), Conditional.IsEnumEqualToAny, type),
						new Filter(new DropDownFilterTemplate("PaymentAccounts.Status"), Conditional.IsEnumEqualToAny, AccountStatus.Active),
						new Filter(new StringFilterTemplate("PaymentAccounts.Name", "PaymentAccounts.Name"), Conditional.EqualToString, text)
					})
				});
			GiftCertificatePrePaidCollectionRO collection = GiftCertificatePrePaidCollectionRO.Get(criteria);
			// Zero matching rows means unique.
			bool isUnique = (collection.ItemCount == 0);

			return isUnique;
		}

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Disposes the components container only on an explicit dispose and when it was created;
		/// base.Dispose handles the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the personal, face value and accounting groups in a one-column table split
		/// 30/30/40, places the buttons and the balance label along the bottom, and wires the
		/// handlers above. The constructor calls it before the saved positions are loaded.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddGiftCertificate));
			this.btnSave = new XButton();
			this.btnCancel = new XButton();
			this.grpPersonal = new XGroupBox();
			this.txtMessage = new XTextBox();
			this.lblMessage = new XLabel();
			this.tblToFrom = new XTableLayoutPanel();
			this.lblTo = new XLabel();
			this.lblFrom = new XLabel();
			this.txtTo = new XTextBox();
			this.txtFrom = new XTextBox();
			this.grpAccounting = new XGroupBox();
			this.txtNotes = new XTextBox();
			this.lblNotes = new XLabel();
			this.tblAccounting = new XTableLayoutPanel();
			this.cbDoesNotExpire = new XCheckBox();
			this.lblSalePrice = new XLabel();
			this.lblNumber = new XLabel();
			this.txtSalePrice = new XTextBox();
			this.dateSale = new XDateTimePicker();
			this.lblExpiresOn = new XLabel();
			this.dateExpires = new XDateTimePicker();
			this.txtNumber = new XTextBox();
			this.lblDateOfSale = new XLabel();
			this.grpFaceValue = new XGroupBox();
			this.cbHideDollar = new XCheckBox();
			this.txtOtherValue = new XTextBox();
			this.tblValue = new XTableLayoutPanel();
			this.lblFaceValue = new XLabel();
			this.txtFaceValue = new XTextBox();
			this.tblOuter = new XTableLayoutPanel();
			this.btnPrint = new Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton();
			this.btnEmail = new Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton();
			this.lblBalance = new XLabel();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.grpPersonal.SuspendLayout();
			this.tblToFrom.SuspendLayout();
			this.grpAccounting.SuspendLayout();
			this.tblAccounting.SuspendLayout();
			this.grpFaceValue.SuspendLayout();
			this.tblValue.SuspendLayout();
			this.tblOuter.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnSave
			// 
			this.btnSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnSave.Location = new Point(392, 456);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new Size(75, 23);
			this.btnSave.TabIndex = 10;
			this.btnSave.Text = "Save";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(473, 456);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// grpPersonal
			// 
			this.grpPersonal.AutosizeWidth = true;
			this.grpPersonal.Controls.Add(this.txtMessage);
			this.grpPersonal.Controls.Add(this.lblMessage);
			this.grpPersonal.Controls.Add(this.tblToFrom);
			this.grpPersonal.Dock = DockStyle.Fill;
			this.grpPersonal.Location = new Point(3, 3);
			this.grpPersonal.Name = "grpPersonal";
			this.grpPersonal.Size = new Size(530, 125);
			this.grpPersonal.TabIndex = 12;
			this.grpPersonal.TabStop = false;
			this.grpPersonal.Text = "1. Personal Information";
			// 
			// txtMessage
			// 
			this.txtMessage.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.txtMessage.Location = new Point(6, 68);
			this.txtMessage.MaxLength = 200;
			this.txtMessage.Multiline = true;
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.ScrollBars = ScrollBars.Vertical;
			this.txtMessage.Size = new Size(518, 51);
			this.txtMessage.TabIndex = 2;
			this.ruleValidationProvider.SetValidateRules(this.txtMessage, true);
			// 
			// lblMessage
			// 
			this.lblMessage.AutoSize = true;
			this.lblMessage.Location = new Point(7, 51);
			this.lblMessage.Margin = new Padding(0, 0, 3, 0);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new Size(50, 13);
			this.lblMessage.TabIndex = 1;
			this.lblMessage.Text = "Message";
			this.lblMessage.UseMnemonic = false;
			this.lblMessage.UseTransparentPainting = false;
			// 
			// tblToFrom
			// 
			this.tblToFrom.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.tblToFrom.ColumnCount = 4;
			this.tblToFrom.ColumnStyles.Add(new ColumnStyle());
			this.tblToFrom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tblToFrom.ColumnStyles.Add(new ColumnStyle());
			this.tblToFrom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tblToFrom.Controls.Add(this.lblTo, 0, 0);
			this.tblToFrom.Controls.Add(this.lblFrom, 2, 0);
			this.tblToFrom.Controls.Add(this.txtTo, 1, 0);
			this.tblToFrom.Controls.Add(this.txtFrom, 3, 0);
			this.tblToFrom.Location = new Point(7, 20);
			this.tblToFrom.Margin = new Padding(0);
			this.tblToFrom.Name = "tblToFrom";
			this.tblToFrom.RowCount = 1;
			this.tblToFrom.RowStyles.Add(new RowStyle());
			this.tblToFrom.Size = new Size(517, 20);
			this.tblToFrom.TabIndex = 0;
			// 
			// lblTo
			// 
			this.lblTo.Anchor = AnchorStyles.Left;
			this.lblTo.AutoSize = true;
			this.lblTo.Location = new Point(0, 3);
			this.lblTo.Margin = new Padding(0, 0, 3, 0);
			this.lblTo.Name = "lblTo";
			this.lblTo.Size = new Size(20, 13);
			this.lblTo.TabIndex = 0;
			this.lblTo.Text = "To";
			this.lblTo.UseMnemonic = false;
			this.lblTo.UseTransparentPainting = false;
			// 
			// lblFrom
			// 
			this.lblFrom.Anchor = AnchorStyles.Left;
			this.lblFrom.AutoSize = true;
			this.lblFrom.Location = new Point(258, 3);
			this.lblFrom.Margin = new Padding(10, 0, 3, 0);
			this.lblFrom.Name = "lblFrom";
			this.lblFrom.Size = new Size(30, 13);
			this.lblFrom.TabIndex = 1;
			this.lblFrom.Text = "From";
			this.lblFrom.UseMnemonic = false;
			this.lblFrom.UseTransparentPainting = false;
			// 
			// txtTo
			// 
			this.txtTo.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.txtTo.Location = new Point(23, 0);
			this.txtTo.Margin = new Padding(0);
			this.txtTo.MaxLength = 100;
			this.txtTo.Name = "txtTo";
			this.txtTo.Size = new Size(225, 20);
			this.txtTo.TabIndex = 2;
			this.ruleValidationProvider.SetValidateRules(this.txtTo, true);
			// 
			// txtFrom
			// 
			this.txtFrom.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.txtFrom.Location = new Point(291, 0);
			this.txtFrom.Margin = new Padding(0);
			this.txtFrom.MaxLength = 100;
			this.txtFrom.Name = "txtFrom";
			this.txtFrom.Size = new Size(226, 20);
			this.txtFrom.TabIndex = 3;
			this.ruleValidationProvider.SetValidateRules(this.txtFrom, true);
			// 
			// grpAccounting
			// 
			this.grpAccounting.AutosizeWidth = true;
			this.grpAccounting.Controls.Add(this.txtNotes);
			this.grpAccounting.Controls.Add(this.lblNotes);
			this.grpAccounting.Controls.Add(this.tblAccounting);
			this.grpAccounting.Dock = DockStyle.Fill;
			this.grpAccounting.Location = new Point(3, 265);
			this.grpAccounting.Name = "grpAccounting";
			this.grpAccounting.Size = new Size(530, 170);
			this.grpAccounting.TabIndex = 13;
			this.grpAccounting.TabStop = false;
			this.grpAccounting.Text = "3. Accounting Information";
			// 
			// txtNotes
			// 
			this.txtNotes.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.txtNotes.Location = new Point(6, 127);
			this.txtNotes.Multiline = true;
			this.txtNotes.Name = "txtNotes";
			this.txtNotes.ScrollBars = ScrollBars.Vertical;
			this.txtNotes.Size = new Size(518, 37);
			this.txtNotes.TabIndex = 4;
			this.ruleValidationProvider.SetValidateRules(this.txtNotes, true);
			// 
			// lblNotes
			// 
			this.lblNotes.AutoSize = true;
			this.lblNotes.Location = new Point(7, 111);
			this.lblNotes.Margin = new Padding(0, 0, 3, 0);
			this.lblNotes.Name = "lblNotes";
			this.lblNotes.Size = new Size(94, 13);
			this.lblNotes.TabIndex = 3;
			this.lblNotes.Text = "Internal staff notes";
			this.lblNotes.UseMnemonic = false;
			this.lblNotes.UseTransparentPainting = false;
			// 
			// tblAccounting
			// 
			this.tblAccounting.ColumnCount = 5;
			this.tblAccounting.ColumnStyles.Add(new ColumnStyle());
			this.tblAccounting.ColumnStyles.Add(new ColumnStyle());
			this.tblAccounting.ColumnStyles.Add(new ColumnStyle());
			this.tblAccounting.ColumnStyles.Add(new ColumnStyle());
			this.tblAccounting.ColumnStyles.Add(new ColumnStyle());
			this.tblAccounting.Controls.Add(this.cbDoesNotExpire, 4, 2);
			this.tblAccounting.Controls.Add(this.lblSalePrice, 0, 0);
			this.tblAccounting.Controls.Add(this.lblNumber, 0, 1);
			this.tblAccounting.Controls.Add(this.txtSalePrice, 1, 0);
			this.tblAccounting.Controls.Add(this.dateSale, 1, 2);
			this.tblAccounting.Controls.Add(this.lblExpiresOn, 2, 2);
			this.tblAccounting.Controls.Add(this.dateExpires, 3, 2);
			this.tblAccounting.Controls.Add(this.txtNumber, 1, 1);
			this.tblAccounting.Controls.Add(this.lblDateOfSale, 0, 2);
			this.tblAccounting.Location = new Point(6, 20);
			this.tblAccounting.Name = "tblAccounting";
			this.tblAccounting.RowCount = 3;
			this.tblAccounting.RowStyles.Add(new RowStyle());
			this.tblAccounting.RowStyles.Add(new RowStyle());
			this.tblAccounting.RowStyles.Add(new RowStyle());
			this.tblAccounting.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.tblAccounting.Size = new Size(458, 80);
			this.tblAccounting.TabIndex = 0;
			// 
			// cbDoesNotExpire
			// 
			this.cbDoesNotExpire.AutoSize = true;
			this.cbDoesNotExpire.Location = new Point(355, 55);
			this.cbDoesNotExpire.Name = "cbDoesNotExpire";
			this.cbDoesNotExpire.Size = new Size(100, 17);
			this.cbDoesNotExpire.TabIndex = 8;
			this.cbDoesNotExpire.Text = "Does not expire";
			this.cbDoesNotExpire.UseVisualStyleBackColor = true;
			this.cbDoesNotExpire.CheckedChanged += new EventHandler(this.cbDoesNotExpire_CheckedChanged);
			// 
			// lblSalePrice
			// 
			this.lblSalePrice.Anchor = AnchorStyles.Left;
			this.lblSalePrice.AutoSize = true;
			this.lblSalePrice.Location = new Point(0, 6);
			this.lblSalePrice.Margin = new Padding(0, 0, 3, 0);
			this.lblSalePrice.Name = "lblSalePrice";
			this.lblSalePrice.Size = new Size(54, 13);
			this.lblSalePrice.TabIndex = 0;
			this.lblSalePrice.Text = "Sale price";
			this.lblSalePrice.UseMnemonic = false;
			this.lblSalePrice.UseTransparentPainting = false;
			// 
			// lblNumber
			// 
			this.lblNumber.Anchor = AnchorStyles.Left;
			this.lblNumber.AutoSize = true;
			this.lblNumber.Location = new Point(0, 32);
			this.lblNumber.Margin = new Padding(0, 0, 3, 0);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new Size(44, 13);
			this.lblNumber.TabIndex = 1;
			this.lblNumber.Text = "Number";
			this.lblNumber.UseMnemonic = false;
			this.lblNumber.UseTransparentPainting = false;
			// 
			// txtSalePrice
			// 
			this.txtSalePrice.Location = new Point(70, 3);
			this.txtSalePrice.MaxLength = 10;
			this.txtSalePrice.Name = "txtSalePrice";
			this.txtSalePrice.Size = new Size(107, 20);
			this.txtSalePrice.TabIndex = 3;
			this.txtSalePrice.Text = "0.00";
			this.ruleValidationProvider.SetValidateRules(this.txtSalePrice, true);
			this.txtSalePrice.Validating += new System.ComponentModel.CancelEventHandler(this.Amount_Validating);
			// 
			// dateSale
			// 
			this.dateSale.CalendarFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.dateSale.CalendarForeColor = SystemColors.ControlText;
			this.dateSale.CalendarMonthBackground = Color.White;
			this.dateSale.CalendarTitleBackColor = Color.FromArgb(210, 210, 255);
			this.dateSale.CalendarTitleForeColor = Color.Black;
			this.dateSale.CalendarTrailingForeColor = Color.Blue;
			this.dateSale.Format = DateTimePickerFormat.Short;
			this.dateSale.Location = new Point(70, 55);
			this.dateSale.MaxDate = new DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dateSale.MinDate = new DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dateSale.Name = "dateSale";
			this.dateSale.RangeSelect = false;
			this.dateSale.Size = new Size(107, 21);
			this.dateSale.Style = RichDatePicker.DatePickerStyle.Normal;
			this.dateSale.TabIndex = 5;
			this.dateSale.Text = "7/21/2009";
			this.ruleValidationProvider.SetValidateRules(this.dateSale, true);
			this.dateSale.Value = new DateTime(2009, 7, 21, 0, 0, 0, 0);
			this.dateSale.ValueChanged += new EventHandler(this.dateSale_ValueChanged);
			// 
			// lblExpiresOn
			// 
			this.lblExpiresOn.Anchor = AnchorStyles.Left;
			this.lblExpiresOn.AutoSize = true;
			this.lblExpiresOn.Location = new Point(180, 59);
			this.lblExpiresOn.Margin = new Padding(0, 0, 3, 0);
			this.lblExpiresOn.Name = "lblExpiresOn";
			this.lblExpiresOn.Size = new Size(56, 13);
			this.lblExpiresOn.TabIndex = 6;
			this.lblExpiresOn.Text = "Expires on";
			this.lblExpiresOn.UseMnemonic = false;
			this.lblExpiresOn.UseTransparentPainting = false;
			// 
			// dateExpires
			// 
			this.dateExpires.CalendarFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.dateExpires.CalendarForeColor = SystemColors.ControlText;
			this.dateExpires.CalendarMonthBackground = Color.White;
			this.dateExpires.CalendarTitleBackColor = Color.FromArgb(210, 210, 255);
			this.dateExpires.CalendarTitleForeColor = Color.Black;
			this.dateExpires.CalendarTrailingForeColor = Color.Blue;
			this.dateExpires.Format = DateTimePickerFormat.Short;
			this.dateExpires.Location = new Point(242, 55);
			this.dateExpires.MaxDate = new DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dateExpires.MinDate = new DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dateExpires.Name = "dateExpires";
			this.dateExpires.RangeSelect = false;
			this.dateExpires.Size = new Size(107, 21);
			this.dateExpires.Style = RichDatePicker.DatePickerStyle.Normal;
			this.dateExpires.TabIndex = 7;
			this.dateExpires.Text = "7/21/2009";
			this.ruleValidationProvider.SetValidateRules(this.dateExpires, true);
			this.dateExpires.Value = new DateTime(2009, 7, 21, 0, 0, 0, 0);
			this.dateExpires.ValueChanged += new EventHandler(this.dateExpires_ValueChanged);
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new Point(70, 29);
			this.txtNumber.MaxLength = 100;
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new Size(107, 20);
			this.txtNumber.TabIndex = 4;
			this.ruleValidationProvider.SetValidateRules(this.txtNumber, true);
			this.txtNumber.Validating += new System.ComponentModel.CancelEventHandler(this.Number_Validating);
			// 
			// lblDateOfSale
			// 
			this.lblDateOfSale.Anchor = AnchorStyles.Left;
			this.lblDateOfSale.AutoSize = true;
			this.lblDateOfSale.Location = new Point(0, 59);
			this.lblDateOfSale.Margin = new Padding(0, 0, 3, 0);
			this.lblDateOfSale.Name = "lblDateOfSale";
			this.lblDateOfSale.Size = new Size(64, 13);
			this.lblDateOfSale.TabIndex = 2;
			this.lblDateOfSale.Text = "Date of sale";
			this.lblDateOfSale.UseMnemonic = false;
			this.lblDateOfSale.UseTransparentPainting = false;
			// 
			// grpFaceValue
			// 
			this.grpFaceValue.AutosizeWidth = true;
			this.grpFaceValue.Controls.Add(this.cbHideDollar);
			this.grpFaceValue.Controls.Add(this.txtOtherValue);
			this.grpFaceValue.Controls.Add(this.tblValue);
			this.grpFaceValue.Dock = DockStyle.Fill;
			this.grpFaceValue.Location = new Point(3, 134);
			this.grpFaceValue.Name = "grpFaceValue";
			this.grpFaceValue.Size = new Size(530, 125);
			this.grpFaceValue.TabIndex = 14;
			this.grpFaceValue.TabStop = false;
			this.grpFaceValue.Text = "2. Face Value";
			// 
			// cbHideDollar
			// 
			this.cbHideDollar.AutoSize = true;
			this.cbHideDollar.Location = new Point(7, 47);
			this.cbHideDollar.Name = "cbHideDollar";
			this.cbHideDollar.Size = new Size(344, 17);
			this.cbHideDollar.TabIndex = 6;
			this.cbHideDollar.Text = "Hide the dollar amount from the customer and display the text below";
			this.cbHideDollar.UseVisualStyleBackColor = true;
			this.cbHideDollar.CheckedChanged += new EventHandler(this.cbHideDollar_CheckedChanged);
			// 
			// txtOtherValue
			// 
			this.txtOtherValue.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.txtOtherValue.Enabled = false;
			this.txtOtherValue.Location = new Point(6, 64);
			this.txtOtherValue.MaxLength = 200;
			this.txtOtherValue.Multiline = true;
			this.txtOtherValue.Name = "txtOtherValue";
			this.txtOtherValue.ScrollBars = ScrollBars.Vertical;
			this.txtOtherValue.Size = new Size(518, 51);
			this.txtOtherValue.TabIndex = 5;
			this.ruleValidationProvider.SetValidateRules(this.txtOtherValue, true);
			// 
			// tblValue
			// 
			this.tblValue.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.tblValue.ColumnCount = 2;
			this.tblValue.ColumnStyles.Add(new ColumnStyle());
			this.tblValue.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tblValue.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			this.tblValue.Controls.Add(this.lblFaceValue, 0, 0);
			this.tblValue.Controls.Add(this.txtFaceValue, 1, 0);
			this.tblValue.Location = new Point(7, 16);
			this.tblValue.Margin = new Padding(0);
			this.tblValue.Name = "tblValue";
			this.tblValue.RowCount = 1;
			this.tblValue.RowStyles.Add(new RowStyle());
			this.tblValue.Size = new Size(490, 20);
			this.tblValue.TabIndex = 3;
			// 
			// lblFaceValue
			// 
			this.lblFaceValue.Anchor = AnchorStyles.Left;
			this.lblFaceValue.AutoSize = true;
			this.lblFaceValue.Location = new Point(0, 3);
			this.lblFaceValue.Margin = new Padding(0, 0, 3, 0);
			this.lblFaceValue.Name = "lblFaceValue";
			this.lblFaceValue.Size = new Size(72, 13);
			this.lblFaceValue.TabIndex = 0;
			this.lblFaceValue.Text = "Dollar amount";
			this.lblFaceValue.UseMnemonic = false;
			this.lblFaceValue.UseTransparentPainting = false;
			// 
			// txtFaceValue
			// 
			this.txtFaceValue.Location = new Point(75, 0);
			this.txtFaceValue.Margin = new Padding(0);
			this.txtFaceValue.MaxLength = 10;
			this.txtFaceValue.Name = "txtFaceValue";
			this.txtFaceValue.Size = new Size(128, 20);
			this.txtFaceValue.TabIndex = 2;
			this.txtFaceValue.Text = "0.00";
			this.ruleValidationProvider.SetValidateRules(this.txtFaceValue, true);
			this.txtFaceValue.Validating += new System.ComponentModel.CancelEventHandler(this.Amount_Validating);
			// 
			// tblOuter
			// 
			this.tblOuter.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.tblOuter.ColumnCount = 1;
			this.tblOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tblOuter.Controls.Add(this.grpFaceValue, 0, 1);
			this.tblOuter.Controls.Add(this.grpAccounting, 0, 2);
			this.tblOuter.Controls.Add(this.grpPersonal, 0, 0);
			this.tblOuter.Location = new Point(12, 10);
			this.tblOuter.Margin = new Padding(0);
			this.tblOuter.Name = "tblOuter";
			this.tblOuter.RowCount = 3;
			this.tblOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
			this.tblOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
			this.tblOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
			this.tblOuter.Size = new Size(536, 438);
			this.tblOuter.TabIndex = 0;
			// 
			// btnPrint
			// 
			this.btnPrint.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnPrint.Location = new Point(300, 456);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new Size(75, 23);
			this.btnPrint.TabIndex = 12;
			this.btnPrint.TemplateType = TemplateType.Document_GiftCertificate;
			this.btnPrint.Text = "Print";
			this.btnPrint.UseVisualStyleBackColor = true;
			this.btnPrint.Activated += new EventHandler<Norvedex.Pms.Client.ReportManagement.ReportMgmtEventArgs<Norvedex.Pms.Client.ReportManagement.ReportTemplateTag>>(this.btnPrint_Activated);
			// 
			// btnEmail
			// 
			this.btnEmail.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnEmail.Location = new Point(219, 456);
			this.btnEmail.Name = "btnEmail";
			this.btnEmail.Size = new Size(75, 23);
			this.btnEmail.TabIndex = 13;
			this.btnEmail.TemplateType = TemplateType.Document_GiftCertificate;
			this.btnEmail.Text = "Email";
			this.btnEmail.UseVisualStyleBackColor = true;
			this.btnEmail.Activated += new EventHandler<Norvedex.Pms.Client.ReportManagement.ReportMgmtEventArgs<Norvedex.Pms.Client.ReportManagement.ReportTemplateTag>>(this.btnEmail_Activated);
			// 
			// lblBalance
			// 
			this.lblBalance.AutoSize = true;
			this.lblBalance.Location = new Point(12, 461);
			this.lblBalance.Margin = new Padding(0, 0, 3, 0);
			this.lblBalance.Name = "lblBalance";
			this.lblBalance.Size = new Size(149, 13);
			this.lblBalance.TabIndex = 14;
			this.lblBalance.Text = "Last used on {0}, balance: {1}";
			this.lblBalance.UseMnemonic = false;
			this.lblBalance.UseTransparentPainting = false;
			// 
			// AddGiftCertificate
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.ClientSize = new Size(558, 496);
			this.Controls.Add(this.lblBalance);
			this.Controls.Add(this.btnEmail);
			this.Controls.Add(this.btnPrint);
			this.Controls.Add(this.tblOuter);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
			this.MinimumSize = new Size(566, 523);
			this.Name = "AddGiftCertificate";
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
			this.Text = "Add Gift Certificate";
			this.FormClosing += new FormClosingEventHandler(this.AddGiftCertificate_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.grpPersonal.ResumeLayout(false);
			this.grpPersonal.PerformLayout();
			this.tblToFrom.ResumeLayout(false);
			this.tblToFrom.PerformLayout();
			this.grpAccounting.ResumeLayout(false);
			this.grpAccounting.PerformLayout();
			this.tblAccounting.ResumeLayout(false);
			this.tblAccounting.PerformLayout();
			this.grpFaceValue.ResumeLayout(false);
			this.grpFaceValue.PerformLayout();
			this.tblValue.ResumeLayout(false);
			this.tblValue.PerformLayout();
			this.tblOuter.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private XButton btnSave;
		private XButton btnCancel;
		private XGroupBox grpPersonal;
		private XGroupBox grpAccounting;
		private XGroupBox grpFaceValue;
		private XTableLayoutPanel tblOuter;
		private XTableLayoutPanel tblToFrom;
		private XLabel lblTo;
		private XLabel lblFrom;
		private XTextBox txtTo;
		private XTextBox txtFrom;
		private XTextBox txtMessage;
		private XLabel lblMessage;
		private XCheckBox cbHideDollar;
		private XTextBox txtOtherValue;
		private XTableLayoutPanel tblValue;
		private XLabel lblFaceValue;
		private XTextBox txtFaceValue;
		private XTableLayoutPanel tblAccounting;
		private XLabel lblSalePrice;
		private XLabel lblNumber;
		private XLabel lblDateOfSale;
		private XTextBox txtSalePrice;
		private XTextBox txtNumber;
		/// <summary>
		/// Its ValueChanged event recomputes the expiry only after dateBound is set.
		/// </summary>
		private XDateTimePicker dateSale;
		private XTextBox txtNotes;
		private XLabel lblNotes;
		private XLabel lblExpiresOn;
		private Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton btnPrint;
		private Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton btnEmail;
		private XLabel lblBalance;
		/// <summary>
		/// Enabled only while the does-not-expire box is unchecked; its value is meaningful to the
		/// account only in that state.
		/// </summary>
		private XDateTimePicker dateExpires;
		private XCheckBox cbDoesNotExpire;
    }
}
