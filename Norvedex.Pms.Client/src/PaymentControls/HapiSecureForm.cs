/*
 * A WinForms control that captures a card number, a security code or a magnetic-stripe swipe,
 * either in its own text box or in a secure iframe hosted in a web browser. Intialize stores the
 * parent form and field type, and then ChangeIframeStatus picks the input. The iframe path lazily
 * creates a Hapi session and sensitive form and then loads the iframe HTML. Validate either
 * fetches the remote field status or checks the text box locally, and for TrackData it drives a
 * step-wise swipe parser. GetCurrentAccount turns the entry into a CreditCardAccount, and
 * _internalUpdate mutes TextChanged during programmatic edits.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Norvedex.Common.HAPI;
using Norvedex.Pms.Business;
using Norvedex.Pms.ImmediateJobs;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client.PaymentControls
{
    public class HapiSecureForm : UserControl
    {

        /// <summary>
        /// Parser states for a swipe, in the order the delimiters appear. Each ValidateCardString
        /// call advances at most one state, so a whole swipe is parsed over the repeated
        /// TextChanged calls that occur as characters arrive.
        /// </summary>
        private enum CardVerificationState
        {
            PercentB = 0,
            CaretOne = 1,
            CaretTwo = 2,
            Date = 3,
            QuestionSemi = 4,
            Equals = 5,
            LastQuestion = 6,
        }

        /// <summary>
        /// {0} is HapiModeUrl and {1} is the field's public href, joined without a separator. {2}
        /// is the field type, which names the frame and appears in the fallback text.
        /// </summary>
        private const string Iframe = "<body bgcolor=\"#D4D0C8\"><iframe name=\"iframe{2}\" src=\"{0}{1}\" height=\"25\" width=\"130\" \"frameborder=\"0\" scrolling=\"no\"><p>iframe {2} not found.</p></iframe></body>";

        private CardVerificationState _verifyState = CardVerificationState.PercentB;
        private CreditCardInfo _cardInfo = new CreditCardInfo();
        /// <summary>
        /// Position in the text of the last delimiter the parser matched; later states search from
        /// here.
        /// </summary>
        private int _verifyIdx;
        /// <summary>
        /// Position of the ';' that starts track 2, recorded when "?;" is found.
        /// </summary>
        private int _idxOfTrack2;
        private String _track2Data;
        /// <summary>
        /// Nesting counter; while it is above zero, TxtBoxTextChanged ignores text changes.
        /// </summary>
        private int _internalUpdate;
        /// <summary>
        /// Set to null whenever the user edits the text, so GetCurrentAccount looks up or creates
        /// the account again.
        /// </summary>
        private CreditCardAccount _account;
        private PmsForm _parent;
        private HapiSensitiveForm.Type _iframeType;
        private Boolean _usingIframe = false;
        private HapiSession _hapiSession;
        private HapiSensitiveForm _hapiForm;
        private CreditCardAccount.CreditCardType _cardType;
        /// <summary>
        /// Full stored card number shown masked in the box; CardNumber and GetCurrentAccount prefer
        /// it over the box text.
        /// </summary>
        private String _trueAccountNumber;
        private HapiPan _pan;
        /// <summary>
        /// Enabled state requested from outside. SetUpEnableState keeps the control itself enabled
        /// and applies this value to the child controls instead.
        /// </summary>
        private Boolean _enableState = true;
        /// <summary>
        /// Re-entrancy guard, so the Enabled assignment inside SetUpEnableState does not overwrite
        /// _enableState.
        /// </summary>
        private Boolean _inOnEnabled = false;

        private System.ComponentModel.IContainer components = null;
        private TextBox txtBox;
        private WebBrowser webBrowser;
        private Panel panel1;

        public HapiSecureForm()
        {
            InitializeComponent();
        }

        public CreditCardAccount Account
        {
            get
            {
                return _account;
            }
            // Setting an account re-decides iframe mode, because a stored account number switches
            // a Pan field from the iframe to a masked text display.
            set
            {
                _account = value;
                ChangeIframeStatus();
            }
        }

        public CreditCardInfo CardInfo
        {
            get
            {
                return _cardInfo;
            }
        }

        /// <summary>
        /// In text mode, a full number kept from an existing account wins over the box text, which
        /// then holds only a masked value.
        /// </summary>
        public String CardNumber
        {
            get
            {
                if (_usingIframe)
                {
                    return HapiUtilities.GetAccount(_account.ID);
                }
                return TrueAccountNumber ?? txtBox.Text;
            }
        }

        public TextBox TextBox
        {
            get 
            {
                return txtBox;
            }
        }

        public String TextBoxCard
        {
            get
            {
                return txtBox.Text;
            }
        }

        public String DisplayAccountNumber
        {
            get
            {
                if(_usingIframe) 
                {
                    return HapiUtilities.GetAccount(_account.ID);
                }
                return CreditCardAccount.GenerateDisplayAccountNumber(txtBox.Text);
            }
        }

        public Boolean UseIframe
        {
            get
            {
                return _usingIframe;
            }
        }

        public CreditCardAccount.CreditCardType CardType
        {
            get { return _cardType; }
            set { _cardType = value; }
        }

        public String TrueAccountNumber
        {
            get { return _trueAccountNumber; }
            set { _trueAccountNumber = value; }
        }

        /// <summary>
        /// The counter brackets the update so the Clear and text assignments inside do not reach
        /// TxtBoxTextChanged. That handler would null _account and _trueAccountNumber, wiping the
        /// account the Account setter just stored.
        /// </summary>
        private Boolean ChangeIframeStatus()
        {
            _internalUpdate++;
            var retVal = IframeUpdateBase();
            _internalUpdate--;
            return retVal;
        }

        private Boolean IframeUpdateBase()
        {
            // Example: with HapiUsage Throughout, a Pan field for an account with a stored number
            // uses the text box. A Cvn field uses the iframe whether or not a number is stored.
            _usingIframe = Session.State.Accounting.HapiUsage == HapiUsage.Throughout && (_account == null || _account.AccountNumber == null || _iframeType == HapiSensitiveForm.Type.Cvn);

            // Visibility is applied after _usingIframe changes, so the right input (text box or
            // browser panel) is shown.
            SetUpEnableState(_enableState);
            Clear();
            String error;
            if (_usingIframe)
            {
                // The session and form are created once and reused. On failure the field stays
                // null and false is returned, so a later call tries again.
                if (_hapiSession == null)
                {
                    var result = ImmediateJobProcessor.HapiCreateSession(Session.State, out _hapiSession, out error);
                    if (result.Result != ImmediateJobExecutionResult.ExecutionResult.Success)
                    {
                        _parent.ShowError("Credit Card Initialization Error", error ?? "Error creating credit card session.");
                        return false;
                    }
                }

                if (_hapiForm == null)
                {
                    var result = ImmediateJobProcessor.HapiCreateSensitiveForm(Session.State, _hapiSession, _iframeType, out _hapiForm, out error);
                    if (result.Result != ImmediateJobExecutionResult.ExecutionResult.Success)
                    {
                        _parent.ShowError("Credit Card Initialization Error", error ?? "Error creating credit card form.");
                        return false;
                    }
                }

                var ifrmaeToUse = string.Format(Iframe, Session.State.Accounting.HapiModeUrl, _hapiForm.GetField(_iframeType).PublicUrl.Href, _iframeType);
                webBrowser.DocumentText = ifrmaeToUse;
                webBrowser.Focus();
            }
            else if (_iframeType == HapiSensitiveForm.Type.Pan && _account != null && _account.DisplayAccountNumber != null)
            {
                // Keep the real number for later lookups while the box shows the masked one. Clear
                // does not reset _trueAccountNumber.
                _trueAccountNumber = _account.AccountNumber;
                Clear();
                // For display purposes
                txtBox.Text = _account.HapiDisplayAccountNumber;
            }
            else if (_iframeType == HapiSensitiveForm.Type.Cvn && _account != null && _account.DisplayAccountNumber != null)
            {
                txtBox.Text = "";
                _verifyState = CardVerificationState.PercentB;
            }

            // Track-data fields always start with an empty box, a reset parser and focus, ready
            // for a swipe.
            if (_iframeType == HapiSensitiveForm.Type.TrackData)
            {
                txtBox.Text = "";
                _verifyState = CardVerificationState.PercentB;
                txtBox.Focus();
            }
            return true;
        }

        /// <summary>
        /// Leaves _cardInfo null; CardInfo returns null until the parser's "%B" step creates a new
        /// one.
        /// </summary>
        public void Clear()
        {
            _internalUpdate++;
            _verifyState = CardVerificationState.PercentB;
            _verifyIdx = 0;
            _cardInfo = null;
            txtBox.Text = "";
            _internalUpdate--;
        }

        /// <summary>
        /// Resolution order: the current account, then in text mode a lookup by user ID and number
        /// (the stored full number first). Otherwise a new account is created. In iframe mode a PAN
        /// named from the new account ID is also created and attached, and failure there throws.
        /// </summary>
        public CreditCardAccount GetCurrentAccount(User selectedUser)
        {
            if (_account == null)
            {
                if (!UseIframe && !String.IsNullOrEmpty(txtBox.Text))
                {
                    _account = CreditCardAccount.Get(selectedUser.ID, TrueAccountNumber ?? txtBox.Text, Session.State.Company.CreditCardEncryptionKey);
                }

                if (_account == null)
                {
                    _account = CreditCardAccount.New(Session.State.Token, selectedUser, _cardType);

                    if (UseIframe)
                    {
                        var result = ImmediateJobProcessor.HapiCreateUserPan(Session.State, HapiUtilities.GetPanName(_account.ID), _hapiForm, _hapiSession, out _pan);
                        if (result.Result != ImmediateJobExecutionResult.ExecutionResult.Success)
                        {
                            throw new Exception("Could not create Hapi Pan");
                        }
                        _account.UpdateHapiCard(_pan);
                    }
                }
            }

            return _account;
        }

        /// <summary>
        /// In iframe mode the code stays in the hosted field, so null is returned.
        /// </summary>
        public String GetSecurityCode()
        {
            String securityCode = null;
            if (!UseIframe)
            {
                securityCode = txtBox.Text;
            }
            return securityCode;
        }

        /// <summary>
        /// Stores the parent form, which the error messages go through, and the field type, then
        /// sets up the chosen input.
        /// </summary>
        public Boolean Intialize(PmsForm baseForm, HapiSensitiveForm.Type iframeType)
        {
            _parent = baseForm;
            _iframeType = iframeType;
            return ChangeIframeStatus();
        }

        /// <summary>
        /// isSilent only suppresses the messages on the card-number text path; the other paths
        /// never show messages.
        /// </summary>
        public Boolean Validate(Boolean isSilent)
        {
            String error;
            if (_usingIframe && _iframeType != Norvedex.Common.HAPI.HapiSensitiveForm.Type.Cvn)
            {
                // Replaces _hapiForm with a fresh copy from the server; the field counts as valid
                // only when the first field's status is "VALID".
                var result = ImmediateJobProcessor.HapiGetSensitiveForm(Session.State, _hapiSession, _hapiForm, out _hapiForm, out error);
                return result.Result == ImmediateJobExecutionResult.ExecutionResult.Success && _hapiForm.Field[0].Status == "VALID";
            }
            String message;
            if (_usingIframe && _iframeType == Norvedex.Common.HAPI.HapiSensitiveForm.Type.Cvn)
            {
                var result = ImmediateJobProcessor.HapiGetSensitiveForm(Session.State, _hapiSession, _hapiForm, out _hapiForm, out message);
                if (result.Result != ImmediateJobExecutionResult.ExecutionResult.Success)
                {
                    return false;
                }
                // A Cvn is optional, so an empty secure field also passes; a non-empty one must be
                // "VALID".
                if (_hapiForm.Field[0].Status == "VALID")
                {
                    return true; // secure iframe not empty
                }
                else
                {
                    // empty secure iframe is valid
                    return _hapiForm.Field[0].Empty;
                }
            }
                
            if (_iframeType == HapiSensitiveForm.Type.TrackData)
            {
                // False also covers a swipe still in progress, since the parser reports true only
                // after its final state.
                if (!ValidateCardString())
                {
                    return false;
                }
                _cardInfo.SwipeString = _track2Data;
                // The card type comes from the parsed number and replaces the selected _cardType.
                _cardInfo.CardType = CreditCardAccount.GetCardTypeFromNumber(_cardInfo.CardNumber);
                _cardType = _cardInfo.CardType;
                return true;
            }

            if (_iframeType == HapiSensitiveForm.Type.Cvn)
            {
                // An empty code passes; otherwise 2 to 6 digits only, so "123" passes and "12a"
                // fails.
                return string.IsNullOrEmpty(txtBox.Text) || Regex.IsMatch(txtBox.Text, "^[0-9]{2,6}$");
            }

            if (string.IsNullOrEmpty(txtBox.Text))
            {
                if (!isSilent)
                {
                    _parent.ShowFormValidationError("Card number cannot be empty");
                }
                return false;
            }
            // With card type Other, any non-empty number is accepted.
            if (_cardType == CreditCardAccount.CreditCardType.Other) { return true; }
            // Text starting with "****" is a masked display value, so it is not checked against
            // the selected type.
            if (!txtBox.Text.StartsWith("****") && _cardType != CreditCardAccount.GetCardTypeFromNumber(txtBox.Text))
            {
                if (!isSilent)
                {
                    _parent.ShowFormValidationError("The card number is invalid or does not match the selected card type");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each call runs one state's check against the current text and returns true only when the
        /// last state finds its '?'. Reaching any earlier state still returns false.
        /// </summary>
        private Boolean ValidateCardString()
        {
            var swipeText = txtBox.Text;
            switch (_verifyState)
            {
                case CardVerificationState.PercentB:
                    // The swipe must begin with "%B"; text that does not begin this way leaves the
                    // state unchanged.
                    var idx = swipeText.IndexOf("%B");
                    if (idx == 0)
                    {
                        _cardInfo = new CreditCardInfo();
                        _verifyIdx = idx;
                        _verifyState = CardVerificationState.CaretOne;
                    }
                    break;

                case CardVerificationState.CaretOne:
                    var lastIdx = swipeText.LastIndexOf('^');
                    if (lastIdx > 0)
                    {
                        // Takes the text between "%B" and the last character, which is taken to be
                        // the caret just typed. For example, "%B4111^" (length 7) gives
                        // Substring(2, 4) = "4111".
                        _cardInfo.CardNumber = swipeText.Substring(2, swipeText.Length - 3);
                        _verifyIdx = lastIdx;
                        _verifyState = CardVerificationState.CaretTwo;
                    }
                    break;

                case CardVerificationState.CaretTwo:
                    var secondCaretIdx = swipeText.LastIndexOf('^');
                    if (secondCaretIdx > _verifyIdx)
                    {
                        // The name lies between the two carets, with '/' parts joined by spaces,
                        // so "DOE/JOHN" becomes "DOE JOHN".
                        var fullName = swipeText.Substring(_verifyIdx + 1, secondCaretIdx - _verifyIdx - 1).Trim();
                        var parts = fullName.Split('/');
                        _cardInfo.NameOnCard = "";
                        foreach (var part in parts)
                        {
                            _cardInfo.NameOnCard += " "+ part ;
                        }
                        _cardInfo.NameOnCard = _cardInfo.NameOnCard.Trim(); 
                        _verifyIdx = secondCaretIdx;
                        _verifyState = CardVerificationState.Date;
                    }
                    break;

                case CardVerificationState.Date:
                    // Waits until exactly four characters follow the second caret, read as YYMM.
                    // With the caret at 20 and a length of 25, the year is at 21–22 and the month
                    // at 23–24, giving "MM/1/YY".
                    if (_verifyIdx + 5 == swipeText.Length)
                    {
                        var year = swipeText.Substring(_verifyIdx + 1, 2);
                        _verifyIdx += 2;
                        var month = swipeText.Substring(_verifyIdx + 1, 2);
                        _verifyIdx += 2;
                        _cardInfo.Expiration = month + "/1/" + year;
                        _verifyState = CardVerificationState.QuestionSemi;
                    }
                    break;

                case CardVerificationState.QuestionSemi:
                    // "?;" ends track 1 and starts track 2; _idxOfTrack2 points at the ';'.
                    var ques = swipeText.IndexOf("?;", _verifyIdx);
                    if (ques > 0)
                    {
                        _idxOfTrack2 = ques + 1;
                        _verifyIdx = ques;
                        _verifyState = CardVerificationState.Equals;
                    }
                    break;

                case CardVerificationState.Equals:
                    var eq = swipeText.IndexOf("=", _verifyIdx);
                    if (eq > 0)
                    {
                        _verifyIdx = eq;
                        _verifyState = CardVerificationState.LastQuestion;
                    }
                    break;

                case CardVerificationState.LastQuestion:
                    var ques2 = swipeText.IndexOf("?", _verifyIdx);
                    if (ques2 > 0)
                    {
                        // Track 2 runs from its ';' to the end of the current text.
                        _track2Data = swipeText.Substring(_idxOfTrack2, swipeText.Length - _idxOfTrack2);
                        return true;
                    }
                    break;
            }
            return false;
        }

        private void InitCardRead() { }

        internal void Close()
        {
        }

        /// <summary>
        /// Programmatic updates are ignored; only user edits revalidate and discard the cached
        /// account.
        /// </summary>
        private void TxtBoxTextChanged(object sender, EventArgs e)
        {
            if (_internalUpdate > 0)
            {
                return;
            }
            // Validation is silent here and only colours the text: black if it passes, red if it
            // fails.
            txtBox.ForeColor = Validate(true) ? Color.Black : Color.Red;

            if(txtBox.Text.StartsWith("Hidden")) {
                txtBox.ForeColor = Color.Red;
            }


            // The typed number no longer matches the cached account, so both are dropped and
            // GetCurrentAccount rebuilds them.
            _account = null;
            _trueAccountNumber = null;
        }

        /// <summary>
        /// Records the requested state and then re-applies it, ignoring the change SetUpEnableState
        /// makes itself.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if(_inOnEnabled) {
                return;
            }

            _enableState = this.Enabled;

            SetUpEnableState(_enableState);
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Re-applies the child visibility, using the last requested enabled state.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            SetUpEnableState(_enableState);
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// The control stays enabled. When enabled, exactly one of the text box or the browser
        /// panel is shown; when disabled, the text box is shown greyed and the iframe is hidden.
        /// </summary>
        private void SetUpEnableState(Boolean state) {
            _inOnEnabled = true;
            this.Enabled = true;
            if (state)
            {
                txtBox.Visible = !_usingIframe;
                txtBox.Enabled = !_usingIframe;
                panel1.Visible = _usingIframe;
            }
            else
            {
                txtBox.Enabled = false;
                txtBox.Visible = true;
                panel1.Visible = false;
            }
            _inOnEnabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text box and the browser panel overlap at the top-left corner; SetUpEnableState
        /// decides which one is visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtBox = new TextBox();
            this.webBrowser = new WebBrowser();
            this.panel1 = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtBox
            // 
            this.txtBox.Location = new Point(0, 0);
            this.txtBox.Margin = new Padding(0);
            this.txtBox.Name = "txtBox";
            this.txtBox.Size = new Size(500, 20);
            this.txtBox.TabIndex = 0;
            this.txtBox.TextChanged += new EventHandler(this.TxtBoxTextChanged);
            // 
            // webBrowser
            // 
            this.webBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.webBrowser.Location = new Point(-7, -3);
            this.webBrowser.Margin = new Padding(0);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScrollBarsEnabled = false;
            this.webBrowser.Size = new Size(504, 204);
            this.webBrowser.TabIndex = 1;
            this.webBrowser.Visible = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.BackColor = SystemColors.Control;
            this.panel1.Controls.Add(this.webBrowser);
            this.panel1.Location = new Point(-5, -15);
            this.panel1.Margin = new Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(504, 204);
            this.panel1.TabIndex = 2;
            // 
            // HapiSecureForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtBox);
            this.Margin = new Padding(0);
            this.Name = "HapiSecureForm";
            this.Size = new Size(504, 204);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
