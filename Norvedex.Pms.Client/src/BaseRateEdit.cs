using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// Dialog for editing a BaseRate
	/// </summary>
	public partial class BaseRateEdit : PmsForm
	{
    #region constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseRateEdit"/> class.
    /// </summary>
		public BaseRateEdit()
		{
			InitializeComponent();
      LoadFormPositions("BaseRateEditPosisitions", Session.UserSettings);
		}
		#endregion

    #region properties
		public BaseRate BaseRate
		{
			get { return _baseRate; }
			set
			{
				if (_baseRate != value)
				{
					_baseRate = value;
					this.AddBindings();
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public RateType AppliedToRateType
		{
			get { return _rateType; }
			set
			{
				if (_rateType != value)
				{
					_rateType = value;
					this.AddBindings();
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public ProductBase AppliedToProduct
		{
			get { return _product; }
			set
			{
				if (_product != value)
				{
					_product = value;
					this.AddBindings();
				}
			}
		}

		public bool RateIsAppliedToProduct
		{
			get { return cbAllowRate.Checked; }
			set { cbAllowRate.Checked = value; }
		}

    public override HelpMapId HelpMapId
    {
      get
      {
        string helpId = Name + Session.State.Server.RateManagementType.ToString(); 
        if (Enum.IsDefined(typeof(HelpMapId), helpId))
        {
          return (HelpMapId)Enum.Parse(typeof(HelpMapId), helpId);
        }
        else
        {
          return base.HelpMapId;
        }
      }
    }
    #endregion

    #region methods

    /// <summary>
    /// Adds data binding the the BaseRate
    /// </summary>
		private void AddBindings()
		{
			if (_baseRate != null)
			{
				txtWeekday.DataBindings.Add("Text", _baseRate, "WeekdayRate", true, DataSourceUpdateMode.OnPropertyChanged, 0, "F2");
				txtWeekend.DataBindings.Add("Text", _baseRate, "WeekendRate", true, DataSourceUpdateMode.OnPropertyChanged, 0, "F2");
				txtExtra.DataBindings.Add("Text", _baseRate, "ExtraAdultFee", true, DataSourceUpdateMode.OnPropertyChanged, 0, "F2");
				DefaultBind(updnMinStay, _baseRate, "MinimumStay");
			}

			if (_product != null && _rateType != null)
			{
				Text = string.Format(Text, _rateType.Name);
				cbAllowRate.Text = string.Format(cbAllowRate.Text, _product.Name, _rateType.Name);
				cbAllowRate.Enabled = !_rateType.IsRackRate || (!this.RateIsAppliedToProduct && _rateType.IsRackRate);
			}
		}

		/// <summary>
		/// Handles the Click event of the btnOK control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void btnOK_Click(object sender, EventArgs e)
		{
      //User unchecked the "Rate is Applied to Rate Type"
			if (cbAllowRate.Checked == false && _rateType.IsRackRate == false)
				((BaseRateCollection)_baseRate.Parent).Remove(_baseRate);

      //User unchecked the "Rate is Applied to Rate Type" for the rack rate, which is not allowed because all properties
      //must have a active status and the apply to rate is rack rate is required
      if (cbAllowRate.Checked == false && _rateType.IsRackRate)
      {
        MessageBox.Show(this, string.Format("You must allow \"{0}\" to be booked at \"{1}\" rate in order to save changes.", AppliedToProduct.Name, _rateType.Name),
          "Update Base Rate", MessageBoxButtons.OK, MessageBoxIcon.Hand);

        return;
      }

      if (_rateType.IsAvailableOnNetRate && !_baseRate.IsDeleted)
      {
        MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "EvdaRiaMinimumRoomRate", 10.00m);
        var minRate = MetaAttribute.Get(Session.State.Token, MetaCategory.DistributionSettings, "EvdaRiaMinimumRoomRate").NumberValue.Value;

        if (_baseRate.WeekdayRate < minRate
            || (_baseRate.WeekendRate < minRate && Session.State.Property.WeekendDays != DaysInWeek.None))
        {
          ShowFormValidationError(string.Format(
              Messages.BaseRateEditInvalidEvdaRiaRate, minRate.ToString("$#0.00"), _rateType.Name));
          return;
        }
			}

			if (_baseRate.IsDirty && !_baseRate.IsDeleted && !_baseRate.IsNew
					&& MessageBox.Show(this, Messages.ConfirmBaseRateChange, "Update Base Rate",
					MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != DialogResult.OK)
				return;

			base.Save(_baseRate);

      if (_rateType.IsRackRate && RateType.IsNetRateEnabled )
        InfoBoxWithMemory.ShowDialog(this, "Rack Rate changed",
          "If this rate change also applies to BedandBreakfast.com Online Reservations, please make sure to copy your changes to your BedandBreakfast.com rate.",
          "ShowEvdaRiaRate", Session.UserSettings, MessageBoxButtons.OK);
		}

		/// <summary>
		/// Handles the Click event of the btnCancel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			Cancel(this._baseRate);
		}

		private void BaseRateEdit_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.DialogResult == DialogResult.Cancel)
				Cancel(this._baseRate);
		}
		#endregion

		#region static methods
		/// <summary>
		/// Opens the BaseRateEdit form to Add a BaseRate
		/// </summary>
		/// <param name="baseRates">The BaseRateCollection in which to add the BaseRate</param>
		/// <param name="appliedToRate">The RateType the BaseRate will be applied to</param>
		/// <param name="appliedToProduct">The ProductBase the BaseRate will be applied to</param>
		/// <param name="owner">The Control that owns any pop up message</param>
		/// <param name="newBaseRate">out - The newly created BaseRate</param>
		/// <returns>The DialogResult for this Form</returns>
		public static DialogResult ShowBaseRateAdd(BaseRateCollection baseRates, RateType appliedToRate, ProductBase appliedToProduct, Control owner, out BaseRate newBaseRate)
		{
			baseRates.BeginEdit();
			newBaseRate = baseRates.AddNew(Session.State.Token);
			newBaseRate.ProductID = appliedToProduct.ID;
			newBaseRate.RateTypeID = appliedToRate.ID;
			return BaseRateEdit.ShowBaseRateEditForm(newBaseRate, 
				appliedToRate, appliedToProduct, false, owner);
		}

		/// <summary>
		/// Opens the BaseRateEdit form to Edit a BaseRate
		/// </summary>
		/// <param name="baseRate">The BaseRate to edit</param>
		/// <param name="appliedToRate">The RateType the BaseRate is applied to</param>
		/// <param name="appliedToProduct">The ProductBase the BaseRate is applied to</param>
		/// <param name="owner">The Control that owns any pop up message</param>
		/// <returns>The DialogResult for this Form</returns>
		public static DialogResult ShowBaseRateEdit(BaseRate baseRate, RateType appliedToRate, ProductBase appliedToProduct, Control owner)
		{
			if (baseRate.Parent != null)
				baseRate.Parent.BeginEdit();
			return ShowBaseRateEditForm(baseRate, 
				appliedToRate, appliedToProduct, true, owner);
		}
		
		/// <summary>
		/// Opens the BaseRateEdit form to Add or Edit a BaseRate
		/// </summary>
		/// <param name="baseRate">The BaseRate to add or edit</param>
    /// <param name="appliedToRate">The RateType that the BaseRate is applied to</param>
		/// <param name="appliedToProduct">The ProductBase that the BaseRate is applied to</param>
		/// <param name="applyToProduct">Is product checked by default</param>
		/// <param name="owner">The Control that owns any pop up message</param>
		/// <returns>The DialogResult for this Form</returns>
    private static DialogResult ShowBaseRateEditForm(BaseRate baseRate, RateType appliedToRate, ProductBase appliedToProduct, bool applyToProduct, Control owner)
    {
      DialogResult result = DialogResult.Abort;

      owner.Cursor = Cursors.WaitCursor;
			using (BaseRateEdit form = new BaseRateEdit())
			{
				form.RateIsAppliedToProduct = applyToProduct;
				form.AppliedToProduct = appliedToProduct;
				form.AppliedToRateType = appliedToRate;
				form.BaseRate = baseRate;

        result = form.ShowDialog(owner);

        if (result == DialogResult.OK && baseRate.Parent != null)
					baseRate.Parent.ApplyEdit();
				else if (result != DialogResult.OK && baseRate.Parent != null)
					baseRate.Parent.CancelEdit();
			}
			owner.Cursor = Cursors.Default;
      return result;
		}

    private void RateText_Validating(object sender, CancelEventArgs e)
    {
      ValidateDecimalText(sender, e);
    }
    #endregion

    private static readonly string LogContext = MethodInfo.GetCurrentMethod().DeclaringType.Name;
  }
}
