/*
 * Records a credit card hold on an invoice by reusing the add-transaction base form, hiding its
 * balance and notes, and setting up an embedded card control without amount, card-present or
 * security-code fields. AddBindings binds the card control to this form and the selected user,
 * then preloads the invoice's existing hold or the primary contact's name. On OK the guest and
 * card are validated, and the resulting account is stored as the invoice's CardOnHold before the
 * form closes with OK.
 */
using System;
using System.Windows.Forms;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.PaymentControls
{
    public class CreditCardHoldForm : AddTransactionBaseForm
    {
        private CreditCardControl _creditCardControl;

        public CreditCardHoldForm()
        {
            InitializeComponent();

            tblBalance.Visible = false;
            lblNotes.Visible   = false;
            txtNotes.Visible   = false;
            
            _creditCardControl.ShowIsCardPresent = false;
            _creditCardControl.ShowAmount        = false;
            _creditCardControl.ShowSecurityCode  = false;
            _creditCardControl.InfoText = "Enter Credit Card Hold Information";

            selectGuestControl.Text = "Assign Credit Card Hold to";

            // The form shrinks by the card control's height minus its Whitespace, then grows by
            // 20; with Height 257 and Whitespace 100, it loses 137 pixels.
            var deltaHeight = _creditCardControl.Whitespace;
            var deltaBounds = _creditCardControl.Height - deltaHeight;
            Height = Height - deltaBounds + 20;
        }

        protected override void OnClosed (EventArgs e)
	    {
            // The card control is closed before the base close logic runs.
            _creditCardControl.Close();
            base.OnClosed (e);
	    }
	
        public override void AddBindings(TransactionRequestType requestType, TransactionActionType actionType,
            UserCollectionROLite autoCompleteUsers, TransactionManager transManager, Transaction transaction,
            Invoice invoice)
        {
            base.AddBindings(requestType, actionType, autoCompleteUsers, transManager, transaction, invoice);

            _creditCardControl.AddBindings(this);
            _creditCardControl.BindSelectedUser(_selectedUser);

            // An existing hold takes precedence; only when there is none is the name prefilled
            // from the primary contact.
            if (_invoice.CardOnHold != null)
            {
                _creditCardControl.AccountUsed = _invoice.CardOnHold;
                if (_invoice.CardOnHold.ReferenceID != null) // associated to a user
                    selectGuestControl.SetSelectedGuest((double)_invoice.CardOnHold.ReferenceID.Value);
            }
            else if (_invoice.PrimaryContact != null)
                _creditCardControl.NameOnCard = _invoice.PrimaryContact.FullName;
        }

        /// <summary>
        /// Passes the current _selectedUser on to the card control.
        /// </summary>
        protected override void BindSelectedUser()
        {
            _creditCardControl.BindSelectedUser(_selectedUser);
        }

        private void InitializeComponent()
        {
            _creditCardControl = new CreditCardControl();
            pnlTopThree.SuspendLayout();
            pnlBottom.SuspendLayout();
            pnlBody.SuspendLayout();
            pnlBalanceButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTopOne
            // 
            this.pnlTopOne.Size = new System.Drawing.Size(563, 10);
            this.pnlTopOne.TabIndex = 0;
            this.pnlTopOne.Visible = false;
            // 
            // pnlTopTwo
            // 
            this.pnlTopTwo.Location = new System.Drawing.Point(0, 10);
            this.pnlTopTwo.Size = new System.Drawing.Size(563, 10);
            this.pnlTopTwo.TabIndex = 1;
            this.pnlTopTwo.Visible = false;
            // 
            // pnlTopThree
            // 
            this.pnlTopThree.Location = new System.Drawing.Point(0, 20);
            this.pnlTopThree.Size = new System.Drawing.Size(563, 82);
            this.pnlTopThree.TabIndex = 2;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 359);
            this.pnlBottom.Size = new System.Drawing.Size(563, 40);
            this.pnlBottom.TabIndex = 23;
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this._creditCardControl);
            this.pnlBody.Location = new System.Drawing.Point(0, 102);
            this.pnlBody.Size = new System.Drawing.Size(563, 257);
            this.pnlBody.TabIndex = 22;
            // 
            // selectGuestControl
            // 
            this.selectGuestControl.Size = new System.Drawing.Size(563, 82);
            this.selectGuestControl.TabIndex = 3;
            // 
            // pnlBalanceButtons
            // 
            this.pnlBalanceButtons.Size = new System.Drawing.Size(563, 40);
            this.pnlBalanceButtons.TabIndex = 24;
            // 
            // lblNotes
            // 
            this.lblNotes.TabIndex = 26;
            // 
            // txtNotes
            // 
            this.txtNotes.Location = new System.Drawing.Point(-110, 11);
            this.txtNotes.TabIndex = 25;
            this.ruleValidationProvider.SetValidateRules(this.txtNotes, true);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(397, 6);
            this.btnOk.TabIndex = 30;
            this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(476, 6);
            this.btnCancel.TabIndex = 31;
            // 
            // _creditCardControl
            // 
            this._creditCardControl.Amount = "";
            this._creditCardControl.DateExpiration = new System.DateTime(2007, 9, 25, 0, 0, 0, 0);
            this._creditCardControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._creditCardControl.EditCardInfoEnabled = true;
            this._creditCardControl.EnableLinkCardOnFile = false;
            this._creditCardControl.EnableSecurityCode = true;
            this._creditCardControl.IsCardPresent = false;
            this._creditCardControl.ShowIsCardPresent = true;
            this._creditCardControl.Location = new System.Drawing.Point(0, 0);
            this._creditCardControl.Name = "_creditCardControl";
            this._creditCardControl.ShowActionGroup = true;
            this._creditCardControl.ShowAmount = true;
            this._creditCardControl.ShowSecurityCode = false;
            this._creditCardControl.Size = new System.Drawing.Size(563, 257);
            this._creditCardControl.TabIndex = 1;
            // 
            // CreditCardHoldForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(563, 399);
            this.Name = "CreditCardHoldForm";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.VerticalFirst);
            this.Text = "Credit Card Hold";
            pnlTopThree.ResumeLayout(false);
            pnlBottom.ResumeLayout(false);
            pnlBody.ResumeLayout(false);
            pnlBalanceButtons.ResumeLayout(false);
            pnlBalanceButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            // If guest validation fails, the form stays open and only the cursor is reset.
            if (!ValidateSelectedUser())
            {
                // restore pointer
                Cursor.Current = Cursors.Default;        
                return;
            }

            if (_creditCardControl.ValidateCreditCardInfo(false))
            {
                // The account is built for the selected user before the edit is applied.
                _invoice.CardOnHold = _creditCardControl.GetCurrentAccount(_selectedUser);

                // applies the edit so it marks al necessary controls as dirty
                // and forces the user to save the items
                _invoice.ApplyEdit();

                // restore pointer
                Cursor.Current = Cursors.Default;        

                ShowMessage("This card has been successfully saved.");
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
