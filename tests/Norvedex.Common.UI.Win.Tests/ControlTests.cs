/*
 * Checks controls from Norvedex.Common.UI.Win through TestForm, an XForm holding a 2x2 grid of
 * buttons and a name box bound to Guest, plus a wizard and a currency box built directly. The
 * tab-scheme rows compare the buttons' TabIndex order, read once the handle exists, with the order
 * each scheme should give. The rule test shows that validation returns false for a broken rule but
 * puts its text on the error provider only when asked to show it. The wizard test walks the pages
 * forward and back, with one page holding the move. The currency test runs in the invariant
 * culture and in de-DE.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Xunit;

namespace Norvedex.Common.UI.Win.Tests
{
    /// <summary>
    /// A null Name is its only broken rule, so a new Guest is invalid and one with a name is valid.
    /// </summary>
    public class Guest : BusinessBase
    {
        [RequiredRule("A name is required.")]
        public string Name { get; set; }
    }

    /// <summary>A form as the client writes them: its designer code sets the scheme, rules and bindings.</summary>
    public class TestForm : XForm
    {
        /// <summary>
        /// Grid positions: A top left, B top right, C bottom left, D bottom right.
        /// </summary>
        public readonly Button A = new Button(), B = new Button(), C = new Button(), D = new Button();
        public readonly XTextBox NameBox = new XTextBox();

        public TestForm(XTabOrderManager.TabScheme scheme)
        {
            // a 2x2 grid, added in an order that matches neither scheme
            A.SetBounds(0, 0, 50, 20); B.SetBounds(100, 0, 50, 20); C.SetBounds(0, 50, 50, 20); D.SetBounds(100, 50, 50, 20);
            Controls.AddRange(new Control[] { D, C, B, A });
            Controls.Add(NameBox);
            NameBox.Top = 100;
            // TabIndex follows the Controls order, so D=0, C=1, B=2, A=3 and the name box 4;
            // scheme None keeps this order, giving "D C B A".
            for (int i = 0; i < Controls.Count; i++) Controls[i].TabIndex = i;
            tabOrderProvider.SetTabScheme(this, scheme);
            ruleValidationProvider.ErrorProvider = errorProvider;
            // Only NameBox takes part in rule validation, with its errors shown through
            // errorProvider.
            ruleValidationProvider.SetValidateRules(NameBox, true);
        }

        public void Bind(Guest guest)
        {
            DefaultBind(NameBox, guest, "Name");
        }

        public bool CheckRules(bool show) => ruleValidationProvider.Validate(show);
        public string Error(Control c) => errorProvider.GetError(c);
    }

    public class ControlTests
    {
        [Theory]
        [InlineData(XTabOrderManager.TabScheme.AcrossFirst, "A B C D")]
        [InlineData(XTabOrderManager.TabScheme.DownFirst, "A C B D")]
        [InlineData(XTabOrderManager.TabScheme.None, "D C B A")]
        public void TabSchemeNumbersTheControlsWhenTheFormIsCreated(XTabOrderManager.TabScheme scheme, string order)
        {
            using (var form = new TestForm(scheme))
            {
                form.CreateControl();
                // Reading Handle creates the form's handle, the point at which the scheme
                // renumbers the controls.
                IntPtr handle = form.Handle;
                var buttons = new[] { form.A, form.B, form.C, form.D };
                // AcrossFirst numbers row by row (A B, then C D); DownFirst numbers column by
                // column (A C, then B D).
                Array.Sort(buttons, (x, y) => x.TabIndex.CompareTo(y.TabIndex));
                Assert.Equal(order, string.Join(" ", Array.ConvertAll(buttons, b => b == form.A ? "A" : b == form.B ? "B" : b == form.C ? "C" : "D")));
            }
        }

        [Fact]
        public void RuleValidationShowsTheBrokenRuleOfTheBoundProperty()
        {
            using (var form = new TestForm(XTabOrderManager.TabScheme.None))
            {
                form.Bind(new Guest());
                // Validate(false) returns false without setting error text; Validate(true) also
                // puts the rule's description on the box.
                Assert.False(form.CheckRules(false));
                Assert.Equal("", form.Error(form.NameBox));
                Assert.False(form.CheckRules(true));
                Assert.Equal("A name is required.", form.Error(form.NameBox));
            }
            using (var form = new TestForm(XTabOrderManager.TabScheme.None))
            {
                form.Bind(new Guest { Name = "Smith" });
                Assert.True(form.CheckRules(true));
                Assert.Equal("", form.Error(form.NameBox));
            }
        }

        [Fact]
        public void WizardMovesAlongThePagesAndAPageCanHoldIt()
        {
            var wizard = new XWizard();
            var intro = new XWizardIntroductionPage();
            var page = new XWizardPage();
            var finish = new XWizardFinishPage();
            wizard.Controls.AddRange(new Control[] { intro, page, finish });
            XWizard.SetPagePair(intro, page);
            XWizard.SetPagePair(page, finish);
            bool hold = true, finished = false;
            // While hold is true, cancelling BeforeMoveNext keeps the wizard on this page.
            page.BeforeMoveNext += delegate(object s, CancelEventArgs e) { e.Cancel = hold; };
            wizard.Finish += delegate { finished = true; };

            Assert.Same(intro, wizard.SelectedPage);
            wizard.GoNext();
            Assert.Same(page, wizard.SelectedPage);
            wizard.GoNext();
            Assert.Same(page, wizard.SelectedPage);
            hold = false;
            wizard.GoNext();
            Assert.Same(finish, wizard.SelectedPage);
            // Arriving on the finish page does not raise Finish; only moving next from it does.
            Assert.False(finished);
            wizard.GoNext();
            Assert.True(finished);
            wizard.GoBack();
            Assert.Same(page, wizard.SelectedPage);
            // Removing the selected page leaves the introduction page selected.
            wizard.Controls.Remove(page);
            Assert.Same(intro, wizard.SelectedPage);
        }

        /// <summary>The amount box ("Pay In Full" sets the amount due) shows it as the current culture's currency and
        /// reads its own text back, in a culture whose symbol is not "$" or whose decimal separator is ",".</summary>
        [Theory]
        [InlineData("")]
        [InlineData("de-DE")]
        public void CurrencyBoxReadsBackTheAmountItShowsInTheCurrentCulture(string culture)
        {
            // The culture is restored in finally because it belongs to the test thread and would
            // otherwise reach later tests.
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            // "" is the invariant culture, with "¤" as its symbol and "." as its decimal
            // separator; de-DE uses "€" and ",".
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                using (var box = new XCurrencyMaskTextBox())
                {
                    // Traced for de-DE: Amount is set to "1.234,50", the box shows "1.234,50 €",
                    // and both InstantValue and Amount read back 1234.5; in the invariant culture
                    // the text is "¤1,234.50".
                    box.Amount = 1234.5m.ToString("N");
                    Assert.Equal(1234.5m.ToString("C2"), box.Text);
                    Assert.Equal(1234.5m, box.InstantValue);
                    Assert.Equal(1234.5m, decimal.Parse(box.Amount));
                }
            }
            finally { Thread.CurrentThread.CurrentCulture = old; }
        }
    }
}
