/*
 * Presents a WinForms panel that lists the latest active revision of each template of one
 * TemplateType. From it the user can duplicate, delete or set a default template, check a template
 * out to disk or back in, preview it, and edit its email subject. Setting the TemplateType
 * property loads the collection from the server through AddBindings, which wraps each template in
 * a TemplateRecord bound to the grid. Every toolbar action reads the record at the grid's
 * SelectedIndex, saves to the server, and calls AddBindings again to rebuild the list. Check-in
 * and check-out use either a WordApplication wrapper or the embedded OO helpers, chosen by the
 * server's EnableOpenOffice flag, and exchange .doc or .rtf files. FormParent must be assigned by
 * the host before check-in or the email subject dialog is used, since both use it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Windows.Forms;
using Norvedex.Common;
using HtmlDocument = Norvedex.Common.HtmlDocument;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using Norvedex.Pms.ImmediateJobs;
using Norvedex.Common.Reporting;
using EmbeddedOO = Norvedex.Common.Reporting.EmbeddedOO;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// Hosts the templates grid and its toolbar; grid row i and _templateRecords element i describe
	/// the same template, and every handler relies on that pairing to turn SelectedIndex into a
	/// Template.
	/// </summary>
	public class ManageTemplatesPanel : UserControl
	{
        /// <summary>
        /// Upper limit in bytes (5 × 1024 × 1024) on the zipped RTF that a check-in may upload;
        /// anything larger is refused with a message before UpgradeTemplate or Save is called.
        /// </summary>
        private const int MaxAllowedSizeOfCompressedTemplate = 5242880;
	    private System.ComponentModel.IContainer components;
		private TemplatesToolbar toolbarTemplates;
        private XTableLayoutPanel tblLayout;
        private PmsDataGridView gridTemplates;
        private DataGridViewImageColumn colLockIcon;
        private DataGridViewTextBoxColumn colName;
        /// <summary>
        /// This column has no DataPropertyName, so its cells start empty and get their text only
        /// from GridTemplatesCellFormatting.
        /// </summary>
        private DataGridViewTextBoxColumn CName;
        private DataGridViewTextBoxColumn colDefault;
        private DataGridViewLinkColumn colLinkPreview;

	    /// <summary>
	    /// Owner for message boxes, the email subject dialog and the long GUI operation that wraps
	    /// check-in; nothing in this class assigns it.
	    /// </summary>
	    public PmsForm FormParent;

        /// <summary>
        /// Grid data source, rebuilt on each AddBindings call, so references to old records become
        /// detached from the grid after any save.
        /// </summary>
        private List<TemplateRecord> _templateRecords;
        /// <summary>
        /// Collection for _templateType that duplicate, set-as-default and check-in modify and then
        /// Save to the server.
        /// </summary>
        private TemplateCollection _templateCollection;
        private TemplateType _templateType;
        /// <summary>
        /// Set the first time a previewable type is bound; the null check keeps later AddBindings
        /// calls from adding the Preview and Email Subject menu items a second time.
        /// </summary>
        private ToolStripItem _preview;

        #region Nested Class : TemplateRecord
        
        /// <summary>
        /// Row view of one Template for the grid, caching its built-in flag, its name and whether
        /// its Code matched the collection's DefaultCode when the record was built.
        /// </summary>
        private class TemplateRecord : INotifyPropertyChanged
        {
            public bool IsBuiltin { get { return _isBuiltin; } }
            /// <summary>
            /// The setter raises PropertyChanged for DefaultText rather than IsDefault, because the
            /// Default column binds DefaultText, which is derived from this flag.
            /// </summary>
            public bool IsDefault
            {
                get { return _isDefault; }
                set
                {
                    _isDefault = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("DefaultText"));
                }
            }
            /// <summary>
            /// Null rather than empty text leaves the Default cell blank for every non-default
            /// template.
            /// </summary>
            public string DefaultText { get { return IsDefault ? "Default" : null; } }
            /// <summary>
            /// Non-built-in rows still get a 16x16 blank image, so the image column always has a
            /// real image to draw.
            /// </summary>
            public Image LockIcon { get { return IsBuiltin ? Images.ManageTemplates_LockIcon : Images.ManageTemplates_blank16x16; } }
            public string Name { get { return _name; } }
            public Template Template { get { return _template; } }

            public TemplateRecord(TemplateCollection templates, Template template)
            {
                _isBuiltin = template.IsBuiltin;
                // Default status is fixed here by comparing codes; if DefaultCode changes later,
                // this value is refreshed only when AddBindings builds new records.
                _isDefault = templates.DefaultCode == template.Code;
                _name = template.Name;
                _template = template;
            }

            private readonly bool         _isBuiltin;
            private          bool         _isDefault;
            private readonly string       _name;
            private readonly Template     _template;

            #region Impl : INotifyPropertyChanged
            public event PropertyChangedEventHandler PropertyChanged;
            #endregion
        }

        #endregion
        /// <summary>
        /// Disposes the designer container only on an explicit Dispose call; when disposing is
        /// false just the base class runs.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Designer layout: a top table holds the toolbar in its right column, and below it a
        /// read-only, single-select, full-row grid with five columns; this method also wires
        /// toolbar clicks and grid cell events to the handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tblLayout = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.toolbarTemplates = new Norvedex.Pms.Client.TemplatesToolbar();
            this.gridTemplates = new Norvedex.Pms.UI.Win.PmsDataGridView();
            this.colLockIcon = new System.Windows.Forms.DataGridViewImageColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDefault = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLinkPreview = new System.Windows.Forms.DataGridViewLinkColumn();
            this.tblLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTemplates)).BeginInit();
            this.SuspendLayout();
            // 
            // tblLayout
            // 
            this.tblLayout.ColumnCount = 2;
            this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLayout.Controls.Add(this.toolbarTemplates, 1, 0);
            this.tblLayout.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblLayout.Location = new System.Drawing.Point(0, 0);
            this.tblLayout.Name = "tblLayout";
            this.tblLayout.RowCount = 1;
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLayout.Size = new System.Drawing.Size(447, 25);
            this.tblLayout.TabIndex = 11;
            // 
            // toolbarTemplates
            // 
            this.toolbarTemplates.AddEnabled = true;
            this.toolbarTemplates.AddVisible = false;
            this.toolbarTemplates.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.toolbarTemplates.BackColor = System.Drawing.Color.Transparent;
            this.toolbarTemplates.CheckInEnabled = true;
            this.toolbarTemplates.CheckOutEnabled = true;
            this.toolbarTemplates.DeleteEnabled = false;
            this.toolbarTemplates.DeleteVisible = true;
            this.toolbarTemplates.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarTemplates.DuplicateEnabled = true;
            this.toolbarTemplates.EditEnabled = false;
            this.toolbarTemplates.EditVisible = false;
            this.toolbarTemplates.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbarTemplates.Location = new System.Drawing.Point(137, 0);
            this.toolbarTemplates.Name = "toolbarTemplates";
            this.toolbarTemplates.SetAsDefaultEnabled = true;
            this.toolbarTemplates.Size = new System.Drawing.Size(310, 25);
            this.toolbarTemplates.TabIndex = 10;
            this.toolbarTemplates.Text = "pmsToolbar1";
            this.toolbarTemplates.UnbindableAddEnabled = true;
            this.toolbarTemplates.UnbindableDeleteEnabled = true;
            this.toolbarTemplates.UnbindableEditEnabled = true;
            this.toolbarTemplates.DeleteClick += new System.EventHandler(this.BtnDeleteClick);
            this.toolbarTemplates.CheckInClick += new System.EventHandler(this.BtnCheckInClick);
            this.toolbarTemplates.DuplicateClick += new System.EventHandler(this.BtnDuplicateClick);
            this.toolbarTemplates.SetAsDefaultClick += new System.EventHandler(this.BtnSetAsDefaultClick);
            this.toolbarTemplates.CheckOutClick += new System.EventHandler(this.BtnCheckOutClick);
            // 
            // gridTemplates
            // 
            this.gridTemplates.AllowUserToAddRows = false;
            this.gridTemplates.AllowUserToDeleteRows = false;
            this.gridTemplates.AllowUserToOrderColumns = true;
            this.gridTemplates.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.gridTemplates.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridTemplates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridTemplates.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridTemplates.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.gridTemplates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridTemplates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colLockIcon,
            this.colName,
            this.CName,
            this.colDefault,
            this.colLinkPreview});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridTemplates.DefaultCellStyle = dataGridViewCellStyle2;
            this.gridTemplates.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridTemplates.Location = new System.Drawing.Point(0, 25);
            this.gridTemplates.MultiSelect = false;
            this.gridTemplates.Name = "gridTemplates";
            this.gridTemplates.ParentForm = null;
            this.gridTemplates.ReadOnly = true;
            this.gridTemplates.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.gridTemplates.RowHeadersVisible = false;
            this.gridTemplates.RowTemplate.Height = 17;
            this.gridTemplates.SaveColumnFormatData = true;
            this.gridTemplates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridTemplates.ShowCellErrors = false;
            this.gridTemplates.ShowCellToolTips = false;
            this.gridTemplates.ShowEditingIcon = false;
            this.gridTemplates.ShowRowErrors = false;
            this.gridTemplates.Size = new System.Drawing.Size(447, 169);
            this.gridTemplates.TabIndex = 12;
            this.gridTemplates.User = null;
            this.gridTemplates.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridTemplatesCellDoubleClick);
            this.gridTemplates.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.GridTemplatesCellFormatting);
            this.gridTemplates.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridTemplatesCellClick);
            // 
            // colLockIcon
            // 
            this.colLockIcon.DataPropertyName = "LockIcon";
            this.colLockIcon.HeaderText = "";
            this.colLockIcon.Name = "colLockIcon";
            this.colLockIcon.ReadOnly = true;
            this.colLockIcon.Width = 16;
            // 
            // colName
            // 
            this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.colName.DataPropertyName = "Name";
            this.colName.HeaderText = "Name";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Width = 60;
            // 
            // CName
            // 
            this.CName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.CName.DefaultCellStyle = dataGridViewCellStyle3;
            this.CName.HeaderText = "Email Subject";
            this.CName.Name = "CName";
            this.CName.ReadOnly = true;
            // 
            // colDefault
            // 
            this.colDefault.DataPropertyName = "DefaultText";
            this.colDefault.HeaderText = "";
            this.colDefault.Name = "colDefault";
            this.colDefault.ReadOnly = true;
            // 
            // colLinkPreview
            // 
            this.colLinkPreview.HeaderText = "";
            this.colLinkPreview.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.colLinkPreview.Name = "colLinkPreview";
            this.colLinkPreview.ReadOnly = true;
            this.colLinkPreview.Text = "Preview";
            this.colLinkPreview.TrackVisitedState = false;
            this.colLinkPreview.UseColumnTextForLinkValue = true;
            // 
            // ManageTemplatesPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridTemplates);
            this.Controls.Add(this.tblLayout);
            this.Name = "ManageTemplatesPanel";
            this.Size = new System.Drawing.Size(447, 194);
            this.tblLayout.ResumeLayout(false);
            this.tblLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTemplates)).EndInit();
            this.ResumeLayout(false);

        }
        #region Translate enum value to template filter
        /// <summary>
        /// The preview report type for each template type that supports a preview.
        /// </summary>
        private readonly Dictionary<TemplateType, Type> _previewType = new Dictionary<TemplateType, Type>
        { 
            {TemplateType.Report_Housekeeping_HK,typeof(ReportHousekeeping)},
            {TemplateType.Report_Rez_ByArrivalStatus,typeof(ReportReservation)},
            {TemplateType.Report_Rez_Forecast,typeof(ReportReservation)},
            {TemplateType.Report_Rez_ByBookingDateSum,typeof(ReportReservation)},
            {TemplateType.Report_Rez_ByBookingDateDetail,typeof(ReportReservation)},
            {TemplateType.Report_Rez_Balance,typeof(ReportReservation)},
            {TemplateType.Report_Rez_Group,typeof(ReportReservation)},
            {TemplateType.Report_Occupancy_Occupancy,typeof(ReportOccupancy)},
            {TemplateType.Report_Payments_ADDetail,typeof(ReportPayments)},
            {TemplateType.Report_Payments_ADSummary,typeof(ReportPayments)},
            {TemplateType.Report_Payments_Detail,typeof(ReportPayments)},
            {TemplateType.Report_Payments_Summary,typeof(ReportPayments)},
            {TemplateType.Report_Payments_DepositsUsed,typeof(ReportPayments)},
            {TemplateType.Report_GC_HouseGC,typeof(ReportGiftCertificates)},
            {TemplateType.Report_GC_ThirdPartyGC,typeof(ReportGiftCertificates)},
            {TemplateType.Report_GC_PrePaid,typeof(ReportGiftCertificates)},
            {TemplateType.Report_Revenue_ByRoom,typeof(ReportRevenue)},
            {TemplateType.Report_Revenue_ByRateType,typeof(ReportRevenue)},
            {TemplateType.Report_Revenue_BySource,typeof(ReportRevenue)},
            {TemplateType.Report_Revenue_ByGroup,typeof(ReportRevenue)},
            {TemplateType.Report_Revenue_ByItem,typeof(ReportRevenue)},
            {TemplateType.Report_Revenue_ByAccount,typeof(ReportRevenue)},
            {TemplateType.Report_Revenue_ByDate,typeof(ReportRevenue)},
            {TemplateType.Report_Revenue_ByTakenBy,typeof(ReportRevenue)},
            {TemplateType.Report_Revenue_ByProduct,typeof(ReportRevenue)},
            {TemplateType.Report_Revenue_ByBookingAgent,typeof(ReportRevenue)},
            {TemplateType.Report_Revenue_ByPackage,typeof(ReportRevenue)},
            {TemplateType.Report_Revenue_ByReason,typeof(ReportRevenue)},
            {TemplateType.Report_Deposits_Deposits,typeof(ReportDeposits)},
            {TemplateType.Report_Taxes_Tax,typeof(ReportTaxes)},
            {TemplateType.Report_Summary_Summary,typeof(ReportSummary)},
            {TemplateType.Report_Summary_DailySummary,typeof(ReportSummary)},
            {TemplateType.Report_Comparison_ByUnit,typeof(ReportComparison)},
            {TemplateType.Document_Folio,typeof(InvoicePreviewReport)},
            {TemplateType.Document_GroupFolio,typeof(InvoicePreviewReport)},
            {TemplateType.Document_RegistrationCard,typeof(InvoicePreviewReport)},
            {TemplateType.Document_Confirmation,typeof(InvoicePreviewReport)},
            {TemplateType.Document_ReservMiscellaneous,typeof(InvoicePreviewReport)},
            {TemplateType.Document_Cancellation,typeof(InvoicePreviewReport)},
            {TemplateType.Document_ReservSchdledReminder,typeof(InvoicePreviewReport)},
            {TemplateType.Document_ReservSchdledFollowUp,typeof(InvoicePreviewReport)},
            {TemplateType.Document_ReservationBlankEmail,typeof(InvoicePreviewReport)},
            {TemplateType.Document_BlankEmail,typeof(CustomerPreviewReport)},
            {TemplateType.Document_CustomerScheduled, typeof(CustomerPreviewReport)},
            {TemplateType.Document_Envelope,typeof(CustomerPreviewReport)},
            {TemplateType.Document_CustMiscellaneous,typeof(CustomerPreviewReport)},
            {TemplateType.Document_CustomerDetail,typeof(CustomerPreviewReport)},
            {TemplateType.Document_GiftCertificate,typeof(GiftCertificatePreviewReport)},
            {TemplateType.BE_RezNotification,typeof(BookingEnginePreviewReport)},
            {TemplateType.BE_Itinerary,typeof(BookingEnginePreviewReport)},
            {TemplateType.BE_RezReceipt,typeof(BookingEnginePreviewReport)},
            {TemplateType.Report_Disc_DiscountDetail,typeof(DiscountPreviewReport)},
            {TemplateType.Report_Disc_DiscountSummary,typeof(DiscountPreviewReport)},
            {TemplateType.Report_AccReceivable_AR,typeof(ReportAccReceivable)},
            {TemplateType.Report_AccReceivable_AP,typeof(ReportAccReceivable)}
        };
        #endregion
        #region Constructors and Initializers

        /// <summary>
        /// Duplicate and Set as Default are data-bound to the grid's HasSingleSelectedRow, while
        /// Check In, Check Out and Delete are set by hand in GridTemplatesPropertyChanged because
        /// they also depend on whether the selected template is built-in.
        /// </summary>
        public ManageTemplatesPanel()
        {
            InitializeComponent();

            // InitializeComponent leaves both values null; they are filled here with the session's
            // user settings and this panel's Name.
            gridTemplates.User       = Session.UserSettings;
            gridTemplates.ParentForm = this.Name;

            // Both buttons follow the same grid property, so they enable and disable together.
            toolbarTemplates.DataBindings.Add( "DuplicateEnabled",     gridTemplates, "HasSingleSelectedRow" );
            toolbarTemplates.DataBindings.Add( "SetAsDefaultEnabled",  gridTemplates, "HasSingleSelectedRow" );

            // Every grid property change re-evaluates the toolbar buttons that are not data-bound.
            gridTemplates.PropertyChanged += GridTemplatesPropertyChanged;
            // Mono does not copy the column's UseColumnTextForLinkValue to the rows' cells, which then show no "Preview"
            gridTemplates.DataBindingComplete += delegate { foreach (DataGridViewRow row in gridTemplates.Rows) ((DataGridViewLinkCell)row.Cells[colLinkPreview.Index]).UseColumnTextForLinkValue = true; };
        }

        /// <summary>
        /// Initialize Templates Editor panel.
        /// </summary>
        private void AddBindings(TemplateType templateType)
        {
            // Load template collection from server.
            _templateType = templateType;
            // A fresh collection is fetched from the server on every call, so after each save the
            // grid shows the server's state rather than local edits.
            _templateCollection = TemplateCollection.Get(Session.State.Token, templateType);
            _templateRecords    = new List<TemplateRecord>();

            // Only the latest active revision of each template gets a row; other revisions stay in
            // the collection without appearing in the grid.
            foreach (Template template in _templateCollection.LatestActiveRevisions.Values)
            {
                _templateRecords.Add( new TemplateRecord( _templateCollection, template ) );
            }

            // Must be set before DataSource, or the grid would add its own columns for
            // TemplateRecord's public properties such as Template and IsBuiltin.
            gridTemplates.AutoGenerateColumns = false; // the designer's columns only
            // Each call assigns a new list, which rebinds the grid and raises DataBindingComplete,
            // so the Preview link text is reapplied to every row.
            gridTemplates.DataSource = _templateRecords;
            // The toolbar's derived context menu is reused, so right-clicking offers the same
            // actions as the toolbar.
            gridTemplates.ContextMenuStrip = toolbarTemplates.DerivedContextMenuStrip;
            // Types with no entry in _previewType hide the Preview link column and return before
            // the Preview and Email Subject menu items are added; for them the email subject is
            // reachable only by double-click.
            if (!_previewType.ContainsKey(_templateType))
            {
                colLinkPreview.Visible = false;
                return;
            }
            // The context menu strip persists across calls, so its extra items are added only
            // once.
            if (_preview == null)
            {
                _preview = gridTemplates.ContextMenuStrip.Items.Add("Preview",null, PreviewItemClick);
                gridTemplates.ContextMenuStrip.Items.Add("Email Subject", null, EmailSubjectItemClick);

            }
        }

        
        /// <summary>
        /// Previews the template of the selected row; the index goes straight into _templateRecords
        /// with no range check.
        /// </summary>
        private void PreviewItemClick(object sender, EventArgs e)
        {
            Template     template = _templateRecords[gridTemplates.SelectedIndex].Template;
            ShowPreview(template);
            
        }

        
        /// <summary>
        /// Opens TemplateCustomName for the selected template's ID; the Email Subject column shows
        /// the meta attribute named TemplateCustomName stored for that same ID.
        /// </summary>
        private void EmailSubjectItemClick(object sender, EventArgs e)
        {
            Template template = _templateRecords[gridTemplates.SelectedIndex].Template;
            TemplateCustomName.ShowCustomTemplateName(FormParent, template.ID);

        }
        /// <summary>
        /// With no selection, Check Out, Check In, Delete and Set as Default are all turned off.
        /// With a selection, the first three are enabled only for non-built-in templates, and Set
        /// as Default is left to its data binding.
        /// </summary>
        private void GridTemplatesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!gridTemplates.HasSelectedRows)
                toolbarTemplates.CheckOutEnabled = toolbarTemplates.CheckInEnabled = toolbarTemplates.DeleteEnabled = toolbarTemplates.SetAsDefaultEnabled = false;
            else
                toolbarTemplates.CheckOutEnabled = toolbarTemplates.CheckInEnabled = toolbarTemplates.DeleteEnabled = !_templateRecords[gridTemplates.SelectedIndex].IsBuiltin;
        }
        #endregion

        /// <summary>
        /// Hidden from designer serialization, so the designer never writes an assignment that
        /// would call AddBindings and contact the server.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	    public TemplateType TemplateType { get { return _templateType; }
	                                       // Setting the property is the panel's load step: it
	                                       // reloads from the server through AddBindings even when
	                                       // the value is unchanged.
	                                       set { AddBindings( value ); } }

		#region Event Handlers

		/// <summary>
		/// Duplicate the template currently selected in the grid. The returned
		/// copy becomes the current selection and is assigned a new name of
		/// 'Copy of [orig name]'.
		/// </summary>
		private void BtnDuplicateClick( object sender, EventArgs e )
		{
            // A template named Invoice gets 'Copy of Invoice' as its suggested name.
            Template template = _templateRecords[gridTemplates.SelectedIndex].Template;
            string defaultname = "Copy of " + template.Name;

            // Both are declared outside the loop so that, after the loop ends, result holds the
            // last name that passed validation.
            bool nameValid = false;
            InputBoxResult result = null;
            // The prompt repeats until the name passes validation or the user cancels.
            while (!nameValid)
            {
                result = XInputBox.Show(
                    this,
                    "Please enter a name for the new template",
                    "Duplicate Template",
                    defaultname);
                // Cancel leaves the collection untouched and saves nothing.
                if (!result.OK) return;

                // Validate template name
                nameValid = ValidateTemplateName(result);
            }
            // The name is passed exactly as typed, including any outer spaces that validation
            // ignored when comparing.
            _templateCollection.DuplicateTemplate(template, result.Text);

			// Persist changes.
			_templateCollection.Save();
            // Reloading from the server makes the new copy appear as its own row.
            AddBindings(_templateType);
		}

        /// <summary>
        /// Shows an error and returns false for the first rule broken: a length over 100, any
        /// invalid file-name character, or a name equal to an existing template's name once both
        /// are trimmed and lower-cased.
        /// </summary>
        private bool ValidateTemplateName(InputBoxResult result)
        {
            // Validate name length < 100
            if (result.Text.Length > 100)
            {
                // Reached only for 101 or more characters; a name of exactly 100 characters
                // passes.
                PmsForm.ShowError(this, "Invalid template name",
                    "Template name must be less than 100 characters.  Please shorten it.");
                return false;
            }

            // Check for invalid file name chars
            char[] badCharsList = Path.GetInvalidFileNameChars();
            // Every offending character is collected, each followed by a space, in the order
            // Path.GetInvalidFileNameChars returns them; for 'a/b' the list is '/ '.
            StringBuilder badChars = new StringBuilder();
            foreach (char c in badCharsList)
                if (result.Text.IndexOf(c) >= 0)
                    badChars.Append(c + " ");
            if (badChars.Length > 0)
            {
                PmsForm.ShowError(this, "Invalid template name",
                    "The template name '" + result.Text + "' contains the "
                        + "Illegal character(s) '" + badChars + "'.");
                return false;
            }

            //Template name cannot be repeated
            TemplateCollection templateCollection = TemplateCollection.Get(Session.State.Token, _templateType);
            // This collection is fetched anew from the server rather than taken from
            // _templateCollection, so the comparison uses the server's current templates of this
            // type.
            foreach (Template template in templateCollection)
            {
                // ' Invoice ' and 'invoice' collide because both sides are trimmed and lower-cased
                // before comparing.
                if (template.Name.Trim().ToLower().Equals(result.Text.Trim().ToLower()))
                {
                    PmsForm.ShowError(this, "Invalid template name",
                        "There is already a template called '" + template.Name.Trim() + " on the list. Please type a unique name for the new template.");
                    return false;
                }
            }
            return true;
        }

		/// <summary>
		/// Mark the currently selected template as the default.
		/// </summary>
		private void BtnSetAsDefaultClick( object sender, EventArgs e )
		{
			int currentTemplateIndex = gridTemplates.SelectedIndex;

			// Only the collection's DefaultCode changes; every record's IsDefault is rebuilt when
			// AddBindings runs below.
			_templateCollection.DefaultCode = _templateRecords[ currentTemplateIndex ].Template.Code;
            // Save's return value replaces the field, and AddBindings then fetches a fresh
            // collection from the server anyway.
            _templateCollection = (TemplateCollection)_templateCollection.Save();

            AddBindings(_templateType);
		}

        #region TaskTemplates

		/// <summary>
		/// Upload a new document template to the server.
		/// </summary>
		private void BtnCheckInClick( object sender, EventArgs e )
		{
		    // Replaces the selected template's content with a file the user picks; the suggested
		    // name is the file-safe template name plus the extension that EnableOpenOffice
		    // selects.
		    Template template = _templateRecords[gridTemplates.SelectedIndex].Template;
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            if (Session.State.Server.EnableOpenOffice)
            {
                openFileDialog1.FileName = WindowsFileSafeName(template.Name) + ".rtf";
                openFileDialog1.Filter 
                    = "Rich Text Format (*.rtf)|*.rtf";
            }
            else
            {
                openFileDialog1.FileName = WindowsFileSafeName(template.Name) + ".doc";
                openFileDialog1.Filter 
                    = "Microsoft Word Document Files (*.doc)|*.doc";
            }

            DialogResult result;
            // Only OK or Cancel ends the dialog loop; any other result shows the dialog again.
            do
            {
               result = openFileDialog1.ShowDialog();
               if (result==DialogResult.Cancel)
                   return;
            }
            while (result != DialogResult.OK);
            // Conversion and upload run inside FormParent's long GUI operation, which
            // TryCheckinTemplate starts.
            TryCheckinTemplate(openFileDialog1.FileName, template);

            GC.Collect();
		}

        /// <summary>
        /// Convert a windows name to a file system name by substitution any illegal characters in the name by underscore
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string WindowsFileSafeName(string name)
        {
            // Builds a character class of the control range U+0000 to U+001F plus the platform's
            // invalid file-name characters; control characters are stripped from that list first
            // because the range already covers them.
            string badCharsRegex = @"[\u0000-\u001f" + Regex.Replace(new string(Path.GetInvalidFileNameChars()), @"[\u0000-\u001F]", "") + "]";

            // Each matching character becomes an underscore, so 'Q1/Q2' turns into 'Q1_Q2'.
            return Regex.Replace(name, badCharsRegex, "_");
        }

        private void TryCheckinTemplate(string fname, Template template)
        {
            // The three temp files are created up front, and the finally block deletes all of them
            // on every exit, including the early returns in both store methods.
            FormParent.BeginLongGuiOperation(
                delegate
                {
                    string rtfFile = Path.GetTempFileName();
                    string docFile = Path.GetTempFileName();
                    string htmlFile = Path.GetTempFileName();

                    try
                    {
                        if (Session.State.Server.EnableOpenOffice)
                        {
                            StoreOpenOfficeTemplates(fname, template, rtfFile, docFile, htmlFile);
                        }
                        else
                        {
                            StoreWordTemplates(fname, template, docFile, rtfFile, htmlFile);
                        }
                    }
                    catch (OutOfMemoryException oome)
                    {
                        GC.Collect(); // Not actually sure how much this helps, but it might.
                        Log.Error("Not enough memory to process the template!", oome);
                        MessageBox.Show(FormParent, "Sorry, this template cannot be checked in right now because your computer does not have enough free memory. The memory might be used by other programs. Please restart your computer, close any unnecessary applications, and try again. Please also make sure that your template does not have too many embedded photos or maps.");
                        return;
                    }
                    catch (Exception ex1)
                    {
                        // Any exception other than OutOfMemoryException reaches this handler,
                        // including the OO detection failure and errors from the RTF branch, and
                        // gets this same message.
                        Log.Error("User tried to read .doc template but failed.", ex1);
                        MessageBox.Show(FormParent, "Could not read .doc file.  Please ensure that it is an actual .doc file and that it is no longer open in Microsoft Word");
                        return;
                    }
                    finally
                    {
                        HtmlDocument.Delete(rtfFile);
                        HtmlDocument.Delete(docFile);
                        HtmlDocument.Delete(htmlFile);
                        GC.Collect();
                    }
                }
            );
        }
        /// <summary>
        /// Word path: the picked .doc is zipped and hashed, and if the SHA-1 hex equals
        /// template.Hash the method returns with no message. Otherwise a copy is cleaned, opened
        /// through WordApplication and saved as RTF and HTML. The zipped original, zipped RTF and
        /// zipped HTML then go to UpgradeTemplate in that order before Save and reload.
        /// </summary>
        private void StoreWordTemplates(string fname, Template template, string docFile, string rtfFile, string htmlFile)
        {
            byte[] strbin = Lib.ReadBinaryFile(fname);
            Log.Debug("Submitted template '" + fname + "', file size: " + strbin.Length);

            // The zipped original serves both as the hash input and as the first content argument
            // to UpgradeTemplate.
            byte[] data = Template.ZipArchive.ZipSerialize(strbin);
            SHA1CryptoServiceProvider hasher = new SHA1CryptoServiceProvider();
            if (Str.BytesToHexString(hasher.ComputeHash(data)) == template.Hash)
            {
                // silently exit if they are both the same
                return;
            }

            // The cleaner and Word work on the docFile copy, not on the file the user picked.
            Lib.WriteBinaryFile(docFile, strbin);

            // Prevent aliasing problems in 2005 code:
            GC.Collect();

            ReportCleaner.Clean(docFile);

            // Prevent aliasing problems in 2005 code:
            GC.Collect();

            ReportUtils.WordApplication wordApp = new ReportUtils.WordApplication();
            try
            {
                wordApp.Open(docFile, true, true);
                wordApp.SaveAsRtf(rtfFile);
                wordApp.SaveAsHtml(htmlFile);
                wordApp.Close();
            
                // Prevent ObjectHdl Aliasing Problems
                GC.Collect();

                byte[] rtfdoc = Lib.ReadBinaryFile(rtfFile);
                Log.Debug("Raw RTF size: " + rtfdoc.Length);
                byte[] zippedRtfdoc = Template.ZipArchive.ZipSerialize(rtfdoc);

                // Prevent ObjectHdl Aliasing Problems
                GC.Collect();

                Log.Debug("Compressed RTF size: " + zippedRtfdoc.Length);
                // The limit applies to the zipped RTF, not to the .doc; a zipped RTF of 6,000,000
                // bytes is over 5,242,880 and is refused before anything is uploaded.
                if (zippedRtfdoc.Length > MaxAllowedSizeOfCompressedTemplate)
                {
                    Log.Debug("Rejecting the templated because the compressed RTF size is bigger than " + zippedRtfdoc.Length + " bytes.");
                    // Close is tried again with any error ignored; the finally block still
                    // disposes the wrapper after this return.
                    try { wordApp.Close(); }
                    catch { }
                    FormParent.Focus();
                    MessageBox.Show(FormParent, "Sorry, this template cannot be checked in right now because it's bigger than the maximum allowed size. Please reduce the size of your Word document and try again. If you embedded photos or maps into this template, please consider reducing the number of images and/or using smaller images.");
                    return;
                }

                // The HTML export is read as Windows-1252 text into an HtmlDocument, and that
                // object, not raw file bytes, is what gets zipped.
                HtmlDocument htmldoc = new HtmlDocument(Encoding.GetEncoding("Windows-1252"),htmlFile);
                byte[] zippedHtmldoc = Template.ZipArchive.ZipSerialize(htmldoc);

                // Prevent ObjectHdl Aliasing Problems
                GC.Collect();
            
                // Only failures in upgrade, save or reload are caught here; conversion errors
                // above propagate to TryCheckinTemplate's handlers.
                try
                {
                    _templateCollection.UpgradeTemplate( template, data, zippedRtfdoc, zippedHtmldoc );

                    // Save template collection to server.
                    _templateCollection.Save();

                    // Update grid:
                    AddBindings(_templateType);
                }
                catch (Exception ex2)
                {
                    Log.Error("User tried to read .doc template but there was an internal error after doing all the data format conversions.", ex2);
                    try { wordApp.Close(); }
                    catch { }
                    FormParent.Focus();
                    MessageBox.Show(FormParent, "There was an unexpected error checking in the template.");
                }
            }
            finally
            {
                // Disposes the Word wrapper on every exit from the try, including the size-limit
                // return and caught upload errors.
                if (wordApp != null) wordApp.Dispose();
            }

        }

        /// <summary>
        /// RTF path: without a detected OO installation it throws, and TryCheckinTemplate reports
        /// that through its general handler. Otherwise the picked RTF is zipped, hashed and
        /// size-checked as is, then exported to .doc and HTML. UpgradeTemplate receives the zipped
        /// .doc, zipped RTF and zipped HTML in the same argument order as the Word path.
        /// </summary>
        private void StoreOpenOfficeTemplates(string fname, Template template, string rtfFile, string docFile, string htmlFile)
        {
            if (!ReportUtils.OpenOfficeDetection.DetectedInstallation())
            {
                throw new ReportUtils.OpenOfficeDetection.OpenOfficeException();
            }

            byte[] strbin = Lib.ReadBinaryFile(fname);
            Log.Debug("Raw RTF size: " + strbin.Length);
            byte[] data = Template.ZipArchive.ZipSerialize(strbin);
            SHA1CryptoServiceProvider hasher = new SHA1CryptoServiceProvider();
            if (Str.BytesToHexString(hasher.ComputeHash(data)) == template.Hash)
            {
                // silently exit if they are both the same
                return;
            }

            Log.Debug("Compressed RTF size: " + data.Length);
            // Here the limit is checked before any export runs, since data already holds the
            // zipped RTF.
            if (data.Length > MaxAllowedSizeOfCompressedTemplate)
            {
                FormParent.Focus();
                MessageBox.Show(FormParent, "Sorry, this template cannot be checked in right now because it's bigger than the maximum allowed size. Please reduce the size of your Word document and try again. If you embedded photos or maps into this template, please consider reducing the number of images and/or using smaller images.");
                return;
            }

            Lib.WriteBinaryFile(rtfFile, strbin);

            GC.Collect();

            // Both exports read the rtfFile copy written above, not the user's file.
            EmbeddedOO.Helpers.Exporter(rtfFile, docFile, EmbeddedOO.Helpers.ExportFormat.Doc);
            EmbeddedOO.Helpers.Exporter(rtfFile, htmlFile, EmbeddedOO.Helpers.ExportFormat.Html);

            byte[] worddoc = Lib.ReadBinaryFile(docFile);
            Log.Debug("Submitted template '" + docFile + "', file size: " + worddoc.Length);
            byte[] zippedWorddoc = Template.ZipArchive.ZipSerialize(worddoc);
            HtmlDocument htmldoc = new HtmlDocument(Encoding.GetEncoding("Windows-1252"), htmlFile);
            byte[] zippedHtmldoc = Template.ZipArchive.ZipSerialize(htmldoc);

            GC.Collect();

            try
            {
                _templateCollection.UpgradeTemplate(template, zippedWorddoc, data, zippedHtmldoc);

                // Save template collection to server.
                _templateCollection.Save();

                // Update grid:
                AddBindings(_templateType);
            }
            catch (Exception ex2)
            {
                Log.Error("User tried to read .rtf template but there was an internal error after doing all the data format conversions.", ex2);
                FormParent.Focus();
                MessageBox.Show(FormParent, "There was an unexpected error checking in the template.");
            }
        }

		/// <summary>
		/// Download a template to disk and open it for editing.
		/// </summary>
		private void BtnCheckOutClick( object sender, EventArgs e )
		{
			// Writes the template's Rtf-format data to a chosen file and opens it for editing; the
			// mode changes only the suggested extension and which application opens the file, not
			// the bytes written.
			Template template = _templateRecords[ gridTemplates.SelectedIndex ].Template;

		    SaveFileDialog saveFileDialog = new SaveFileDialog();
            if (Session.State.Server.EnableOpenOffice)
            {
                saveFileDialog.FileName = WindowsFileSafeName(template.Name) + ".rtf";
                saveFileDialog.Filter
                    = "Rich Text Format (*.rtf)|*.rtf";
            }
            else
            {
                saveFileDialog.FileName = WindowsFileSafeName(template.Name) + ".doc";
                saveFileDialog.Filter
                    = "Microsoft Word Document Files (*.doc)|*.doc";
            }
		    // Appends the filter's extension when the user types a name without one.
		    saveFileDialog.AddExtension = true;
            
            // The unzipped bytes are kept across retries, so a failed write repeats only the write
            // and open, not the download and unzip.
            byte[] doc = null;
            // The loop ends only on Cancel or after a successful write and open; every caught
            // failure shows the dialog again.
            while (true)
            {
                DialogResult result = saveFileDialog.ShowDialog();
                if (result == DialogResult.Cancel) return;
                if (result == DialogResult.OK) 
                {
                    try
                    {
                        if (doc == null)
                        {
                            doc = (byte[])Template.ZipArchive.ZipDeserialize(
                                template.GetFormatData(TemplateFormat.Rtf));
                        }
                        Lib.WriteBinaryFile(saveFileDialog.FileName, doc);
                        if (Session.State.Server.EnableOpenOffice)
                        {
                            if (!ReportUtils.OpenOfficeDetection.DetectedInstallation())
                            {
                                throw new ReportUtils.OpenOfficeDetection.OpenOfficeException();
                            }
                            EmbeddedOO.Helpers.OpenFile(saveFileDialog.FileName);
                        }
                        else
                        {
                            // The document is left open in Word for the user to edit; the check-in
                            // path later reads the file the user saves.
                            ReportUtils.WordApplication wordApp = new ReportUtils.WordApplication();
                            wordApp.Open(saveFileDialog.FileName, false, true);
                        }                        
                    }
                    catch (IOException ex1)
                    {
                        Log.Error("User tried to write document template but failed.", ex1);
                        MessageBox.Show(String.Format("Could not write to file.  Perhaps it is already opened by another application (such as {0})?",
                            Session.State.Server.EnableOpenOffice ? "OpenOffice" : "Microsoft Word"));
                        // Reopens the save dialog so the user can pick another path or close the
                        // file that blocks the write.
                        continue;
                    }
                    catch (Exception ex2)
                    {
                        Log.Error("User tried to write document template but failed.", ex2);
                        MessageBox.Show(String.Format("The template could not be checked out. This may be because {0} is not installed on your computer, or is not working properly",
                            Session.State.Server.EnableOpenOffice ? "OpenOffice" : "Microsoft Word"));
                        // Any other failure, such as a missing OO installation, also reopens the
                        // dialog rather than ending the checkout.
                        continue;
                    }
                    break;
                }
            }
		}

		/// <summary>
		/// Delete the template currently selected in the grid by archiving all of its revisions.
		/// </summary>
		private void BtnDeleteClick( object sender, EventArgs e )
		{
			// Fetches the collection for the selected template's type and name, marks every
			// template in it Deleted, and saves once; the user is not asked to confirm.
			Template template = _templateRecords[ gridTemplates.SelectedIndex ].Template;

            TemplateCollection templates = TemplateCollection.Get(Session.State.Token, template.Type, template.Name);
            foreach (Template t in templates)
				t.Status = Status.Deleted; // Mark all revisions with this name 'Archived' (aka deleted in this context).

			templates.Save();
            // Reloading drops the deleted template's row, because only active revisions are
            // listed.
            AddBindings(_templateType);
		}

		/// <summary>
		/// Only clicks on the Preview link in a data row open a preview; header clicks arrive with
		/// RowIndex -1 and are ignored.
		/// </summary>
		private void GridTemplatesCellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex != colLinkPreview.Index || e.RowIndex < 0)
			{
				return;
			}
			
			// The record comes from SelectedIndex rather than e.RowIndex; with full-row selection
			// a click selects the clicked row.
			Template template = _templateRecords[gridTemplates.SelectedIndex].Template;
            ShowPreview(template);
		}

        /// <summary>
        /// Creates the report type mapped to the current TemplateType through its parameterless
        /// constructor and asks it for a sample of the template, passing the type as the only
        /// argument. Every failure shows the same message, including a type with no mapping, which
        /// throws KeyNotFoundException at the lookup.
        /// </summary>
        private void ShowPreview(Template template)
        {
            try
            {
                Type previewType = _previewType[_templateType];
                IPreviewReport report = (IPreviewReport)Activator.CreateInstance(previewType);
                report.GenerateSample(template,new object[]{_templateType});
            }
            catch (Exception)
            {
                MessageBox.Show("Preview for this report is not available, maybe the are no stored records to generate the report");
            }
        }

		/// <summary>
		/// Double-click a row to edit its email subject.
		/// </summary>
		private void GridTemplatesCellDoubleClick( object sender, DataGridViewCellEventArgs e )
		{
			// A double-click on any data row opens the email subject dialog, and this path works
			// even for types that have no context menu item for it.
			if( e.RowIndex >= 0 )
			{
                EmailSubjectItemClick(sender, e);
			}
		}

		#endregion

        /// <summary>
        /// Supplies the Email Subject column's text each time a cell is formatted, from the
        /// TemplateCustomName meta attribute of the row's template ID; if none exists, the cell
        /// keeps its empty value.
        /// </summary>
        private void GridTemplatesCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Only the second test limits the index; with three records, row 3 fails it and is
            // left untouched.
            if (e.ColumnIndex == this.CName.Index && e.RowIndex <= _templateRecords.Count && _templateRecords.Count > e.RowIndex)
            {
                Template template = _templateRecords[e.RowIndex].Template;
                MetaAttribute ma = MetaAttribute.Get(template.ID, MetaCategory.TemplateBlob.ToString(), "TemplateCustomName");
                if (ma != null)
                    e.Value = ma.StringValue;
            }
        }
        #endregion
    }
}
