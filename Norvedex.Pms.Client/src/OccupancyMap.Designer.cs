namespace Norvedex.Pms.Client
{
  partial class OccupancyMap
  {
    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OccupancyMap));
      this._xToolStrip1 = new Norvedex.Common.UI.Win.XToolStrip();
      this._toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
      this._ddlSortBy = new Norvedex.Common.UI.Win.XToolStripComboBox();
      this._toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this._toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
      this._nudNumberMonths = new Norvedex.Common.UI.Win.XToolStripNumericUpDown();
      this._toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
      this._ddlStartMonth = new Norvedex.Common.UI.Win.XToolStripComboBox();
      this._toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this._btnToday = new System.Windows.Forms.ToolStripButton();
      this._xToolStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // _xToolStrip1
      // 
      this._xToolStrip1.Dock = System.Windows.Forms.DockStyle.None;
      this._xToolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this._xToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripLabel3,
            this._ddlSortBy,
            this._toolStripSeparator2,
            this._toolStripLabel1,
            this._nudNumberMonths,
            this._toolStripLabel2,
            this._ddlStartMonth,
            this._toolStripSeparator1,
            this._btnToday});
      this._xToolStrip1.Location = new System.Drawing.Point(42, 98);
      this._xToolStrip1.Name = "_xToolStrip1";
      this._xToolStrip1.Size = new System.Drawing.Size(477, 25);
      this._xToolStrip1.TabIndex = 12;
      this._xToolStrip1.Text = "_xToolStrip1";
      // 
      // _toolStripLabel3
      // 
      this._toolStripLabel3.Name = "_toolStripLabel3";
      this._toolStripLabel3.Size = new System.Drawing.Size(42, 22);
      this._toolStripLabel3.Text = "Sort By";
      // 
      // _ddlSortBy
      // 
      this._ddlSortBy.DisplayMember = "";
      this._ddlSortBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._ddlSortBy.Name = "_ddlSortBy";
      this._ddlSortBy.SelectedIndex = -1;
      this._ddlSortBy.Size = new System.Drawing.Size(121, 22);
      this._ddlSortBy.ValueMember = "";
      // 
      // _toolStripSeparator2
      // 
      this._toolStripSeparator2.Name = "_toolStripSeparator2";
      this._toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // _toolStripLabel1
      // 
      this._toolStripLabel1.Name = "_toolStripLabel1";
      this._toolStripLabel1.Size = new System.Drawing.Size(33, 22);
      this._toolStripLabel1.Text = "Show";
      // 
      // _nudNumberMonths
      // 
      this._nudNumberMonths.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
      this._nudNumberMonths.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this._nudNumberMonths.Name = "_nudNumberMonths";
      this._nudNumberMonths.Size = new System.Drawing.Size(39, 22);
      this._nudNumberMonths.Text = "3";
      this._nudNumberMonths.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
      this._nudNumberMonths.ValueChanged += new System.EventHandler(this.NudNumberMonthsValueChanged);
      // 
      // _toolStripLabel2
      // 
      this._toolStripLabel2.Name = "_toolStripLabel2";
      this._toolStripLabel2.Size = new System.Drawing.Size(67, 22);
      this._toolStripLabel2.Text = "months from";
      // 
      // _ddlStartMonth
      // 
      this._ddlStartMonth.DisplayMember = "";
      this._ddlStartMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._ddlStartMonth.Name = "_ddlStartMonth";
      this._ddlStartMonth.SelectedIndex = -1;
      this._ddlStartMonth.Size = new System.Drawing.Size(90, 22);
      this._ddlStartMonth.ValueMember = "";
      this._ddlStartMonth.SelectedIndexChanged += new System.EventHandler(this.DdlStartMonthSelectedIndexChanged);
      // 
      // _toolStripSeparator1
      // 
      this._toolStripSeparator1.Name = "_toolStripSeparator1";
      this._toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // _btnToday
      // 
      this._btnToday.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this._btnToday.Image = ((System.Drawing.Image)(resources.GetObject("btnToday.Image")));
      this._btnToday.ImageTransparentColor = System.Drawing.Color.Magenta;
      this._btnToday.Name = "_btnToday";
      this._btnToday.Size = new System.Drawing.Size(70, 22);
      this._btnToday.Text = "Show Today";
      this._btnToday.Click += new System.EventHandler(this.BtnTodayClick);
      // 
      // OccupancyMap
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Controls.Add(this._xToolStrip1);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "OccupancyMap";
      this.Size = new System.Drawing.Size(606, 150);
      this._xToolStrip1.ResumeLayout(false);
      this._xToolStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
    private Common.UI.Win.XToolStrip _xToolStrip1;
    private System.Windows.Forms.ToolStripButton _btnToday;
    private System.Windows.Forms.ToolStripLabel _toolStripLabel1;
    private System.Windows.Forms.ToolStripLabel _toolStripLabel2;
    private Common.UI.Win.XToolStripNumericUpDown _nudNumberMonths;
    private Common.UI.Win.XToolStripComboBox _ddlStartMonth;
    private System.Windows.Forms.ToolStripSeparator _toolStripSeparator1;
    private System.Windows.Forms.ToolStripLabel _toolStripLabel3;
    private Common.UI.Win.XToolStripComboBox _ddlSortBy;
    private System.Windows.Forms.ToolStripSeparator _toolStripSeparator2;

  }
}
