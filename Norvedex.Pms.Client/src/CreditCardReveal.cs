/*
 * A modal dialog lists entries read from the accounting-settings meta attributes as radio buttons
 * and, on Reveal, asks ImmediateJobProcessor to create a PAN reveal for the dialog's card using
 * the chosen entry. ShowDialog loads the entries ordered by Ordinal. If there are none, it shows a
 * message and does not open the dialog. Otherwise it builds the dialog, sets Card, and shows it.
 * The constructor fills _buttons, which BtnRevealClick scans for the checked entry.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
	public partial class CreditCardReveal : PmsForm
	{
		public CreditCardReveal(MetaAttributeCollection reveals) {
			InitializeComponent();
			_buttons.Clear();
			int max = 0;
			foreach (MetaAttribute item in reveals) {
				RadioButton rb = new RadioButton();
				rb.Anchor = AnchorStyles.Top | AnchorStyles.Left;
				int ordinal = item.Ordinal;
				if (ordinal > max) max = ordinal;
				// The entry with ordinal 0 starts out checked.
				rb.Checked = ordinal == 0;
				// Rows are placed by Ordinal, 25 pixels apart. Ordinal 0 goes to y = 25 and
				// ordinal 2 to y = 75.
				rb.Location = new System.Drawing.Point(28, (ordinal + 1) * 25);
				rb.Visible = true;
				rb.Enabled = true;
				rb.Tag = item;
				rb.Width = this.Width - 50;
				// Each StringValue must contain '='. The text splits at the first '=', so "A=B" is
				// shown as "A - B".
				int pivot = item.StringValue.IndexOf('=');
				rb.Text = item.StringValue.Substring(0, pivot) + " - " + 
					item.StringValue.Substring(pivot + 1);
				this.Controls.Add(rb);
				_buttons.Add(rb);
			}
			// The form grows by 25 pixels for each row up to the highest ordinal. A maximum of 2
			// adds 75.
			this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height + 25 * (max + 1));
		}
		public CreditCardAccount Card {
			get { return _card; }
			set { _card = value; }
		}
		public static DialogResult ShowDialog(Control owner, CreditCardAccount card) {
			DialogResult result;
			var criteria = new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.AccountingSettings, "HapiSmsNumber");
			criteria.OrderBy = "Ordinal";
			var reveals = MetaAttributeCollection.Get(criteria);
			if (reveals.Count == 0) {
				PmsForm.ShowMessage(owner, "Oops! It looks like you haven't set up MelleRix GT to\r\n" +
											"retrieve card data.  Please call MelleRix customer support\r\n" +
											"at 1-800-555-0100 to set up your account.");
				// With no entries the method returns OK without opening the dialog, so OK alone
				// does not show that a reveal was requested.
				return DialogResult.OK;
			} else {
				using (CreditCardReveal dialog = new CreditCardReveal(reveals)) {
					dialog.Card = card;
					result = dialog.ShowDialog(owner);
				}
			}
			return result;
		}

		private void BtnRevealClick(object sender, System.EventArgs e) {
			foreach (RadioButton rb in _buttons) {
				if (rb.Checked) {
					MetaAttribute item = (MetaAttribute)rb.Tag;
					// The method name is built from the ordinal; ordinal 1 gives "number1".
					string method = "number" + item.Ordinal;
					string person = Card.GetHapiPanName();
					// The flag passed is true when the entry's value starts with "Email".
					ImmediateJobProcessor.HapiCreatePanReveal(Session.State, person, method, item.StringValue.StartsWith("Email"), Card.NameOnAccount);
					break;
				}
			}
			// Reveal always closes the dialog with OK, whether or not a button was checked.
			this.DialogResult = DialogResult.OK;
		}

		private void BtnCloseClick(object sender, System.EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
		}

		private CreditCardAccount _card;
		private readonly List<System.Windows.Forms.RadioButton> _buttons = new List<System.Windows.Forms.RadioButton>();
	}
}
