/*
 * Shows taxes and tax plans in two grids, each with its own add, edit and delete toolbar, plus one
 * checkbox that sets whether the two manual discounts are applied after tax. ShowTaxList hands
 * both collections to a new form, calls AddBindings, and only then shows the form modally, because
 * AddBindings reads both collections and loads the discounts. Each add or edit opens an editor
 * dialog. If it returns OK, the collection is saved inside a long GUI operation and, optionally,
 * line items are retaxed over dates chosen in TaxUpdateDialog. The Close handler stores the
 * discount setting and saves both collections, while closing with a Cancel result cancels them.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using static Norvedex.Pms.Business.SpecialEntities;
using Norvedex.Pms.Client;

namespace Norvedex.Pms.Client
{
	public partial class TaxList : PmsForm
	{
		#region Fields (4) 

        /// <summary>
        /// Bound to gridTaxes; after each save it is replaced by the collection that Save returns,
        /// and the grid is rebound to it.
        /// </summary>
        private TaxCollection _taxes;
        private TaxPlanCollection _taxPlans; 
        /// <summary>
        /// Both discounts stay null until AddBindings loads them, so btnClose_Click depends on
        /// AddBindings having run.
        /// </summary>
        Discount FixedDiscount;
        Discount PercentDiscount;
		#endregion Fields 

		#region Constructors (1) 

		public TaxList()
		{
			InitializeComponent();
            // Both grids get the session user settings and this form's name, and saved window
            // positions are loaded under the key TaxListPositions.
            gridTaxes.User = Session.UserSettings;
            gridTaxes.ParentForm = Name;
            gridTaxPlans.User = Session.UserSettings;
            gridTaxPlans.ParentForm = Name;
            LoadFormPositions("TaxListPositions", Session.UserSettings);
		}

		#endregion Constructors 

		#region Properties (2) 

        /// <summary>
        /// Write-only setters that ShowTaxList uses to hand the collections over before AddBindings
        /// binds them.
        /// </summary>
        private TaxCollection Taxes
		{
			set
			{
				_taxes = value;
			}
		}

        private TaxPlanCollection TaxPlans
        {
            set
            {
                _taxPlans = value;
            }
        }

		#endregion Properties 

		#region Private Methods 

		#region Bindings (1) 

		/// <summary>
		/// Must run after Taxes and TaxPlans are set, because the grids bind to whatever the fields
		/// hold at that moment.
		/// </summary>
		private void AddBindings()
		{
            gridTaxes.AutoGenerateColumns = gridTaxPlans.AutoGenerateColumns = false; // the designer's columns only
            gridTaxes.DataSource = _taxes;
            // Edit is enabled only while exactly one row is selected, and Delete while any row is
            // selected; the grid's context menu comes from the same toolbar.
            toolbarTaxes.DataBindings.Add("EditEnabled", gridTaxes, "HasSingleSelectedRow");
            toolbarTaxes.DataBindings.Add("DeleteEnabled", gridTaxes, "HasSelectedRows");
            gridTaxes.ContextMenuStrip = toolbarTaxes.DerivedContextMenuStrip;
           
            gridTaxPlans.DataSource = _taxPlans;
            toolbarTaxPlans.DataBindings.Add("EditEnabled", gridTaxPlans, "HasSingleSelectedRow");
            toolbarTaxPlans.DataBindings.Add("DeleteEnabled", gridTaxPlans, "HasSelectedRows");
            gridTaxPlans.ContextMenuStrip = toolbarTaxPlans.DerivedContextMenuStrip;
            // The discount configuration is checked before the two discount IDs are read.
            Discount.CheckDiscountConfig(Session.State.Token);
            double PercentDiscountID = ManualPercentDiscount.Get(Session.State.Token).Value;
            double FixedDiscountID = ManualFixedDiscount.Get(Session.State.Token).Value;
            
            FixedDiscount = Discount.Get(FixedDiscountID);
            PercentDiscount = Discount.Get(PercentDiscountID);
            // The checkbox starts from the percent discount alone; the fixed discount receives the
            // same value when changes are stored.
            chkPercentDisocunt.Checked = PercentDiscount.AfterTax;
        }

		#endregion Bindings 

		#region Main Screen (3) 

		private void btnClose_Click(object sender, EventArgs e)
		{
            // When the checkbox differs and either discount has been used, the user is warned.
            // Answering No restores the checkbox and returns before anything, taxes included, is
            // saved.
            if (PercentDiscount.AfterTax != chkPercentDisocunt.Checked)
            {
                if (FixedDiscount.Uses > 0 || PercentDiscount.Uses > 0)
                {
                    if (MessageBox.Show("Current discounts has already been applied to reservations, changing the Taxes configuration might affect" + System.Environment.NewLine + "those reservation if edited again. Would you still like to proceed and change Tax settings for current discount?", "Manual Discounts", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        chkPercentDisocunt.Checked = PercentDiscount.AfterTax;
                        return;
                    }
                }
            }
            // This test is repeated because the block above only warns. Both discounts always get
            // the same AfterTax value and are saved one after the other.
            if (PercentDiscount.AfterTax != chkPercentDisocunt.Checked)
            {
                PercentDiscount.AfterTax = chkPercentDisocunt.Checked;
                FixedDiscount.AfterTax = chkPercentDisocunt.Checked;
                PercentDiscount.Save();
                FixedDiscount.Save();
            }
			Save(this._taxes);
            Save(this._taxPlans);
		}

        private void TaxList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Changes held in both collections are cancelled only when the form closes with a
            // Cancel result.
            if (DialogResult == DialogResult.Cancel)
            {
                Cancel(this._taxes);
                Cancel(this._taxPlans);
            }
        }

        void TaxList_ResizeEnd(object sender, EventArgs e)
        {
            if (panTop != null)
            {
                // Keeps the top panel at half the form's height; a form 600 pixels high gives the
                // panel 300.
                panTop.Size = new System.Drawing.Size(panTop.Width, (int)(this.Size.Height * 0.5));
            }
        }

		#endregion Main Screen 

		#region Taxes 

		private void gridTaxes_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Rows whose hidden ID cell is empty are left unformatted.
			if (gridTaxes.Rows[e.RowIndex].Cells[colTaxID.Name].Value ==null) 
				return;

			if (e.ColumnIndex == colTaxAmount.Index)
			{
				Tax tax = gridTaxes.Rows[e.RowIndex].DataBoundItem as Tax;
				if (tax == null) 
					return;

				string val = "";
				// The Amount column is computed from the tax's type as of now. A percentage such
				// as 0.0825 is shown with four decimals and a percent sign, and a fixed amount as
				// currency followed by its lowercase calculation text; any other type shows an
				// empty cell.
				switch (tax.GetAmountType(DateTime.Now))
				{
					case AmountType.PercentageAdjust:
						decimal amount = tax.GetAmount(DateTime.Now);
						val = amount.ToString("P4");
						break;

					case AmountType.FixedAdjust:
						val = tax.GetAmount(DateTime.Now).ToString("C2");
						val += " " + tax.GetCalculation(DateTime.Now).GetValue().ToLower();
						break;
				}

				e.Value = val;
			}
		}

		private void toolbarTaxes_AddClick(object sender, EventArgs e)
		{
			gridTaxes.BeginEdit();
			// An add passes no tax, so SaveAndUpdateTaxDataSource saves without asking whether to
			// retax line items.
			if (TaxEdit.ShowTaxAdd(_taxes, this) == DialogResult.OK)
                SaveAndUpdateTaxDataSource(null, null);
			gridTaxes.ApplyEdit();
		}

		private void gridTaxes_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0)
				EditTax();
		}

		private void gridTaxes_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return && gridTaxes.SelectedRows.Count > 0)
			{
				e.Handled = true;
				EditTax();
			}
		}

		private void toolbarTaxes_EditClick(object sender, EventArgs e)
		{
			EditTax();
		}

		private void EditTax()
		{
			gridTaxes.BeginEdit();

            DatePairList dates;
            // Only the first selected row is used, and its ID cell value is cast to double to look
            // up the tax.
            Tax tax = _taxes.GetByID((double)gridTaxes.SelectedRows[0].Cells[colTaxID.Name].Value);
            if (TaxEdit.ShowTaxEdit(tax, this, out dates) == DialogResult.OK)
                SaveAndUpdateTaxDataSource(tax, dates);

			gridTaxes.ApplyEdit();
		}

		private void toolbarTaxes_DeleteClick(object sender, EventArgs e)
		{
			DeleteEntityFromGrid(gridTaxes, colTaxID.Name, _taxes, Messages.Tax);
		}

        private void SaveAndUpdateTaxDataSource(Tax tax, DatePairList dates)
        {
            bool updateTaxes = false;

            // The retax question is asked only for an edited tax whose dialog returned a non-empty
            // date list. UpdateNone skips retaxing, and any other answer retaxes.
            if (tax != null && dates != null && dates.Count != 0)
            {
                DateTime? applyDate;
                TaxUpdateDialog.Result result = TaxUpdateDialog.ShowTaxUpdateDialog("Tax", tax.Name, out applyDate,  this);

                if (result == TaxUpdateDialog.Result.UpdateNone)
                    updateTaxes = false;
                else if (result == TaxUpdateDialog.Result.UpdateSome)
                {
                    // For UpdateSome, every date up to the day before the apply date is removed;
                    // an apply date of the 10th deletes through the 9th.
                    dates.Delete(null, ((DateTime)applyDate).AddDays(-1));
                    updateTaxes = true;
                }
                else
                    updateTaxes = true;
            }

            BeginLongGuiOperation(delegate()
            {
                        // Save returns a new collection that replaces the field, so the grids are
                        // rebound afterwards. The plans grid is rebound too, so its Taxes Applied
                        // names are redrawn.
                        _taxes = (TaxCollection)_taxes.Save();
                        if (updateTaxes)
                            LineItem.UpdateTaxes(Session.State.Token, tax, dates);
            });
                        gridTaxes.DataSource = _taxes;
                        gridTaxPlans.DataSource = this._taxPlans;
        }

        protected override void SetCollection(BusinessCollectionBase collection)
        {
            // The collection is routed by type, and anything that is not a TaxPlanCollection is
            // cast to TaxCollection.
            if (collection is TaxPlanCollection)
                this._taxPlans = (TaxPlanCollection)collection;
            else
                this._taxes = (TaxCollection)collection;
        }

		#endregion Taxes 

        #region TaxPlans

        private void gridTaxPlans_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (gridTaxPlans.Rows[e.RowIndex].Cells[colTaxPlanID.Name].Value == null)
                return;

            if (e.ColumnIndex == colTaxPlanTaxesApplied.Index)
            {
                TaxPlan tp = gridTaxPlans.Rows[e.RowIndex].DataBoundItem as TaxPlan;
                
                if (tp == null)
                    return;

                string val = "";
                // Joins the names of the plan's taxes, so IDs for State and City give "State,
                // City". The separator is skipped whenever an ID equals the last ID in the list,
                // and a plan with no taxes shows None.
                foreach (double taxID in tp.TaxIds)
                {
                    val += _taxes.GetByID(taxID).Name;
                    if (taxID != tp.TaxIds[tp.TaxIds.Count - 1])
                        val += ", ";
                }
                if (string.IsNullOrEmpty(val))
                    val = "None";
                e.Value = val;
            }
        }

        private void toolbarTaxPlans_AddClick(object sender, EventArgs e)
        {
            gridTaxPlans.BeginEdit();
            bool taxesChanged;
            // taxesChanged reports whether the plan's taxes changed, but an add passes no plan, so
            // no retax prompt follows.
            if (TaxPlanEdit.ShowTaxPlanAdd(_taxPlans, _taxes, this, out taxesChanged) == DialogResult.OK)
                SaveAndUpdateTaxPlanDataSource(null, taxesChanged);
            gridTaxPlans.ApplyEdit();
        }

        private void gridTaxPlans_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                EditTaxPlan();
        }

        private void gridTaxPlans_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && gridTaxPlans.SelectedRows.Count > 0)
            {
                e.Handled = true;
                EditTaxPlan();
            }
        }

        private void toolbarTaxPlans_EditClick(object sender, EventArgs e)
        {
            EditTaxPlan();
        }

        private void EditTaxPlan()
        {
            gridTaxPlans.BeginEdit();

            bool taxesChanged;

            // As in EditTax, the first selected row's ID cell is cast to double to find the plan.
            TaxPlan taxPlan = _taxPlans.GetByID((double)gridTaxPlans.SelectedRows[0].Cells[colTaxPlanID.Name].Value);
            if (TaxPlanEdit.ShowTaxPlanEdit(taxPlan, _taxes, this, out taxesChanged) == DialogResult.OK)
                SaveAndUpdateTaxPlanDataSource(taxPlan, taxesChanged);

            gridTaxPlans.ApplyEdit();
        }

        private void toolbarTaxPlans_DeleteClick(object sender, EventArgs e)
        {
            DeleteEntityFromGrid(gridTaxPlans, colTaxPlanID.Name, _taxPlans, Messages.TaxPlan);
        }

        private void SaveAndUpdateTaxPlanDataSource(TaxPlan taxPlan, bool taxesChanged)
        {
            bool updateTaxes = false; 
            DatePairList dates = new DatePairList();
            // Asks only for an edited plan whose taxes changed. UpdateSome builds one range
            // open-ended from the apply date, and updating all uses a range with both ends null.
            if (taxesChanged && taxPlan != null)
            {
                DateTime? applyDate;
                TaxUpdateDialog.Result result = TaxUpdateDialog.ShowTaxUpdateDialog("Taxplan", taxPlan.Name, out applyDate,  this);

                if (result == TaxUpdateDialog.Result.UpdateNone)
                    updateTaxes = false;
                else if (result == TaxUpdateDialog.Result.UpdateSome)
                {
                    dates.Add(applyDate.Value, null);
                    updateTaxes = true;
                }
                else
                {
                    dates.Add(null, null);
                    updateTaxes = true;
                }
            }
            BeginLongGuiOperation(delegate()
            {
                        // Only the plans grid is rebound here, since the taxes collection is not
                        // saved.
                        _taxPlans = (TaxPlanCollection)_taxPlans.Save();
                        if (updateTaxes)
                            LineItem.UpdateTaxes(taxPlan, dates);
            });  
                gridTaxPlans.DataSource = _taxPlans;
        }

        #endregion TaxPlans

        #endregion Private Methods 

        #region Public Methods (1) 

        public static void ShowTaxList(TaxCollection taxes, TaxPlanCollection taxPlans, Control owner)
        {
            // Shows the wait cursor while the form is built. The form is disposed once the dialog
            // closes, and then the cursor is restored.
            owner.Cursor = Cursors.WaitCursor;
            using (TaxList form = new TaxList())
            {
                form.Taxes = taxes;
                form.TaxPlans = taxPlans;
                form.AddBindings();
                form.ShowDialog(owner);
            }
            owner.Cursor = Cursors.Default;
        }

        #endregion Public Methods 
	}
}
