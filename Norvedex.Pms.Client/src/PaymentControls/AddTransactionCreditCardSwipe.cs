/*
 * Collects a card read from a swipe reader through a HapiSecureForm set up for track data, whose
 * hidden text box receives the swiped input. Each text change starts a 2000 ms timer. When the
 * timer fires, TimerTick validates the read and either closes the dialog with OK, or resets the
 * input and shows a red message for an unreadable, Other-typed or unaccepted card. The constructor
 * takes the accepted card types from the session's property, minus Other. SwipedCreditCard exposes
 * the card that was read. BtnSwipedClick runs the same validation on demand but skips the
 * card-type check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common.HAPI;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

using XLabel = Norvedex.Common.UI.Win.XLabel;
using Timer = System.Windows.Forms.Timer;

namespace Norvedex.Pms.Client.PaymentControls
{
    /// <summary>
    /// Modal dialog that reads a swiped card through a hidden HapiSecureForm text box. It closes
    /// with OK from the timer only when the read validates and the card type is in the property's
    /// accepted list.
    /// </summary>
    public class AddTransactionCreditCardSwipe : PmsForm
    {
        /// <summary>
        /// Accepted card types with Other removed. TimerTick compares each validated read against
        /// this list.
        /// </summary>
        private readonly IList<CreditCardAccount.CreditCardType> _acceptedCards;
        private CreditCardAccount _account;

        private HapiSecureForm _swipe;
        private XLabel _lblMessage;
        private XButton _btnSwiped;
        private XButton _btnCancel;
        private PictureBox _picSwipe;
        private Timer _timer;

        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        public AddTransactionCreditCardSwipe(PmsForm baseForm)
        {
            InitializeComponent();

            // Sets up the secure form to read track data for baseForm. InitCardRead then puts
            // focus in the hidden text box so the first swipe lands there.
            _swipe.Intialize(baseForm, HapiSensitiveForm.Type.TrackData);
            InitCardRead();

            _acceptedCards = Session.State.Property.AcceptedCardTypes;
            // Generic is removed so it never counts as accepted. TimerTick also treats a Generic
            // read as a read error.
            if (_acceptedCards.Contains(CreditCardAccount.CreditCardType.Other))
            {
                _acceptedCards.Remove(CreditCardAccount.CreditCardType.Other);
            }        
        }

        #region Properties

        /// <summary>
        /// Meaningful after the dialog returns OK. It reads straight from the secure form, so it
        /// reflects whatever the form holds at the time of the call.
        /// </summary>
        public CreditCardInfo SwipedCreditCard
        {
            get { return _swipe.CardInfo; }          
        }

        public CreditCardAccount Accournt
        {
            get { return _account; }
            set { _account = value; }
        }

        #endregion

        #region Event Handling

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddTransactionCreditCardSwipe));
            this._swipe = new HapiSecureForm();
            this._lblMessage = new XLabel();
            this._btnSwiped = new XButton();
            this._btnCancel = new XButton();
            this._picSwipe = new PictureBox();
            this._timer = new Timer();
            ((System.ComponentModel.ISupportInitialize)(this._picSwipe)).BeginInit();
            this.SuspendLayout();
            // 
            // _swipe
            // 
            this._swipe.Location = new System.Drawing.Point(23, 145);
            this._swipe.Name = "_swipe";
            this._swipe.Size = new System.Drawing.Size(294, 20);
            this._swipe.TabIndex = 11;
            this._swipe.TextBox.Visible = false;
            this._swipe.TextBox.Enabled = true;
            this._swipe.Enabled = true;
            this._swipe.TextBox.TextChanged += new System.EventHandler(this.TxtCardNumberTextChanged);
            this._swipe.Clear();
            // 
            // _timer
            // 
            this._timer.Interval = 2000;
            this._timer.Tick += new System.EventHandler(this.TimerTick);
            // 
            // _lblMessage
            // 
            this._lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblMessage.Location = new System.Drawing.Point(16, 112);
            this._lblMessage.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._lblMessage.Name = "_lblMessage";
            this._lblMessage.Size = new System.Drawing.Size(305, 97);
            this._lblMessage.TabIndex = 13;
            this._lblMessage.Text = "Please swipe a credit card now.  Credit card information will be automatically e" +
                "ntered for you.\r\n\r\nThis window will automatically close when the card is read" +
                " successfully.";
            this._lblMessage.UseMnemonic = false;
            this._lblMessage.UseTransparentPainting = false;
            // 
            // _btnSwiped
            // 
            this._btnSwiped.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnSwiped.Location = new System.Drawing.Point(45, 200);
            this._btnSwiped.Name = "_btnSwiped";
            this._btnSwiped.Size = new System.Drawing.Size(75, 27);
            this._btnSwiped.TabIndex = 14;
            this._btnSwiped.Text = "Swiped";
            this._btnSwiped.UseVisualStyleBackColor = true;
            this._btnSwiped.Click += new System.EventHandler(this.BtnSwipedClick);
            // 
            // _btnCancel
            // 
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(129, 200);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(75, 27);
            this._btnCancel.TabIndex = 14;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // _picSwipe
            // 
            this._picSwipe.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._picSwipe.Image = ((System.Drawing.Image)(resources.GetObject("picSwipe.Image")));
            this._picSwipe.Location = new System.Drawing.Point(19, 12);
            this._picSwipe.Name = "_picSwipe";
            this._picSwipe.Size = new System.Drawing.Size(298, 87);
            this._picSwipe.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._picSwipe.TabIndex = 15;
            this._picSwipe.TabStop = false;
            // 
            // AddTransactionCreditCardSwipe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(333, 243);
            this.Controls.Add(this._picSwipe);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._lblMessage);
            this.Controls.Add(this._swipe);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "AddTransactionCreditCardSwipe";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.TopDown);
            this.Text = "Reading Credit Card";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._picSwipe)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Stopped first so each run of the timer checks the read once. The next text change starts
        /// it again.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            _timer.Stop();
            // Validate(true) decides whether the read is usable. An Other type goes to the
            // read-error path. A valid but unaccepted type shows its own message and returns. An
            // accepted type closes the dialog with OK.
            if (_swipe.Validate(true))
            {
                var cardInfo = _swipe.CardInfo;

                if (cardInfo.CardType == CreditCardAccount.CreditCardType.Other)
                {
                    HandleCardReadError();
                }
                else if (!_acceptedCards.Contains(cardInfo.CardType))
                {
                    // Refocuses the hidden text box and clears the secure form so the next swipe
                    // starts fresh. Returning keeps the general read-error text from replacing
                    // this message.
                    InitCardRead();  
                    _lblMessage.ForeColor = Color.Red;
                    _lblMessage.Text = "This card type is not accepted at this property.  " + "\n\n" + "Please choose another card.";
                    _swipe.Clear();
                    return;
                }
                else
                {
                    // Setting DialogResult on a modal form closes it, so the caller of ShowDialog
                    // gets OK and can then read SwipedCreditCard.
                    DialogResult = DialogResult.OK;
                    return;
                }
            }

            // Reached when validation fails, and also after the Other branch above.
            HandleCardReadError();

        }

        private void BtnSwipedClick(object sender, EventArgs e)
        {
            // Unlike TimerTick, this path accepts any card that validates, without checking it
            // against the accepted types.
            if (!_swipe.Validate(true))
            {
                HandleCardReadError();
                return;
            }   
       
            DialogResult = DialogResult.OK;          
        }

        private void InitCardRead()
        {
            _swipe.Focus();
            // The text box is hidden but must hold focus, since the swiped text arrives through it
            // and its TextChanged event starts validation.
            _swipe.TextBox.Focus();       
        }

        private void HandleCardReadError()
        {
            InitCardRead();
            // Empties the hidden text box. The next swipe's text then raises TextChanged and
            // starts the timer again.
            _swipe.TextBox.Text = "";

            _lblMessage.ForeColor = Color.Red;
            _lblMessage.Text = "This card is not a recognized type or there was an error with reading it.  " + "\n\n" + "Please re-swipe the card or choose another.";
            _swipe.Clear();
        }

        private void TxtCardNumberTextChanged(object sender, EventArgs e)
        {
            // Starting a timer that is already running does not restart it, so validation runs
            // 2000 ms after the first change, not the last.
            _timer.Start();
            _lblMessage.Text = "Please be patient while we validate the card....";
        }

        #endregion
    }
}
