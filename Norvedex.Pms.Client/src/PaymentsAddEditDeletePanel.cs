/*
 * Builds a toolbar for adding payments, refunds and credit card holds. The constructor puts
 * Payment and Refund drop-downs, each with seven tender items, and a Credit Card Hold item at the
 * front of the inherited Items, then removes the base add button. Each item's Click goes to a
 * private handler that raises a matching public event, so hosts subscribe to the events rather
 * than to the items. BindSettings disables tenders the session's property does not accept.
 * DerivedContextMenuStrip lazily mirrors the toolbar into a context menu whose entries forward
 * clicks to the original items.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
  public class PaymentsAddEditDeletePanel : AddEditDeletePanel
  {
    /// <summary>
    /// The two drop-down parents have no Click handler of their own; only their child items raise
    /// events.
    /// </summary>
    protected ToolStripDropDownButton _addPaymentBtn;
    protected ToolStripDropDownButton _addRefundBtn;
    /// <summary>
    /// Sits directly in Items rather than inside a drop-down, and BindSettings never changes it;
    /// its state is set only through AddCreditCardHoldEnabled.
    /// </summary>
    protected XToolStripMenuItem _addCreditCardHoldBtn;
    /// <summary>
    /// Payment and refund items come in matching pairs, and BindSettings gates each pair with the
    /// same property flag.
    /// </summary>
    protected XToolStripMenuItem _addPaymentCreditCardBtn;
    protected XToolStripMenuItem _addPaymentCashBtn;
    protected XToolStripMenuItem _addPaymentCheckBtn;
    protected XToolStripMenuItem _addPaymentHouseGiftBtn;
    protected XToolStripMenuItem _addPaymentThirdGiftBtn;
    protected XToolStripMenuItem _addPaymentPrePaidBtn;
    protected XToolStripMenuItem _addPaymentOtherBtn;
    protected XToolStripMenuItem _addRefundCreditCardBtn;
    protected XToolStripMenuItem _addRefundCashBtn;
    protected XToolStripMenuItem _addRefundCheckBtn;
    protected XToolStripMenuItem _addRefundHouseGiftBtn;
    protected XToolStripMenuItem _addRefundThirdGiftBtn;
    protected XToolStripMenuItem _addRefundPrePaidBtn;
    protected XToolStripMenuItem _addRefundOtherBtn;

    /// <summary>
    /// Built once on first access and cached in _menu, so items added to or removed from Items
    /// afterwards never show up in the menu. Items that are neither an XToolStripButton nor a
    /// ToolStripDropDownButton get no menu entry.
    /// </summary>
    public override ContextMenuStrip DerivedContextMenuStrip
    {
      get
      {
        if (_menu == null)
        {
          _menu = new XContextMenuStrip();

          _buttons = new System.Collections.Generic.Dictionary<XBindableToolStripMenuItem, ToolStripItem>();

          for (int i = 0; i < Items.Count; i++)
          {
            XToolStripButton button = Items[i] as XToolStripButton;

            if (button != null)
            {
              XBindableToolStripMenuItem item = PmsToolbar.CreateMenuItemFromToolStripButton(button);
              // Only top-level buttons are recorded in _buttons; the menu entries made for
              // drop-down children below are not.
              _buttons.Add(item, button);
              // button is declared inside the loop body, so each lambda captures its own item
              // rather than the last one.
              item.Click += (sender, e) => button.RaiseClickEvent(e);
              _menu.Items.Add(item);
            }

            ToolStripDropDownButton dropDown = Items[i] as ToolStripDropDownButton;

            if (dropDown != null)
            {
              for (int j = 0; j < dropDown.DropDownItems.Count; j++)
              {
                XToolStripMenuItem dropDownButton = dropDown.DropDownItems[j] as XToolStripMenuItem;

                if (dropDownButton != null)
                {
                  XBindableToolStripMenuItem item = PmsToolbar.CreateMenuItemFromToolStripButton(dropDownButton);
                  // Appends the parent's text to tell the flattened entries apart, e.g. "Cash"
                  // under "Payment" becomes "Cash Payment" and under "Refund" becomes "Cash
                  // Refund".
                  item.Text = item.Text + " " + dropDown.Text;

                  // dropDownButton is scoped to the inner loop body, so each entry forwards to its
                  // own child item.
                  item.Click += (sender, e) => dropDownButton.RaiseClickEvent(e);
                  _menu.Items.Add(item);
                }
              }
            }
          }

          _menu.Name = "menuContext" + Name;
          _menu.Size = new System.Drawing.Size(153, 92);
          // Attached only once, because this block runs only while _menu is null.
          _menu.Opening += new System.ComponentModel.CancelEventHandler(_menu_Opening);
        }

        return _menu;
      }
    }
    #region Delegates

    /// <summary>
    /// Each handler below raises its event only when there is a subscriber, so a click with no
    /// subscriber does nothing.
    /// </summary>
    public event EventHandler AddCreditCardHoldClick;
    private void _addCreditCardHoldBtn_Click(object sender, EventArgs e)
    {
      if (AddCreditCardHoldClick != null)
      {
        AddCreditCardHoldClick(sender, e);
      }
    }

    public event EventHandler AddPaymentCreditCardClick;
    private void _addPaymentCreditCardBtn_Click(object sender, EventArgs e)
    {
      if (AddPaymentCreditCardClick != null)
      {
        AddPaymentCreditCardClick(sender, e);
      }
    }

    public event EventHandler AddPaymentCashClick;
    private void _addPaymentCashBtn_Click(object sender, EventArgs e)
    {
      if (AddPaymentCashClick != null)
      {
        AddPaymentCashClick(sender, e);
      }
    }

    public event EventHandler AddPaymentCheckClick;
    private void _addPaymentCheckBtn_Click(object sender, EventArgs e)
    {
      if (AddPaymentCheckClick != null)
      {
        AddPaymentCheckClick(sender, e);
      }
    }

    public event EventHandler AddPaymentHouseGiftClick;
    private void _addPaymentHouseGiftBtn_Click(object sender, EventArgs e)
    {
      if (AddPaymentHouseGiftClick != null)
      {
        AddPaymentHouseGiftClick(sender, e);
      }
    }

    public event EventHandler AddPaymentThirdGiftClick;
    private void _addPaymentThirdGiftBtn_Click(object sender, EventArgs e)
    {
      if (AddPaymentThirdGiftClick != null)
      {
        AddPaymentThirdGiftClick(sender, e);
      }
    }

    public event EventHandler AddPaymentPrePaidClick;
    private void _addPaymentPrePaidBtn_Click(object sender, EventArgs e)
    {
      if (AddPaymentPrePaidClick != null)
      {
        AddPaymentPrePaidClick(sender, e);
      }
    }

    public event EventHandler AddPaymentOtherClick;
    private void _addPaymentOtherBtn_Click(object sender, EventArgs e)
    {
      if (AddPaymentOtherClick != null)
      {
        AddPaymentOtherClick(sender, e);
      }
    }

    public event EventHandler AddRefundCreditCardClick;
    private void _addRefundCreditCardBtn_Click(object sender, EventArgs e)
    {
      if (AddRefundCreditCardClick != null)
      {
        AddRefundCreditCardClick(sender, e);
      }
    }

    public event EventHandler AddRefundCashClick;
    private void _addRefundCashBtn_Click(object sender, EventArgs e)
    {
      if (AddRefundCashClick != null)
      {
        AddRefundCashClick(sender, e);
      }
    }

    public event EventHandler AddRefundCheckClick;
    private void _addRefundCheckBtn_Click(object sender, EventArgs e)
    {
      if (AddRefundCheckClick != null)
      {
        AddRefundCheckClick(sender, e);
      }
    }

    public event EventHandler AddRefundHouseGiftClick;
    private void _addRefundHouseGiftBtn_Click(object sender, EventArgs e)
    {
      if (AddRefundHouseGiftClick != null)
      {
        AddRefundHouseGiftClick(sender, e);
      }
    }

    public event EventHandler AddRefundThirdGiftClick;
    private void _addRefundThirdGiftBtn_Click(object sender, EventArgs e)
    {
      if (AddRefundThirdGiftClick != null)
      {
        AddRefundThirdGiftClick(sender, e);
      }
    }

    public event EventHandler AddRefundPrePaidClick;
    private void _addRefundPrePaidBtn_Click(object sender, EventArgs e)
    {
      if (AddRefundPrePaidClick != null)
      {
        AddRefundPrePaidClick(sender, e);
      }
    }

    public event EventHandler AddRefundOtherClick;
    private void _addRefundOtherBtn_Click(object sender, EventArgs e)
    {
      if (AddRefundOtherClick != null)
      {
        AddRefundOtherClick(sender, e);
      }
    }

    #endregion

    /// <summary>
    /// InitializeComponent reads _addButton's image, so it must run before _addButton is removed.
    /// The three new items are inserted at indices 0 to 2 and are unaffected by the removal.
    /// </summary>
    public PaymentsAddEditDeletePanel()
    {
      InitializeComponent();
      Items.Remove(_addButton);
    }

    /// <summary>
    /// Only disables and never re-enables, so a tender turned on after an earlier call stays
    /// disabled. Credit card stays enabled if any one of the four card brands is accepted: with
    /// only AcceptVisa true, the combined condition is false and both credit card items keep their
    /// current state.
    /// </summary>
    public void BindSettings()
    {
      if (!Session.State.Property.AcceptCash)
      {
        _addPaymentCashBtn.Enabled = false;
      }

      if (!Session.State.Property.AcceptChecks)
      {
        _addPaymentCheckBtn.Enabled = false;
      }

      if (!Session.State.Property.AcceptGiftCertificates)
      {
        _addPaymentHouseGiftBtn.Enabled = false;
      }

      if (!Session.State.Property.AcceptThirdPartyGCs)
      {
        _addPaymentThirdGiftBtn.Enabled = false;
      }

      if (!Session.State.Property.AcceptPrepaidAccounts)
      {
        _addPaymentPrePaidBtn.Enabled = false;
      }

      if (!Session.State.Property.AcceptOtherPayments)
      {
        _addPaymentOtherBtn.Enabled = false;
      }

      if (!Session.State.Property.AcceptAmEx &&
        !Session.State.Property.AcceptDiscover &&
        !Session.State.Property.AcceptMasterCard &&
        !Session.State.Property.AcceptVisa)
      {
        _addPaymentCreditCardBtn.Enabled = false;
      }

      // The refund items follow the same flags as the payment items above, so a tender that cannot
      // be taken cannot be refunded from here either.
      if (!Session.State.Property.AcceptCash)
      {
        _addRefundCashBtn.Enabled = false;
      }

      if (!Session.State.Property.AcceptChecks)
      {
        _addRefundCheckBtn.Enabled = false;
      }

      if (!Session.State.Property.AcceptGiftCertificates)
      {
        _addRefundHouseGiftBtn.Enabled = false;
      }

      if (!Session.State.Property.AcceptThirdPartyGCs)
      {
        _addRefundThirdGiftBtn.Enabled = false;
      }

      if (!Session.State.Property.AcceptPrepaidAccounts)
      {
        _addRefundPrePaidBtn.Enabled = false;
      }

      if (!Session.State.Property.AcceptOtherPayments)
      {
        _addRefundOtherBtn.Enabled = false;
      }

      if (!Session.State.Property.AcceptAmEx &&
         !Session.State.Property.AcceptDiscover &&
         !Session.State.Property.AcceptMasterCard &&
         !Session.State.Property.AcceptVisa)
      {
        _addRefundCreditCardBtn.Enabled = false;
      }
    }

    /// <summary>
    /// The host sets this flag directly, since BindSettings does not cover the hold item.
    /// </summary>
    public bool AddCreditCardHoldEnabled
    {
      get { return _addCreditCardHoldBtn.Enabled; }
      set { _addCreditCardHoldBtn.Enabled = value; }
    }

    /// <summary>
    /// Insert positions 0, 1 and 2 place Payment, Refund and Credit Card Hold ahead of the base
    /// items in that order. Credit card is the first child of each drop-down, and every child wires
    /// its Click to the matching event-raising handler.
    /// </summary>
    private void InitializeComponent()
    {
      _addPaymentBtn = new ToolStripDropDownButton();
      Items.Insert(0, _addPaymentBtn);
      _addRefundBtn = new ToolStripDropDownButton();
      Items.Insert(1, _addRefundBtn);
      _addCreditCardHoldBtn = new XToolStripMenuItem();
      Items.Insert(2, _addCreditCardHoldBtn);
      _addPaymentCreditCardBtn = new XToolStripMenuItem();
      _addPaymentCashBtn = new XToolStripMenuItem();
      _addPaymentCheckBtn = new XToolStripMenuItem();
      _addPaymentHouseGiftBtn = new XToolStripMenuItem();
      _addPaymentThirdGiftBtn = new XToolStripMenuItem();
      _addPaymentPrePaidBtn = new XToolStripMenuItem();
      _addPaymentOtherBtn = new XToolStripMenuItem();
      _addRefundCreditCardBtn = new XToolStripMenuItem();
      _addRefundCashBtn = new XToolStripMenuItem();
      _addRefundCheckBtn = new XToolStripMenuItem();
      _addRefundHouseGiftBtn = new XToolStripMenuItem();
      _addRefundThirdGiftBtn = new XToolStripMenuItem();
      _addRefundPrePaidBtn = new XToolStripMenuItem();
      _addRefundOtherBtn = new XToolStripMenuItem();
      //
      // _addPaymentBtn
      //
      _addPaymentBtn.DropDownItems.AddRange(new ToolStripItem[]
      {
        _addPaymentCreditCardBtn,
        _addPaymentCashBtn,
        _addPaymentCheckBtn,
        _addPaymentHouseGiftBtn,
        _addPaymentThirdGiftBtn,
        _addPaymentPrePaidBtn,
        _addPaymentOtherBtn
      });
      _addRefundBtn.DropDownItems.AddRange(new ToolStripItem[]
      {
        _addRefundCreditCardBtn,
        _addRefundCashBtn,
        _addRefundCheckBtn,
        _addRefundHouseGiftBtn,
        _addRefundThirdGiftBtn,
        _addRefundPrePaidBtn,
        _addRefundOtherBtn
      });

      _addPaymentBtn.Image = _addButton.Image;
      _addPaymentBtn.ImageTransparentColor = _addButton.ImageTransparentColor;
      _addPaymentBtn.Name = "_addPaymentBtn";
      _addPaymentBtn.Overflow = ToolStripItemOverflow.Never;
      _addPaymentBtn.Size = new System.Drawing.Size(46, 22);
      _addPaymentBtn.Text = "Payment";
      _addPaymentBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      //
      // _addPaymentCashBtn
      //
      _addPaymentCashBtn.Name = "_addPaymentCashBtn";
      _addPaymentCashBtn.Overflow = ToolStripItemOverflow.Never;
      _addPaymentCashBtn.Size = new System.Drawing.Size(46, 22);
      _addPaymentCashBtn.Text = "Cash";
      _addPaymentCashBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addPaymentCashBtn.Click += new EventHandler(_addPaymentCashBtn_Click);
      //
      // _addPaymentCheckBtn
      //
      _addPaymentCheckBtn.Name = "_addPaymentCheckBtn";
      _addPaymentCheckBtn.Overflow = ToolStripItemOverflow.Never;
      _addPaymentCheckBtn.Size = new System.Drawing.Size(46, 22);
      _addPaymentCheckBtn.Text = "Check";
      _addPaymentCheckBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addPaymentCheckBtn.Click += new EventHandler(_addPaymentCheckBtn_Click);
      //
      // _addPaymentCreditCardBtn
      //
      _addPaymentCreditCardBtn.Name = "_addPaymentCreditCardBtn";
      _addPaymentCreditCardBtn.Overflow = ToolStripItemOverflow.Never;
      _addPaymentCreditCardBtn.Size = new System.Drawing.Size(46, 22);
      _addPaymentCreditCardBtn.Text = "Credit Card";
      _addPaymentCreditCardBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addPaymentCreditCardBtn.Click += new EventHandler(_addPaymentCreditCardBtn_Click);
      //
      // _addPaymentHouseGiftBtn
      //
      _addPaymentHouseGiftBtn.Name = "_addPaymentHouseGiftBtn";
      _addPaymentHouseGiftBtn.Overflow = ToolStripItemOverflow.Never;
      _addPaymentHouseGiftBtn.Size = new System.Drawing.Size(46, 22);
      _addPaymentHouseGiftBtn.Text = "House Gift Certificate";
      _addPaymentHouseGiftBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addPaymentHouseGiftBtn.Click += new EventHandler(_addPaymentHouseGiftBtn_Click);
      //
      // _addPaymentThirdGiftBtn
      //
      _addPaymentThirdGiftBtn.Name = "_addPaymentThirdGiftBtn";
      _addPaymentThirdGiftBtn.Overflow = ToolStripItemOverflow.Never;
      _addPaymentThirdGiftBtn.Size = new System.Drawing.Size(46, 22);
      _addPaymentThirdGiftBtn.Text = "Third Party Gift Certificate";
      _addPaymentThirdGiftBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addPaymentThirdGiftBtn.Click += new EventHandler(_addPaymentThirdGiftBtn_Click);
      //
      // _addPaymentPrePaidBtn
      //
      _addPaymentPrePaidBtn.Name = "_addPaymentPrePaidBtn";
      _addPaymentPrePaidBtn.Overflow = ToolStripItemOverflow.Never;
      _addPaymentPrePaidBtn.Size = new System.Drawing.Size(46, 22);
      _addPaymentPrePaidBtn.Text = "Pre-Paid Account";
      _addPaymentPrePaidBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addPaymentPrePaidBtn.Click += new EventHandler(_addPaymentPrePaidBtn_Click);
      //
      // _addPaymentOtherBtn
      //
      _addPaymentOtherBtn.Name = "_addPaymentOtherBtn";
      _addPaymentOtherBtn.Overflow = ToolStripItemOverflow.Never;
      _addPaymentOtherBtn.Size = new System.Drawing.Size(46, 22);
      _addPaymentOtherBtn.Text = "Other";
      _addPaymentOtherBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addPaymentOtherBtn.Click += new EventHandler(_addPaymentOtherBtn_Click);
      //
      // _addRefundBtn
      //
      _addRefundBtn.Image = _addButton.Image;
      _addRefundBtn.ImageTransparentColor = _addButton.ImageTransparentColor;
      _addRefundBtn.Name = "_addRefundBtn";
      _addRefundBtn.Overflow = ToolStripItemOverflow.Never;
      _addRefundBtn.Size = new System.Drawing.Size(46, 22);
      _addRefundBtn.Text = "Refund";
      _addRefundBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      //
      // _addRefundCashBtn
      //
      _addRefundCashBtn.Name = "_addRefundCashBtn";
      _addRefundCashBtn.Overflow = ToolStripItemOverflow.Never;
      _addRefundCashBtn.Size = new System.Drawing.Size(46, 22);
      _addRefundCashBtn.Text = "Cash";
      _addRefundCashBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addRefundCashBtn.Click += new EventHandler(_addRefundCashBtn_Click);
      //
      // _addRefundCheckBtn
      //
      _addRefundCheckBtn.Name = "_addRefundCheckBtn";
      _addRefundCheckBtn.Overflow = ToolStripItemOverflow.Never;
      _addRefundCheckBtn.Size = new System.Drawing.Size(46, 22);
      _addRefundCheckBtn.Text = "Check";
      _addRefundCheckBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addRefundCheckBtn.Click += new EventHandler(_addRefundCheckBtn_Click);
      //
      // _addRefundCreditCardBtn
      //
      _addRefundCreditCardBtn.Name = "_addRefundCreditCardBtn";
      _addRefundCreditCardBtn.Overflow = ToolStripItemOverflow.Never;
      _addRefundCreditCardBtn.Size = new System.Drawing.Size(46, 22);
      _addRefundCreditCardBtn.Text = "Credit Card";
      _addRefundCreditCardBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addRefundCreditCardBtn.Click += new EventHandler(_addRefundCreditCardBtn_Click);
      //
      // _addRefundHouseGiftBtn
      //
      _addRefundHouseGiftBtn.Name = "_addRefundHouseGiftBtn";
      _addRefundHouseGiftBtn.Overflow = ToolStripItemOverflow.Never;
      _addRefundHouseGiftBtn.Size = new System.Drawing.Size(46, 22);
      _addRefundHouseGiftBtn.Text = "House Gift Certificate";
      _addRefundHouseGiftBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addRefundHouseGiftBtn.Click += new EventHandler(_addRefundHouseGiftBtn_Click);
      //
      // _addRefundThirdGiftBtn
      //
      _addRefundThirdGiftBtn.Name = "_addRefundThirdGiftBtn";
      _addRefundThirdGiftBtn.Overflow = ToolStripItemOverflow.Never;
      _addRefundThirdGiftBtn.Size = new System.Drawing.Size(46, 22);
      _addRefundThirdGiftBtn.Text = "Third Party Gift Certificate";
      _addRefundThirdGiftBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addRefundThirdGiftBtn.Click += new EventHandler(_addRefundThirdGiftBtn_Click);
      //
      // _addRefundPrePaidBtn
      //
      _addRefundPrePaidBtn.Name = "_addRefundPrePaidBtn";
      _addRefundPrePaidBtn.Overflow = ToolStripItemOverflow.Never;
      _addRefundPrePaidBtn.Size = new System.Drawing.Size(46, 22);
      _addRefundPrePaidBtn.Text = "Pre-Paid Account";
      _addRefundPrePaidBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addRefundPrePaidBtn.Click += new EventHandler(_addRefundPrePaidBtn_Click);
      //
      // _addRefundOtherBtn
      //
      _addRefundOtherBtn.Name = "_addRefundOtherBtn";
      _addRefundOtherBtn.Overflow = ToolStripItemOverflow.Never;
      _addRefundOtherBtn.Size = new System.Drawing.Size(46, 22);
      _addRefundOtherBtn.Text = "Other";
      _addRefundOtherBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addRefundOtherBtn.Click += new EventHandler(_addRefundOtherBtn_Click);
      //
      // _addCreditCardHoldBtn
      //
      _addCreditCardHoldBtn.Image = _addButton.Image;
      _addCreditCardHoldBtn.ImageTransparentColor = _addButton.ImageTransparentColor;
      _addCreditCardHoldBtn.Name = "_addCreditCardHoldBtn";
      _addCreditCardHoldBtn.Overflow = ToolStripItemOverflow.Never;
      _addCreditCardHoldBtn.Size = new System.Drawing.Size(46, 22);
      _addCreditCardHoldBtn.Text = "Credit Card Hold";
      _addCreditCardHoldBtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      _addCreditCardHoldBtn.Click += new EventHandler(_addCreditCardHoldBtn_Click);
    }
  }
}
