/*
 * Lets the user pick one discount for an invoice (a promo code, an automatic discount from a list,
 * or a manual percent or fixed amount) and applies it when OK is pressed. The static ShowDialog
 * builds the form, sets the invoice, loads the filtered automatic list and coupon map, reads the
 * invoice's current discount into _discount, mirrors it into the controls through
 * CheckforDiscount, and only then wires the radio handlers and Enabled bindings. The radio, text
 * and combo handlers each write _discount or its amount, then call BookingAmountChanged to refresh
 * the label. A null _discount means no valid choice, and a disabled group box locks the existing
 * discount so OK leaves the invoice as it is.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Norvedex.Pms.Business;
using System.Linq;
using Norvedex.Pms.UI.Win;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using System.Drawing;

namespace Norvedex.Pms.Client
{
    public partial class ApplyDiscount : PmsForm
    {
        /// <summary>
        /// Cached result of the Collection getter, loaded on first use and reused by every
        /// filtering pass.
        /// </summary>
        DiscountCollectionRO _discountCollection;
        /// <summary>
        /// Invoice being discounted; ShowDialog sets it before any filtering, since
        /// GetFilteredbyRestriction reads it.
        /// </summary>
        Invoice _invoice;
        /// <summary>
        /// Lower-cased coupon code to discount ID, rebuilt by UpdateCouponDiscounts; lookups
        /// lower-case the typed text, so matching ignores case.
        /// </summary>
        Dictionary<string, double> _coupons;
        /// <summary>
        /// Current selection; null makes OK show a message instead of closing.
        /// </summary>
        Discount _discount;

        /// <summary>
        /// Discount IDs of the manual percent and manual fixed records; they are left out of the
        /// automatic list and matched by ID in CheckforDiscount.
        /// </summary>
        private readonly double _manualPercentDiscount;
        private readonly double _manualFixedDiscount;

        /// <summary>
        /// Shared Discount instances for the two manual options; the radio handler assigns them to
        /// _discount, so amounts typed into the manual boxes land in these objects and survive
        /// switching between radios while the dialog is open.
        /// </summary>
        private readonly Discount FixedDiscount;
        private readonly Discount PercentDiscount;

        /// <summary>
        /// Loads the two manual discount IDs and their Discount objects once per form; the invoice
        /// is not known yet, so filling the lists waits for ShowDialog.
        /// </summary>
        protected ApplyDiscount()
            : base()
        {
            InitializeComponent();

            LoadFormPositions("ApplyDiscountPositions", Session.UserSettings);

            Discount.CheckDiscountConfig(Session.State.Token);

            _manualPercentDiscount = Norvedex.Pms.Business.SpecialEntities.ManualPercentDiscount.Get(Session.State.Token).Value;
            _manualFixedDiscount = Norvedex.Pms.Business.SpecialEntities.ManualFixedDiscount.Get(Session.State.Token).Value;

            FixedDiscount = Discount.Get(_manualFixedDiscount);
            PercentDiscount = Discount.Get(_manualPercentDiscount);
        }

        /// <summary>
        /// Loads all discounts (SalesRestrictions.All) on first access and returns the cached
        /// collection afterwards.
        /// </summary>
        protected DiscountCollectionRO Collection
        {
            get
            {
                if (_discountCollection == null)
                {
                    _discountCollection = DiscountCollectionRO.Get(Session.State.Token, SalesRestrictions.All, false);
                }
                return _discountCollection;
            }
        }


        /// <summary>
        /// Runs last in ShowDialog: the radio checks made by CheckforDiscount happen before these
        /// handlers exist, so they do not reset _discount, and each input's Enabled is then bound
        /// to its radio's Checked, so only the chosen option's field is editable.
        /// </summary>
        public void AddBindings()
        {
            txtCouponCode.DataBindings.Add("Enabled", rbCouponDiscount, "Checked");
            cbAutoDiscount.DataBindings.Add("Enabled", rbAutoDiscount, "Checked");
            txtManualPercent.DataBindings.Add("Enabled", rbManualPercent, "Checked");
            txtManualFixed.DataBindings.Add("Enabled", rbManualFixed, "Checked");
            
            // One handler serves all four radios and tells them apart by sender.
            rbManualFixed.CheckedChanged += new System.EventHandler(this.rbCouponDiscount_CheckedChanged);
            rbManualPercent.CheckedChanged += new System.EventHandler(this.rbCouponDiscount_CheckedChanged);
            rbCouponDiscount.CheckedChanged += new System.EventHandler(this.rbCouponDiscount_CheckedChanged);
            rbAutoDiscount.CheckedChanged += new System.EventHandler(this.rbCouponDiscount_CheckedChanged);
        }
      

        /// <summary>
        /// With the group enabled, the invoice's previous discount gives back one use and is saved
        /// before the new discount is applied with its own MaxDiscount restriction; with the group
        /// disabled, the locked discount is not touched and the dialog still returns OK.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (_discount == null)
            {
                MessageBox.Show("Please select a valid Discount option.", "Invalid Discount");
                return;
            }

            if (_discount != null && grpBxDiscounts.Enabled)
            {
                //applying Discount
                    Discount oldDiscount = Discount.GetDiscount(_invoice);
                    // Uses is decremented only while above zero, so it never goes below zero.
                    if (oldDiscount != null && oldDiscount.Uses>0)
                    {
                        oldDiscount.Uses = oldDiscount.Uses - 1; 
                        oldDiscount.Save();
                    }
                    _discount.ApplyDiscount(_invoice,_discount.Restrictions.MaxDiscount);
            }
                    
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Rebuilds the combo from discounts that pass the invoice restrictions and target
        /// AutoDiscount, minus the two manual records. The previous selection survives only when it
        /// has a non-null Code and an equal entry is still listed; otherwise selection, text and
        /// _discount are cleared. An empty list leaves all three as they were.
        /// </summary>
        public void UpdateAutoDiscounts()
        {
            DiscountCollectionRO.DiscountInfo? oldDiscountInfo = null;
            if (cbAutoDiscount.SelectedItem != null)
            {
                oldDiscountInfo = (DiscountCollectionRO.DiscountInfo) cbAutoDiscount.SelectedItem;                
            }

            var Sel = GetFilteredbyRestriction();
            Sel = Sel.FilterByTarget(ProductBaseType.AutoDiscount, null);
            List<DiscountCollectionRO.DiscountInfo> lst = new List<DiscountCollectionRO.DiscountInfo>(
                    from discountInfo in Sel
                            where
                                discountInfo.ID != _manualPercentDiscount && discountInfo.ID != _manualFixedDiscount
                            select discountInfo);
            cbAutoDiscount.DataSource = lst;
            if (cbAutoDiscount.Items.Count > 0)
            {
                cbAutoDiscount.DisplayMember = "Name";
                cbAutoDiscount.ValueMember = "ID";
                if (oldDiscountInfo != null && oldDiscountInfo.Value.Code != null && cbAutoDiscount.Items.Contains(oldDiscountInfo.Value))
                {
                    cbAutoDiscount.SelectedItem = oldDiscountInfo;
                }
                else
                {
                    cbAutoDiscount.SelectedItem = null;
                    cbAutoDiscount.Text = null;
                    _discount = null;
                }
            }

        }

        /// <summary>
        /// True when at least one coupon was loaded or the combo holds at least one automatic
        /// discount.
        /// </summary>
        public bool AvailableDiscount
        {
            get
            {
               return _coupons != null && _coupons.Count>0
                ||
               (cbAutoDiscount != null && cbAutoDiscount.Items.Count > 0); 
            }
        }

        /// <summary>
        /// Maps each coupon's lower-cased code to its ID; when two codes differ only by case, such
        /// as SAVE10 and save10, the first found keeps the key. Then rechecks the coupon box:
        /// unknown text turns red and clears _discount, a known code turns black and sets _discount
        /// only if nothing was selected yet.
        /// </summary>
        public void UpdateCouponDiscounts()
        {
            
            var sel = GetFilteredbyRestriction();
            _coupons = new Dictionary<string, double>();
            foreach (var discountInfo in sel.FilterByTarget(ProductBaseType.Coupon,null))
            {
                if (!_coupons.ContainsKey(discountInfo.Code.ToLower()))
                {
                    _coupons.Add(discountInfo.Code.ToLower(), discountInfo.ID);
                }
            }

            if (!_coupons.ContainsKey(txtCouponCode.Text.ToLower()))
            {
                txtCouponCode.ForeColor = Color.Red;
                _discount = null;                
            }
            else
            {
                txtCouponCode.ForeColor = Color.Black;  
                if (_discount == null)
                {
                    _discount = Discount.Get(_coupons[txtCouponCode.Text.ToLower()]);
                }
            }

        }

        /// <summary>
        /// Needs _invoice set; filters the cached collection by that invoice and its creation date.
        /// </summary>
        protected DiscountCollectionRO GetFilteredbyRestriction()
        {
            return Collection.FilterByRestrictions(_invoice, _invoice.GetCreationDate(), false);
        }

        /// <summary>
        /// A case-insensitive hit in _coupons loads that discount and refreshes the label; a miss,
        /// or a map not yet built, clears _discount and blanks the label. Also runs when
        /// CheckforDiscount writes a code into the box.
        /// </summary>
        private void txtCouponCode_TextChanged(object sender, EventArgs e)
        {
            if (_coupons != null && _coupons.ContainsKey(txtCouponCode.Text.ToLower()))
            {
                txtCouponCode.ForeColor = Color.Black;
                _discount = Discount.Get(_coupons[txtCouponCode.Text.ToLower()]);
                BookingAmountChanged();
            }
            else
            {
                txtCouponCode.ForeColor = Color.Red;
                _discount = null;
                lblDiscountAmt.Text = " ";
            }
        }

        /// <summary>
        /// Shows the discount's own text and, except for FreeNights and Extra types, the computed
        /// reduction for the invoice as currency with two decimals (a result of 12.5 shows as 12.50
        /// with the current culture's symbol), followed by a resource suffix.
        /// </summary>
        private void BookingAmountChanged()
        {
            decimal amount = new decimal();
            if (_discount != null)
            {
                lblDiscountAmt.Text = " " + _discount.Amount;
                if (_discount.Amount.DiscountType != DiscountAmount.DiscountsType.FreeNights && _discount.Amount.DiscountType != DiscountAmount.DiscountsType.Extra)
                {

                    lblDiscountAmt.Text += " - " + _discount.CalculateDiscount(_invoice, _discount.Restrictions.MaxDiscount, out amount).ToString("C2") + Session.GetResourceString("DiscountAmount_BEFORE_TAX");
                }
            }
            else
            {
                lblDiscountAmt.Text = " ";
            }
        }

        


        /// <summary>
        /// The selected value is the discount ID, because UpdateAutoDiscounts sets ValueMember to
        /// ID.
        /// </summary>
        private void cbAutoDiscount_DropDownClosed(object sender, EventArgs e)
        {
            if (cbAutoDiscount.SelectedItem != null)
            {
                _discount = Discount.Get((double)cbAutoDiscount.SelectedValue);
            }
            else
            {
                _discount = null;
            }
            BookingAmountChanged();
        }

        /// <summary>
        /// Creates and disposes the form around one modal run; inside the long operation the
        /// invoice is set first because filtering reads it, and bindings come last.
        /// </summary>
        public static DialogResult ShowDialog(Control Owner, Invoice inv, bool isAdd)
        {
            DialogResult result = DialogResult.Cancel;
            using (ApplyDiscount form = new ApplyDiscount())
            {

                form.BeginLongOperation(() =>
                {
                    form._invoice = inv;
                    form.UpdateAutoDiscounts();
                    form.UpdateCouponDiscounts();
                    // Assigned after both updates because either may have set _discount to null.
                    form._discount = Discount.GetDiscount(inv);
                    form.CheckforDiscount();
                    form.BookingAmountChanged();
                    form.AddBindings();


                });

                if (isAdd)
                {
                    form.Text = "Add discount";
                }
                else
                {
                    form.Text = "Edit discount";
                }
                result = form.ShowDialog(Owner);
            }

            return result;
        }

        /// <summary>
        /// Mirrors the invoice's current discount into the controls. Online-sales discounts, and
        /// coupon or automatic discounts absent from the filtered lists, are shown but lock the
        /// group box, so OK keeps them unchanged. Writing txtCouponCode.Text runs
        /// txtCouponCode_TextChanged, which replaces _discount with the matching coupon or null;
        /// writing a manual box runs txtManualPercent_TextChanged, which stores the parsed number
        /// in _discount.Amount.Value.
        /// </summary>
        private void CheckforDiscount()
        {
            if (_discount != null)
            {
                if (_discount.SalesTarget == SalesRestrictions.Online)
                {
                    grpBxDiscounts.Enabled = false;
                    // The Online branch switches on TypeOfDiscount, the rest on Type.
                    switch (_discount.TypeOfDiscount)
                    {
                        case ProductBaseType.Coupon:
                            txtCouponCode.Text = _discount.Code;
                            rbCouponDiscount.Checked = true;
                            break;
                        case ProductBaseType.AutoDiscount:
                            cbAutoDiscount.Text = _discount.Name;
                            rbAutoDiscount.Checked = true;
                            break;
                    }
                    BookingAmountChanged();
                    return;
                }
                switch (_discount.Type)
                {
                    case ProductBaseType.Coupon:
                        if (_coupons.ContainsKey(_discount.Code.ToLower()))
                        {
                            txtCouponCode.Text = _discount.Code;
                            rbCouponDiscount.Checked = true;
                        }
                        else
                        {
                            grpBxDiscounts.Enabled = false;
                            txtCouponCode.Text = _discount.Code;
                            rbCouponDiscount.Checked = true;
                            
                        }
                        break;

                    case ProductBaseType.AutoDiscount:
                        // Any exception here is swallowed, leaving the controls as far as they
                        // were set, and the dialog still opens.
                        try
                        {
                            //Validate if discount is a manual Fixed Amount
                            if (_discount.ID == FixedDiscount.ID)
                            {
                                rbManualFixed.Checked = true;

                                // An override amount stored on the invoice's discount line item is
                                // copied into the shared manual discount and its box, so the
                                // dialog reopens with the amount entered before.
                                LineItem linde = Discount.GetDiscountLineItem(_invoice);
                                if ( linde != null) {
                                    if(linde.OverridedDiscountAmount!=null)
                                    {
                                        FixedDiscount.Amount.Value = linde.OverridedDiscountAmount;
                                        FixedDiscount.Amount.OverridedAmount = true;
                                        txtManualFixed.Text = FixedDiscount.Amount.Value.ToString();                                        
                                    }
                                    
                                }


                            }
                            //Validate if discount is a manual Percent
                            else if (_discount.ID == PercentDiscount.ID)
                            {
                                rbManualPercent.Checked = true;
                                 LineItem linde = Discount.GetDiscountLineItem(_invoice);
                                if (linde != null)
                                {
                                    if (linde.OverridedDiscountAmount != null)
                                    {
                                        PercentDiscount.Amount.Value = linde.OverridedDiscountAmount;
                                        PercentDiscount.Amount.OverridedAmount = true;
                                        txtManualPercent.Text = PercentDiscount.Amount.Value.ToString();
                                    }

                                }
                            }
                            else
                            {

                                // Selects by ID only when the discount is in the filtered list;
                                // with no match rbAutoDiscount stays unchecked and the fallback
                                // below locks the group and shows just the name.
                                foreach (DiscountCollectionRO.DiscountInfo obj in cbAutoDiscount.Items)
                                {
                                    if (obj.ID == _discount.ID)
                                    {

                                        cbAutoDiscount.SelectedValue = _discount.ID;
                                        rbAutoDiscount.Checked = true;
                                        break;
                                    }
                                }
                                if (!rbAutoDiscount.Checked)
                                {
                                    grpBxDiscounts.Enabled = false;
                                    cbAutoDiscount.Text = _discount.Name;
                                    rbAutoDiscount.Checked = true;
                                }
                            }
                        }
                        catch (Exception)
                        {
                                                        
                        }
                            break;
                    
                }
            }
           
        }

        /// <summary>
        /// Unchecking a radio clears _discount; checking one sets it: a manual radio takes the
        /// shared manual Discount, marks its amount overridden and writes the amount to its box
        /// (re-running the text handler), the automatic radio takes the combo's selection if any,
        /// and the coupon radio re-runs the coupon lookup with null arguments, which that handler
        /// ignores.
        /// </summary>
        private void rbCouponDiscount_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (!rb.Checked)
            {
                _discount = null;
            }
            else
            {
                if (rb == rbManualFixed)
                {
                    _discount = FixedDiscount;
                    _discount.Amount.OverridedAmount = true;
                    txtManualFixed.Text = FixedDiscount.Amount.Value.ToString();
                }
                if (rb == rbManualPercent)
                {
                    _discount = PercentDiscount;
                    _discount.Amount.OverridedAmount = true;
                    txtManualPercent.Text = PercentDiscount.Amount.Value.ToString();
                }
                if (rb == rbAutoDiscount && cbAutoDiscount.SelectedItem!=null)
                {
                    _discount = Discount.Get((double) cbAutoDiscount.SelectedValue);
                }
                if (rb == rbCouponDiscount && !string.IsNullOrEmpty(rbCouponDiscount.Text))
                {

                    txtCouponCode_TextChanged(null, null);
                }
                
            }
            BookingAmountChanged();
        }

        /// <summary>
        /// Shared by both manual boxes. A parse failure changes nothing, so the last valid amount
        /// stays; a success writes the number into the current discount's amount, e.g. typing 15 in
        /// the percent box sets PercentDiscount.Amount.Value to 15 while that radio is checked.
        /// </summary>
        private void txtManualPercent_TextChanged (object sender, EventArgs e)
        {
            TextBox txt = sender as TextBox;
            decimal amount = new decimal();
            if(Decimal.TryParse(txt.Text, out amount)){
                _discount.Amount.Value = amount;
                BookingAmountChanged();
            }
        }

        /// <summary>
        /// Shared by the three text boxes: a box that becomes enabled through its radio binding
        /// takes focus.
        /// </summary>
        private void txtCouponCode_EnabledChanged(object sender, EventArgs e)
        {
            Control ctrl = sender as Control;
            if (ctrl != null && ctrl.Enabled)
            {
                ctrl.Focus();
            }
        }
    }
}
