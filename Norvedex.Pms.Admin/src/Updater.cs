/*
 * Hosts a fixed-size admin dialog whose links run one troubleshooting action each against the
 * property-manager server and its database, plus a static update routine that can run without the
 * dialog. The update path goes UpdateMelleRixPropertyManagerService → ActuallyPerformUpdate (stop
 * service, force session setup, version check, move files, apply schema updates) → RestartService,
 * and each step reports through SetCurrentStatus to both update monitors. Database access depends
 * on Db.Instance and Session.State, which InitializeSessionState sets once per process; the static
 * StateInitialized flag skips later calls unless forced. Updater_Load runs that setup, so handlers
 * that skip the call rely on it having run. The two timeout controls read their values from
 * Session.State.Server, save edits as server-settings meta attributes, then refresh the server
 * object and redisplay.
 */
using System;
using System.IO;
using System.Threading;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UpdateHelper;

using IO = System.IO;
using TC = System.Configuration;
using TE = System.Threading;
using TH = System.Threading;
using TR = System.Reflection;
using TT = System.Text;
using UpdateStatus = Norvedex.Pms.UpdateHelper.UpdateStatus;

namespace Norvedex.Pms.Admin
{
  /// <summary>
  /// The instance side is the dialog; the static members hold the update routine and session setup,
  /// which share state with every Updater in the process.
  /// </summary>
  public class Updater : XForm
  {
    #region Windows Forms Designer generated code

    /// <summary>
    /// InitializeComponent never assigns this, so it stays null unless something else sets it.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private XTableLayoutPanel tblLayout;
    private XLabel lblInstructions;
    private XLinkLabel linkRestartService;
    private XLinkLabel linkUpdateDb;
    private XLinkLabel linkAdjustMemory;
    private XLinkLabel linkDataAdmin;
    private XLinkLabel linkFirewallClose;
    private XLinkLabel linkFirewallOpen;
    private XLinkLabel linkServiceDependencies;
    private XButton btnClose;
    private XLabel xLabelPortalTimeout;
    private XLabel xLabelReportTimeout;
    private Panel panelPortalTimeout;
    private Panel panelReportTimeout;
    private Label lblCurrentPortalTimeout;
    private Label lblCurrentReportTimeout;
    /// <summary>
    /// Items are whole minutes as strings; the change handler turns the selection into milliseconds
    /// before saving.
    /// </summary>
    private ComboBox cboPortalTimeout;
    private XLinkLabel linkReadCommitSnapshot;
    private XLinkLabel linkLineItemCancel;
    private XLinkLabel linkUpdateConnectionString;
    /// <summary>
    /// Holds the report timeout in seconds; it is saved only when the Validated event fires, after
    /// focus leaves the box.
    /// </summary>
    private TextBox tbReportTimeout;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) 
    {
      // Because components is never assigned in InitializeComponent, the null check is what keeps
      // Dispose from throwing here.
      if (disposing && components != null) 
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Code for auto-generated Windows Forms Designer

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() 
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Updater));
      this.tblLayout = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.linkFirewallClose = new Norvedex.Common.UI.Win.XLinkLabel();
      this.linkFirewallOpen = new Norvedex.Common.UI.Win.XLinkLabel();
      this.lblInstructions = new Norvedex.Common.UI.Win.XLabel();
      this.linkUpdateDb = new Norvedex.Common.UI.Win.XLinkLabel();
      this.linkRestartService = new Norvedex.Common.UI.Win.XLinkLabel();
      this.linkAdjustMemory = new Norvedex.Common.UI.Win.XLinkLabel();
      this.linkDataAdmin = new Norvedex.Common.UI.Win.XLinkLabel();
      this.linkServiceDependencies = new Norvedex.Common.UI.Win.XLinkLabel();
      this.linkReadCommitSnapshot = new Norvedex.Common.UI.Win.XLinkLabel();
      this.panelPortalTimeout = new System.Windows.Forms.Panel();
      this.cboPortalTimeout = new System.Windows.Forms.ComboBox();
      this.lblCurrentPortalTimeout = new System.Windows.Forms.Label();
      this.xLabelPortalTimeout = new Norvedex.Common.UI.Win.XLabel();
      this.panelReportTimeout = new System.Windows.Forms.Panel();
      this.tbReportTimeout = new System.Windows.Forms.TextBox();
      this.lblCurrentReportTimeout = new System.Windows.Forms.Label();
      this.xLabelReportTimeout = new Norvedex.Common.UI.Win.XLabel();
      this.linkLineItemCancel = new Norvedex.Common.UI.Win.XLinkLabel();
      this.linkUpdateConnectionString = new Norvedex.Common.UI.Win.XLinkLabel();
      this.btnClose = new Norvedex.Common.UI.Win.XButton();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.tblLayout.SuspendLayout();
      this.panelPortalTimeout.SuspendLayout();
      this.panelReportTimeout.SuspendLayout();
      this.SuspendLayout();
      // 
      // tblLayout
      // 
      this.tblLayout.AutoSize = true;
      this.tblLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tblLayout.ColumnCount = 1;
      this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tblLayout.Controls.Add(this.linkFirewallClose, 0, 8);
      this.tblLayout.Controls.Add(this.linkFirewallOpen, 0, 7);
      this.tblLayout.Controls.Add(this.lblInstructions, 0, 0);
      this.tblLayout.Controls.Add(this.linkUpdateDb, 0, 2);
      this.tblLayout.Controls.Add(this.linkRestartService, 0, 1);
      this.tblLayout.Controls.Add(this.linkAdjustMemory, 0, 3);
      this.tblLayout.Controls.Add(this.linkDataAdmin, 0, 6);
      this.tblLayout.Controls.Add(this.linkServiceDependencies, 0, 9);
      this.tblLayout.Controls.Add(this.linkReadCommitSnapshot, 0, 16);
      this.tblLayout.Controls.Add(this.panelPortalTimeout, 0, 18);
      this.tblLayout.Controls.Add(this.panelReportTimeout, 0, 18);
      this.tblLayout.Controls.Add(this.linkLineItemCancel, 0, 17);
      this.tblLayout.Controls.Add(this.linkUpdateConnectionString, 0, 5);
      this.tblLayout.Controls.Add(this.btnClose, 0, 20);
      this.tblLayout.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tblLayout.Location = new System.Drawing.Point(8, 5);
      this.tblLayout.Margin = new System.Windows.Forms.Padding(0);
      this.tblLayout.Name = "tblLayout";
      this.tblLayout.RowCount = 20;
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 47F));
      this.tblLayout.Size = new System.Drawing.Size(322, 454);
      this.tblLayout.TabIndex = 1;
      this.tblLayout.Paint += new System.Windows.Forms.PaintEventHandler(this.tblLayout_Paint);
      // 
      // linkFirewallClose
      // 
      this.linkFirewallClose.AutoSize = true;
      this.linkFirewallClose.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
      this.linkFirewallClose.Location = new System.Drawing.Point(0, 208);
      this.linkFirewallClose.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.linkFirewallClose.Name = "linkFirewallClose";
      this.linkFirewallClose.Size = new System.Drawing.Size(216, 17);
      this.linkFirewallClose.TabIndex = 14;
      this.linkFirewallClose.TabStop = true;
      this.linkFirewallClose.Text = "Click here to close Windows Firewall ports";
      this.linkFirewallClose.UseCompatibleTextRendering = true;
      this.linkFirewallClose.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkFirewallClose_LinkClicked);
      // 
      // linkFirewallOpen
      // 
      this.linkFirewallOpen.AutoSize = true;
      this.linkFirewallOpen.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
      this.linkFirewallOpen.Location = new System.Drawing.Point(0, 183);
      this.linkFirewallOpen.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.linkFirewallOpen.Name = "linkFirewallOpen";
      this.linkFirewallOpen.Size = new System.Drawing.Size(215, 17);
      this.linkFirewallOpen.TabIndex = 13;
      this.linkFirewallOpen.TabStop = true;
      this.linkFirewallOpen.Text = "Click here to open Windows Firewall ports";
      this.linkFirewallOpen.UseCompatibleTextRendering = true;
      this.linkFirewallOpen.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkFirewallOpen_LinkClicked);
      // 
      // lblInstructions
      // 
      this.lblInstructions.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.lblInstructions.AutoSize = true;
      this.lblInstructions.Location = new System.Drawing.Point(0, 4);
      this.lblInstructions.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.lblInstructions.Name = "lblInstructions";
      this.lblInstructions.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
      this.lblInstructions.Size = new System.Drawing.Size(317, 47);
      this.lblInstructions.TabIndex = 6;
      this.lblInstructions.Text = "This is an administrative tool for troubleshooting MelleRix GT.  You should onl" +
          "y use this tool with the assistance of a MelleRix support specialist.";
      this.lblInstructions.UseMnemonic = false;
      this.lblInstructions.UseTransparentPainting = false;
      // 
      // linkUpdateDb
      // 
      this.linkUpdateDb.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.linkUpdateDb.AutoSize = true;
      this.linkUpdateDb.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
      this.linkUpdateDb.Location = new System.Drawing.Point(0, 84);
      this.linkUpdateDb.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.linkUpdateDb.Name = "linkUpdateDb";
      this.linkUpdateDb.Size = new System.Drawing.Size(216, 17);
      this.linkUpdateDb.TabIndex = 9;
      this.linkUpdateDb.TabStop = true;
      this.linkUpdateDb.Text = "Click here to update the database schema";
      this.linkUpdateDb.UseCompatibleTextRendering = true;
      this.linkUpdateDb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkUpdateDb_LinkClicked);
      // 
      // linkRestartService
      // 
      this.linkRestartService.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.linkRestartService.AutoSize = true;
      this.linkRestartService.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
      this.linkRestartService.Location = new System.Drawing.Point(0, 59);
      this.linkRestartService.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.linkRestartService.Name = "linkRestartService";
      this.linkRestartService.Size = new System.Drawing.Size(311, 17);
      this.linkRestartService.TabIndex = 2;
      this.linkRestartService.TabStop = true;
      this.linkRestartService.Text = "Click here to restart the MelleRix Property Manager server";
      this.linkRestartService.UseCompatibleTextRendering = true;
      this.linkRestartService.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRestartService_LinkClicked);
      // 
      // linkAdjustMemory
      // 
      this.linkAdjustMemory.AutoSize = true;
      this.linkAdjustMemory.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
      this.linkAdjustMemory.Location = new System.Drawing.Point(0, 109);
      this.linkAdjustMemory.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.linkAdjustMemory.Name = "linkAdjustMemory";
      this.linkAdjustMemory.Size = new System.Drawing.Size(261, 17);
      this.linkAdjustMemory.TabIndex = 10;
      this.linkAdjustMemory.TabStop = true;
      this.linkAdjustMemory.Text = "Click here to configure database memory utilization";
      this.linkAdjustMemory.UseCompatibleTextRendering = true;
      this.linkAdjustMemory.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAdjustMemory_LinkClicked);
      // 
      // linkDataAdmin
      // 
      this.linkDataAdmin.AutoSize = true;
      this.linkDataAdmin.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
      this.linkDataAdmin.Location = new System.Drawing.Point(0, 158);
      this.linkDataAdmin.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.linkDataAdmin.Name = "linkDataAdmin";
      this.linkDataAdmin.Size = new System.Drawing.Size(208, 17);
      this.linkDataAdmin.TabIndex = 12;
      this.linkDataAdmin.TabStop = true;
      this.linkDataAdmin.Text = "Click here to run data management tools";
      this.linkDataAdmin.UseCompatibleTextRendering = true;
      this.linkDataAdmin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDataAdmin_LinkClicked);
      // 
      // linkServiceDependencies
      // 
      this.linkServiceDependencies.AutoSize = true;
      this.linkServiceDependencies.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
      this.linkServiceDependencies.Location = new System.Drawing.Point(0, 233);
      this.linkServiceDependencies.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.linkServiceDependencies.Name = "linkServiceDependencies";
      this.linkServiceDependencies.Size = new System.Drawing.Size(274, 17);
      this.linkServiceDependencies.TabIndex = 15;
      this.linkServiceDependencies.TabStop = true;
      this.linkServiceDependencies.Text = "Click here to delay service autostart via dependencies";
      this.linkServiceDependencies.UseCompatibleTextRendering = true;
      this.linkServiceDependencies.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkServiceDependencies_LinkClicked);
      // 
      // linkReadCommitSnapshot
      // 
      this.linkReadCommitSnapshot.AutoSize = true;
      this.linkReadCommitSnapshot.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
      this.linkReadCommitSnapshot.Location = new System.Drawing.Point(0, 258);
      this.linkReadCommitSnapshot.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.linkReadCommitSnapshot.Name = "linkReadCommitSnapshot";
      this.linkReadCommitSnapshot.Size = new System.Drawing.Size(221, 17);
      this.linkReadCommitSnapshot.TabIndex = 22;
      this.linkReadCommitSnapshot.TabStop = true;
      this.linkReadCommitSnapshot.Text = "Click here to enable ReadCommitSnapshot";
      this.linkReadCommitSnapshot.UseCompatibleTextRendering = true;
      this.linkReadCommitSnapshot.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkReadCommitSnapshot_LinkClicked);
      // 
      // panelPortalTimeout
      // 
      this.panelPortalTimeout.Controls.Add(this.cboPortalTimeout);
      this.panelPortalTimeout.Controls.Add(this.lblCurrentPortalTimeout);
      this.panelPortalTimeout.Controls.Add(this.xLabelPortalTimeout);
      this.panelPortalTimeout.Location = new System.Drawing.Point(3, 314);
      this.panelPortalTimeout.Name = "panelPortalTimeout";
      this.panelPortalTimeout.Size = new System.Drawing.Size(314, 34);
      this.panelPortalTimeout.TabIndex = 21;
      // 
      // cboPortalTimeout
      // 
      this.cboPortalTimeout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboPortalTimeout.FormatString = "N0";
      this.cboPortalTimeout.FormattingEnabled = true;
      this.cboPortalTimeout.Items.AddRange(new object[] {
            "2",
            "5",
            "10",
            "15",
            "20",
            "30"});
      this.cboPortalTimeout.Location = new System.Drawing.Point(163, 3);
      this.cboPortalTimeout.Name = "cboPortalTimeout";
      this.cboPortalTimeout.Size = new System.Drawing.Size(42, 21);
      this.cboPortalTimeout.TabIndex = 22;
      this.ruleValidationProvider.SetValidateRules(this.cboPortalTimeout, true);
      this.cboPortalTimeout.SelectedIndexChanged += new System.EventHandler(this.cboPortalTimeout_SelectedIndexChanged);
      // 
      // lblCurrentPortalTimeout
      // 
      this.lblCurrentPortalTimeout.AutoSize = true;
      this.lblCurrentPortalTimeout.Location = new System.Drawing.Point(214, 7);
      this.lblCurrentPortalTimeout.Name = "lblCurrentPortalTimeout";
      this.lblCurrentPortalTimeout.Size = new System.Drawing.Size(0, 13);
      this.lblCurrentPortalTimeout.TabIndex = 21;
      // 
      // xLabelPortalTimeout
      // 
      this.xLabelPortalTimeout.AutoSize = true;
      this.xLabelPortalTimeout.Location = new System.Drawing.Point(0, 6);
      this.xLabelPortalTimeout.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.xLabelPortalTimeout.Name = "xLabelPortalTimeout";
      this.xLabelPortalTimeout.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
      this.xLabelPortalTimeout.Size = new System.Drawing.Size(149, 21);
      this.xLabelPortalTimeout.TabIndex = 20;
      this.xLabelPortalTimeout.Text = "Portal Timeout value (minutes)";
      this.xLabelPortalTimeout.UseMnemonic = false;
      this.xLabelPortalTimeout.UseTransparentPainting = false;
      // 
      // panelReportTimeout
      // 
      this.panelReportTimeout.Controls.Add(this.tbReportTimeout);
      this.panelReportTimeout.Controls.Add(this.lblCurrentReportTimeout);
      this.panelReportTimeout.Controls.Add(this.xLabelReportTimeout);
      this.panelReportTimeout.Location = new System.Drawing.Point(3, 363);
      this.panelReportTimeout.Name = "panelReportTimeout";
      this.panelReportTimeout.Size = new System.Drawing.Size(314, 34);
      this.panelReportTimeout.TabIndex = 21;
      // 
      // tbReportTimeout
      // 
      this.tbReportTimeout.Location = new System.Drawing.Point(163, 3);
      this.tbReportTimeout.Name = "tbReportTimeout";
      this.tbReportTimeout.Size = new System.Drawing.Size(50, 20);
      this.tbReportTimeout.TabIndex = 23;
      this.ruleValidationProvider.SetValidateRules(this.tbReportTimeout, true);
      this.tbReportTimeout.Validated += new System.EventHandler(this.tbReportTimeout_Validated);
      // 
      // lblCurrentReportTimeout
      // 
      this.lblCurrentReportTimeout.AutoSize = true;
      this.lblCurrentReportTimeout.Location = new System.Drawing.Point(214, 7);
      this.lblCurrentReportTimeout.Name = "lblCurrentReportTimeout";
      this.lblCurrentReportTimeout.Size = new System.Drawing.Size(47, 13);
      this.lblCurrentReportTimeout.TabIndex = 21;
      this.lblCurrentReportTimeout.Text = "seconds";
      // 
      // xLabelReportTimeout
      // 
      this.xLabelReportTimeout.AutoSize = true;
      this.xLabelReportTimeout.Location = new System.Drawing.Point(0, 6);
      this.xLabelReportTimeout.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.xLabelReportTimeout.Name = "xLabelReportTimeout";
      this.xLabelReportTimeout.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
      this.xLabelReportTimeout.Size = new System.Drawing.Size(158, 21);
      this.xLabelReportTimeout.TabIndex = 20;
      this.xLabelReportTimeout.Text = "Report Timeout value (seconds)";
      this.xLabelReportTimeout.UseMnemonic = false;
      this.xLabelReportTimeout.UseTransparentPainting = false;
      // 
      // linkLineItemCancel
      // 
      this.linkLineItemCancel.AutoSize = true;
      this.linkLineItemCancel.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
      this.linkLineItemCancel.Location = new System.Drawing.Point(0, 285);
      this.linkLineItemCancel.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.linkLineItemCancel.Name = "linkLineItemCancel";
      this.linkLineItemCancel.Size = new System.Drawing.Size(183, 17);
      this.linkLineItemCancel.TabIndex = 23;
      this.linkLineItemCancel.TabStop = true;
      this.linkLineItemCancel.Text = "Click here to fix orphaned line items";
      this.linkLineItemCancel.UseCompatibleTextRendering = true;
      this.linkLineItemCancel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLineItemCancel_LinkClicked);
      // 
      // linkUpdateConnectionString
      // 
      this.linkUpdateConnectionString.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.linkUpdateConnectionString.AutoSize = true;
      this.linkUpdateConnectionString.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
      this.linkUpdateConnectionString.Location = new System.Drawing.Point(0, 134);
      this.linkUpdateConnectionString.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.linkUpdateConnectionString.Name = "linkUpdateConnectionString";
      this.linkUpdateConnectionString.Size = new System.Drawing.Size(247, 16);
      this.linkUpdateConnectionString.TabIndex = 24;
      this.linkUpdateConnectionString.TabStop = true;
      this.linkUpdateConnectionString.Text = "Click here to update database Connection String";
      this.linkUpdateConnectionString.UseCompatibleTextRendering = true;
      this.linkUpdateConnectionString.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkUpdateConnectionString_LinkClicked);
      // 
      // btnClose
      // 
      this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnClose.Location = new System.Drawing.Point(124, 423);
      this.btnClose.Margin = new System.Windows.Forms.Padding(3, 10, 3, 10);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(73, 23);
      this.btnClose.TabIndex = 8;
      this.btnClose.Text = "Close";
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // Updater
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(338, 468);
      this.Controls.Add(this.tblLayout);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Updater";
      this.Padding = new System.Windows.Forms.Padding(8, 5, 8, 9);
      this.controlPositionProvider.SetPersistLayout(this, true);
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
      this.Text = "MelleRix Admin";
      this.Load += new System.EventHandler(this.Updater_Load);
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.tblLayout.ResumeLayout(false);
      this.tblLayout.PerformLayout();
      this.panelPortalTimeout.ResumeLayout(false);
      this.panelPortalTimeout.PerformLayout();
      this.panelReportTimeout.ResumeLayout(false);
      this.panelReportTimeout.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
    #endregion

    public static bool TraceInitialized = false;
    /// <summary>
    /// Set to true only after the final Session.Initialize returns, so an exception during setup
    /// leaves it false and the next call tries again from the start.
    /// </summary>
    public static bool StateInitialized = false;

    private static TE.ThreadStart longOperation = null;
    private static TE.ThreadStart secondaryOperation = null;

    #region Constructor
    public Updater()
    {
      InitializeComponent();
    }
    #endregion

    #region Helpers

    /// <summary>
    /// Reflection yields the declaring type's name, "Updater", so the value follows the class if it
    /// is renamed.
    /// </summary>
    private static readonly string LogContext = TR.MethodInfo.GetCurrentMethod().DeclaringType.Name;

    /// <summary>
    /// Has no effect once logging is configured, which lets every handler and the update routine
    /// call it without checking first.
    /// </summary>
    private static void InitializeTrace()
    {
      if (!Log.IsInitialized) // In case we are running within another app
      {
        Program.ConfigureLogging();
      }

    }

    private static void InitializeSessionState(int pPortNumber)
    {
      // Passes false for the override, so once state is set this call returns without doing
      // anything.
      InitializeSessionState(pPortNumber, false);
    }

    /// <summary>
    /// Resolves a connection string in order: the application's configured string, then the server
    /// executable's config, then a hard-coded local SQL Express attach string. A string using
    /// |DataDirectory| may be pointed at a database file in the install root first. Db.Instance and
    /// the session are built from the final string, and only then is StateInitialized set.
    /// </summary>
    private static void InitializeSessionState(int pPortNumber, bool pForceInitializationOverride)
    {
      if (!StateInitialized || pForceInitializationOverride)
      {
        Log.Info("InitializeSessionState invoked");

        // When the admin config is missing and the server's config is also missing, no copy is
        // made and setup continues to the connection-string lookup.
        string appFilepath = IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CaldeNex.exe.config");

        if (!IO.File.Exists(appFilepath))
        {
          Log.Info("Admin config file not found");

          string sourceConfig = IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelleRixPropertyManager.exe.config");

          if (IO.File.Exists(sourceConfig))
            IO.File.Copy(sourceConfig, appFilepath);

          Log.Info("Copied PropertyManager config file to Admin config file...");
        }
        else
        {
          Log.Info("Admin config file already exists.");
        }

        // Get the connection string from the app config
        string connString = Db.GetConnectionStringForApplication("MelleRixPropertyManager");
        // OpenExeConfiguration takes the executable's path and reads the .config beside it, which
        // is why the exe path is the one checked and passed.
        string appconfig = IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelleRixPropertyManager.exe");

        if (connString == null)
        {
          if (IO.File.Exists(appconfig))
          {
            TC.Configuration config = TC.ConfigurationManager.OpenExeConfiguration(appconfig);
            connString = config.ConnectionStrings.ConnectionStrings["MelleRixPropertyManager.DatabaseConnectionString"].ConnectionString;
          }
          else
          {
            Log.Error(" CaldeNex can't find the configuration file");
          }
        }

        // Reached only when both the application lookup and the server config gave no string.
        if (connString == null)
          connString = "Data Source=.\\SQLEXPRESS;Initial Catalog=;AttachDBFileName=|DataDirectory|\\Mellerix.mdf;Persist Security Info=True;Integrated Security=true;";

        // Every value after '=' up to the next ';' is replaced, so keys stay visible while values
        // are hidden: "Data Source=.\SQLEXPRESS;Integrated Security=true" logs as "Data
        // Source=MASKED;Integrated Security=MASKED".
        String maskedConnString = TT.RegularExpressions.Regex.Replace(connString, "=[^;]*", "=MASKED");
        Log.Info("Found connection string: " + maskedConnString);


        // The base directory is stripped of the update subfolder path; when the admin runs from
        // that subfolder, dir becomes the install root, otherwise it is unchanged. BaseDirectory
        // ends with a separator, so replacing "|DataDirectory|\" with dir still yields a
        // well-formed file path.
        if (connString.Contains("|DataDirectory|\\"))
        {
          //this should case a new connection string to be returned
          //if this is the demo version or a backup of the production version

          //this should only occur for the demo and backup versions
          string dir = AppDomain.CurrentDomain.BaseDirectory.Replace(@"\AlriRixUpdates\AdminBase", "");
          string filepath = IO.Path.Combine(dir, "MelleRix.mdf");
          Log.Info("Testing if " + filepath + " exists...");

          if (IO.File.Exists(filepath))
          {
            Log.Info("Replacing connection string to the parent folder.");
            connString = connString.Replace("|DataDirectory|\\", dir);
          }


          Db.Instance = DbInstance.FromConnectionString(connString, false);
          Log.Info("Initializing the server session...");

          // This first attempt passes false as the second argument, and its result decides whether
          // the string is swapped for a fixed install-path file; either way the lines below build
          // the instance and initialize again.
          if (!Session.Initialize(pPortNumber, false))
          {
            //last-ditch effort to find a working connection string:
            connString = "Data Source=.\\SQLEXPRESS;Initial Catalog=;AttachDBFileName=C:\\Program Files\\Mellerix\\MelleRix GT\\System Files\\Mellerix.mdf;Persist Security Info=True;Integrated Security=true;";


          }


        }



        // Runs on every path and replaces any instance created in the branch above; this call's
        // return value is not checked.
        Db.Instance = DbInstance.FromConnectionString(connString, false);
        Log.Info("Initializing the server session...");
        Session.Initialize(pPortNumber, true);

        StateInitialized = true;

        Log.Info("InitializeSessionState is all done!");
      }
    }

    /// <summary>
    /// Only shows a message; no package is built.
    /// </summary>
    public static void CreateDemoPackage()
    {
      MessageBox.Show("The demo package functionality is only available in debug builds");
    }

    /// <summary>
    /// FileInfo.MoveTo fails when the destination already exists, so an existing target file is
    /// deleted first, retrying the delete as the comment below describes.
    /// </summary>
    private static void CarefulMoveFile(IO.FileInfo file, string targetFolder)
    {
      // Assuming that we're moving files into the bin folder, they might still be needed by the server process,
      // so we will try up to 30 times to move them with a one second wait in between if the file is in use. That will
      // give the server process about half a minute to shut down.

      string filepath = IO.Path.Combine(targetFolder, file.Name);

      int maxRetries = 30;
      for (int x = 0; x < maxRetries; x++)
      {
        if (IO.File.Exists(filepath))
        {
          try
          {
            IO.File.Delete(filepath);
          }
          catch (Exception ex)
          {
            // x starts at zero, so the first failed attempt is logged as attempt #0.
            Log.Warn("Attempt #" + x + " to delete '" + filepath + "' has failed. Let's wait a second and try again...", ex);
            TH.Thread.Sleep(TimeSpan.FromSeconds(1));

            Log.Info("Woke up from waiting");
            continue; // retry
          }

          // success
          break;
        }
        else
        {
          // The file must have been there when we were building the file list, but now it's gone for
          // some reason. Nothing we can really do about this, so just skip it.
          Log.Info("The file " + filepath + " has magically disappeared, so skipping it.");
          // Leaving the loop here only skips the delete; the file is still moved below.
          break;
        }
      }

      Log.Info("Moving file " + file.FullName + " to " + filepath);
      // Runs even when all 30 delete attempts failed; MoveTo then throws because the target still
      // exists, and the exception ends the update through the caller's catch.
      file.MoveTo(filepath);
      Log.Info("Moving completed.");
    }

    /// <summary>
    /// Its message is shown to the user verbatim, while any other exception type is reported with
    /// generic text and the full exception.
    /// </summary>
    private class InformativeException : Exception
    {
      public InformativeException(string information) : base(information) { }
    }

    /// <summary>
    /// The order matters: the service is stopped before files are moved so it does not hold them,
    /// and the version check runs before any file moves so a refused update leaves the install
    /// untouched. Percentages 2, 4, 6, 8 and 25 drive the progress display.
    /// </summary>
    private static void ActuallyPerformUpdate(string serverName, int portNumber)
    {
      // Step One -----------------------------------------------------------------------
      // Shutdown the service
      SetCurrentStatus(0, "1. Stopping the service...", 2);
      // If stopping throws, no later step runs and the caller's catch attempts a restart.
      Norvedex.Common.Lib.StopService("Mellerix Property Manager", 120);

      // Step Two -----------------------------------------------------------------------
      // Initialize the update registry
      SetCurrentStatus(0, "2. Initializing update module...", 4);

      // Forced so the session and Db.Instance are rebuilt even when an earlier call already set
      // StateInitialized.
      InitializeSessionState(portNumber, true);

      // Step Three -----------------------------------------------------------------------
      // Check whether the installed version can be updated
      SetCurrentStatus(0, "3. Checking whether the current version can be updated to this version...", 6);
      if (!DbUpdateRegistry.CanDatabaseBeUpdatedToCurrentSchema(Session.State.Token))
      {
        throw new InformativeException("Sorry, this update cannot be applied because it contains an older version of MelleRix GT than the currently installed version.");
      }

      // Both folders are derived from the admin tool's base directory. For a base of
      // "C:\App\AlriRixUpdates\AdminBase\", files are taken from "C:\App\AlriRixUpdates\" and moved into
      // "C:\App\". Only the top-level files are moved, and subfolders are not.
      string destinationFolder = AppDomain.CurrentDomain.BaseDirectory.Replace("\\AlriRixUpdates\\AdminBase", "");
      string sourceFolder = AppDomain.CurrentDomain.BaseDirectory.Replace("\\AdminBase", "");

      // Step Four -----------------------------------------------------------------------
      // Move the update files from the source directory to the target directory
      IO.DirectoryInfo files = new IO.DirectoryInfo(sourceFolder);
      SetCurrentStatus(0, "4. Moving files...", 8);

      // The listing is taken once; if a move throws, files before it are already in the
      // destination and the rest stay in the source.
      foreach (IO.FileInfo file in files.GetFiles())
      {
        CarefulMoveFile(file, destinationFolder);
      }

      // Step Five -----------------------------------------------------------------------
      // Apply database updates
      SetCurrentStatus(0, "5. Updating the database schema...", 25);

      // Schema updates run only after every file has moved.
      DbUpdateRegistry.ApplyUpdates(Session.State.Token);
    }

    /// <summary>
    /// Every exception is caught and reported as status text, so callers never see a restart
    /// failure; TimeoutException comes first because the general catch would otherwise absorb it.
    /// </summary>
    private static void RestartService()
    {
      try
      {
        Norvedex.Common.Lib.StartService("Mellerix Property Manager", 120, (string[]) null);
        SetCurrentStatus(0, "..OK");
      }
      catch (TimeoutException) { SetCurrentStatus(0, "Timeout restarting service"); }
      catch { SetCurrentStatus(0, "Error restarting service"); }
    }

    /// <summary>
    /// Performs a complete update of the database and files using a temporary directory
    /// </summary>
    public static void UpdateMelleRixPropertyManagerService(string serverName, int portNumber)
    {
      InitializeTrace();

      // The flag stays true until ActuallyPerformUpdate returns, so a failure at any step while
      // the service may be stopped triggers a restart in the catch; after that it is false, so a
      // later failure does not restart a second time.
      bool serviceShouldBeRestarted = true;
      bool updateWasSuccessful = false;

      try
      {
        ActuallyPerformUpdate(serverName, portNumber);

        // Since we succeeded, we don't need to restart here.
        serviceShouldBeRestarted = false;

        SetCurrentStatus(0, "7. Restarting the service...", 90);
        // RestartService reports its own failures and does not throw, so the lines after it run
        // whether or not the service started.
        RestartService();

        // We restarted successfully
        updateWasSuccessful = true;
      }
      catch (Exception ex)
      {
        SetCurrentStatus(0, "..failed.");

        // Start up the server anyway if we shut it down
        if (serviceShouldBeRestarted)
        {
          SetCurrentStatus(0, "Attempting to restart service...");
          RestartService();
        }

        // Specific cause ----------
        if (ex is InformativeException)
        {
          // Only InformativeException messages are shown alone; every other exception is shown
          // with its full text below the generic message.
          SetCurrentStatus(0, ex.Message);
        }
        else // General ----------
        {
          SetCurrentStatus(0, "An unexpected error has occurred. Please contact MelleRix support and provide the error information below." + Environment.NewLine + ex);
        }

        // Sits between the failure message and status 2, as the call near the end of the method
        // does for the final message.
        WaitForNextGetAndThenALittleMore();
        SetCurrentStatus(2, ""); // Error
      }

      if (updateWasSuccessful)
      {
        SetCurrentStatus(1, "..complete.", 100);
      }

      WaitForNextGetAndThenALittleMore(); // give the status window one more chance to get the message
      // Runs on both the success and failure paths; StateInitialized is not reset here.
      Session.Dispose();

      Log.Info("UpdateMelleRixPropertyManagerService " + (updateWasSuccessful ? "successfully finished." : "failed."));
      //only display this if this is the demo or backup update and the update succeeded
      if (updateWasSuccessful && string.IsNullOrEmpty(serverName))
        MessageBox.Show("MelleRix GT has been successfully updated! You can close this message and start using MelleRix GT any time.", "MelleRix GT", MessageBoxButtons.OK, MessageBoxIcon.Information,
            MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
    }
    #endregion


    private static void WaitForNextGetAndThenALittleMore()
    {
      UpdateProcessMonitor.WaitForNextGetAndThenALittleMore();
    }

    /// <summary>
    /// Each message is logged, then sent to both monitors; status is cast to UpdateStatus, so the
    /// values used here (0 while in progress, 1 on completion, 2 on error) must match that enum.
    /// </summary>
    private static void SetCurrentStatus(int status, string message)
    {
      Log.Info(message);
      UpdateProcessMonitor.SetCurrentStatus(status, message);

      NewUpdateProcessMonitor.AddRecord((UpdateStatus) status, message);
    }

    /// <summary>
    /// Used for the numbered steps that move the progress bar; the two-argument overload leaves the
    /// percentage unchanged.
    /// </summary>
    private static void SetCurrentStatus(int status, string message, int currentPercent)
    {
      Log.Info(message);
      UpdateProcessMonitor.SetCurrentStatus(status, message, currentPercent);

      NewUpdateProcessMonitor.AddRecord((UpdateStatus) status, message, currentPercent);
    }

    private class CouldNotRestartServiceException : Exception
    {
      public CouldNotRestartServiceException() { }
    }

    #region Actions

    /// <summary>
    /// Stops and then starts the service
    /// </summary>
    private void linkRestartService_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // There is no finally here, so each early return resets the cursor itself before leaving.
      Cursor = Cursors.WaitCursor;
      try
      {
        Norvedex.Common.Lib.StopService("Mellerix Property Manager", 60);
      }
      catch (Exception exc)
      {
        Log.Warn("Problem stopping MelleRix Property Manager service", exc);
        MessageBox.Show(this, "MelleRix Property Manager service failed to stop. Please try rebooting your computer. Exception details:\n" + exc, "MelleRix Admin",
            MessageBoxButtons.OK, MessageBoxIcon.Stop);

        Cursor = Cursors.Default;
        return;
      }

      // Give it a second to sleep
      TH.Thread.Sleep(2000);

      try
      {
        // Reached only after a successful stop and a two-second pause.
        Norvedex.Common.Lib.StartService("Mellerix Property Manager", 60, (string[]) null);
      }
      catch (Exception exc)
      {
        Log.Warn("Problem starting MelleRix Property Manager service", exc);
        MessageBox.Show(this, "MelleRix Property Manager service failed to start. Please try rebooting your computer. Exception details:\n" + exc, "MelleRix Admin",
            MessageBoxButtons.OK, MessageBoxIcon.Stop);

        Cursor = Cursors.Default;
        return;
      }

      Cursor = Cursors.Default;
      MessageBox.Show(this, "MelleRix Property Manager service has been successfully restarted.", "MelleRix Admin",
          MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void linkUpdateDb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // The finally block resets the cursor on every path, including the return inside the catch.
      Cursor = Cursors.WaitCursor;
      try
      {
        InitializeTrace();
        InitializeSessionState(0);
        DbUpdateRegistry.ApplyUpdates(Session.State.Token);
      }
      catch (Exception exc)
      {
        Log.Warn("MelleRix GT database update failed", exc);
        MessageBox.Show(this, "Database update failed with the following exception: \n" + exc, "MelleRix Admin",
            MessageBoxButtons.OK, MessageBoxIcon.Stop);

        // Returning here skips the success log and message; the finally block still runs first.
        return;
      }
      finally
      {
        Cursor = Cursors.Default;
      }

      Log.Info("MelleRix GT database update successfully applied");
      MessageBox.Show(this, "MelleRix GT database has been successfully updated.", "MelleRix Admin",
          MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void btnClose_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void linkAdjustMemory_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        InitializeTrace();
        // Session setup must precede opening DbMemory, and a failure in either is reported with
        // the same message.
        InitializeSessionState(0);

        DbMemory dbMemory = new DbMemory();
        dbMemory.ShowDialog(this);
      }
      catch (Exception exc)
      {
        Log.Warn("MelleRix GT database update failed", exc);
        MessageBox.Show(this, "Database update failed with the following exception: \n" + exc, "MelleRix Admin",
            MessageBoxButtons.OK, MessageBoxIcon.Stop);
      }
    }

    private void linkDataAdmin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        InitializeTrace();
        InitializeSessionState(0);

        DataAdmin da = new DataAdmin();
        // Shown without an owner, unlike DbMemory, which is owned by this form.
        da.ShowDialog();
      }
      catch (Exception exc)
      {
        Log.Warn("Database could not be initialized", exc);
        MessageBox.Show(this, "The database could not be initialized.  The attempt failed with the following exception: \n" + exc
           , "MelleRix Admin", MessageBoxButtons.OK, MessageBoxIcon.Stop);
      }
    }

    private void linkFirewallOpen_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Failures come back as a returned Exception, with null meaning success; the port here must
      // match the one removed in linkFirewallClose_LinkClicked.
      Exception failure = Firewall.AddOpenRule(7412, "MellerixGT");
      if (failure == null)
      {
        Log.Info("Successfully registered MelleRix GT with firewall");
        MessageBox.Show("Success");
      }
      else
      {
        Log.Warn("Failed to register MelleRix GT with firewall", failure);
        MessageBox.Show("Failure:" + Environment.NewLine + Environment.NewLine + failure);
      }
    }

    private void linkFirewallClose_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Uses the same port as linkFirewallOpen_LinkClicked, so the rule it added is the one
      // removed.
      Exception failure = Firewall.RemoveOpenRule(7412);
      if (failure == null)
      {
        Log.Info("Successfully removed MelleRix GT firewall registration");
        MessageBox.Show("Success");
      }
      else
      {
        Log.Warn("Failed to remove MelleRix GT firewall registration", failure);
        MessageBox.Show("Failure:" + Environment.NewLine + Environment.NewLine + failure);
      }
    }

    private void linkServiceDependencies_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Making the service depend on the SQL Express instance service means Windows starts it only
      // after that service at boot.
      Exception failure = Norvedex.Common.Lib.SetServiceDependencies("MelleRixPropertyManager", new string[] { "MSSQL$SQLEXPRESS" });
      if (failure == null)
        MessageBox.Show("Success");
      else
        MessageBox.Show("Failure:" + Environment.NewLine + Environment.NewLine + failure);
    }

    private void linkShrink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // No session setup is done here; it relies on the state Updater_Load already established.
      DbHelper.ShrinkDatabase();
      MessageBox.Show("Done shrinking database.");
    }

    private void linkCompressEntityHistory_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      TE.ThreadStart operation = null;
      InitializeTrace();
      // Setup and the PAID lookup run on the UI thread before the confirmation, so a database
      // error surfaces before the user is asked anything.
      InitializeSessionState(0);
      int paid = Db.SelectInteger("select top 1 PAID from Companies");
      Log.InfoFormat("PAID: {0}", paid);

      {
        var answer = MessageBox.Show("This may take a few hours. Do you want to continue?",
           "EntityHistory Compression", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        Log.InfoFormat("ADMIN: Compression: Post-confirmation. Result: {0}", answer.ToString());
        if (answer == DialogResult.OK)
        {
          if (operation == null)
          {
            // The lambda captures paid and answer from this method; it runs inside LongOperation,
            // and its closing message box is shown from there.
            operation = () =>
            {
              Log.InfoFormat("ADMIN: Starting Compression: Post-confirmation. Result: {0}", answer.ToString());

              DbHelper.CompressAllEntityHistoryForPaid(paid, 1);

              Log.InfoFormat("ADMIN: Compression Complete");
              MessageBox.Show("Done compressing EntityHistory.");
            };
          }

          // Only reached on OK; Cancel only logs the choice.
          BeginLongGuiOperation(operation);
        }
        else
        {
          Log.InfoFormat("ADMIN: Compression cancelled by user. {0}", answer.ToString());
        }
      }
    }

    private void linkRebuildEntityHistory_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      InitializeTrace();
      InitializeSessionState(0);

      var answer = MessageBox.Show("Please backup this database before continuing. After the backup, this process may take a few hours. Do you want to continue?",
         "EntityHistory Rebuild", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
      Log.InfoFormat("ADMIN: EntityHistory Rebuild: Post-confirmation. Result: {0}", answer.ToString());
      if (answer == DialogResult.OK)
      {
        BeginLongGuiOperation(() =>
        {
          // The old timeout is saved and restored around the rebuild so later commands on the
          // shared Db.Instance keep their usual limit; the value set is 60 * 1000 = 60000.
          int oldCommandTimeout = Db.Instance.CommandTimeout;
          Db.Instance.CommandTimeout = 60 * 1000;

          // PAID is read inside the operation here, unlike the compression handler, which reads it
          // before confirming.
          int paid = Db.SelectInteger("select top 1 PAID from Companies");
          bool result = DbHelper.RebuildTableUsingFileSystem("EntityHistory", "Id", paid);
          Db.Instance.CommandTimeout = oldCommandTimeout;

          Log.InfoFormat("ADMIN: Finished physical rebuild of EntityHistory. Successful? {0}", result);

          if (result)
          {
            MessageBox.Show("Successfully rebuilt EntityHistory.");
          }
          else
          {
            MessageBox.Show("An error occurred when rebuilding EntityHistory. Look at the logs for details.");
          }
        });
      }
      else
      {
        Log.InfoFormat("ADMIN: EntityHistory Rebuild cancelled by user. {0}", answer.ToString());
      }
    }

    /// <summary>
    /// The LongOperation object is not kept; all work is left to its constructor, which receives
    /// this form, the action and true.
    /// </summary>
    public void BeginLongGuiOperation(TE.ThreadStart actionToPerform)
    {
      new LongOperation(this, actionToPerform, true);
    }

    private void Updater_Load(object sender, EventArgs e)
    {
      InitializeTrace();
      // Every later handler and both timeout displays depend on Session.State being set here.
      InitializeSessionState(0);

      UpdateReportTimeoutLabel();
      UpdatePortalTimeoutLabel();

    }
    /// <summary>
    /// NorvedexPortalTimeout is held in milliseconds and shown with " ms"; dividing by 60000 turns
    /// it into a minutes string matching a combo item, so 300000 selects "5".
    /// </summary>
    private void UpdatePortalTimeoutLabel()
    {
      lblCurrentPortalTimeout.Text = Session.State.Server.NorvedexPortalTimeout + " ms";

      // Assigning SelectedItem raises SelectedIndexChanged when the index changes, so on load this
      // runs cboPortalTimeout_SelectedIndexChanged, which saves the value and calls back here; the
      // second assignment picks the same item, so the cycle stops.
      try
      {
        // Need to convert Server.Norvedex.PortalTimeout timespan into minutes value.
        cboPortalTimeout.SelectedItem = (Session.State.Server.NorvedexPortalTimeout / 60000).ToString();


      }
      catch (Exception ee)
      {
        cboPortalTimeout.SelectedValue = "2";
        Log.ErrorFormat(ee.Message);
        if (ee.InnerException != null)
        {
          Log.ErrorFormat(ee.InnerException.Message);

        }

      }


    }



    private void UpdateReportTimeoutLabel()
    {
      lblCurrentReportTimeout.Text = "seconds";
      // Writing the stored value back replaces whatever the user typed with what the server now
      // holds.
      tbReportTimeout.Text = Session.State.Server.NorvedexReportTimeout.ToString();
    }

    private void tbReportTimeout_Validated(object sender, EventArgs e)
    {
      InitializeTrace();
      int reportTimeout = 20;
      try
      {
        // Accepts only whole numbers from 1 to 900 inclusive: "0", "901" and "abc" all show the
        // error and return before the save and the refresh, leaving the typed text in place.
        if (!(int.TryParse(tbReportTimeout.Text, out reportTimeout) && reportTimeout >= 1 && reportTimeout <= 900))
        {
          MessageBox.Show(this, "Report timeout must be between 1 second and 900 seconds", "Report Timeout Value Error",
              MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
          return;
        }

        MetaAttribute.SetOrCreate(Session.State.Token, MetaCategory.ServerSettings, "NorvedexReportTimeout", reportTimeout);
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message);
        if (exc.InnerException != null)
        {
          Log.ErrorFormat(exc.InnerException.Message);
        }
      }

      // Also runs after a save exception, so the box then reloads the previously stored value.
      Session.State.Server.Refresh();
      UpdateReportTimeoutLabel();
    }


    private void cboPortalTimeout_SelectedIndexChanged(object sender, EventArgs e)
    {
      InitializeTrace();

      // Default 2 minutes
      int portalTimeout = 120000;
      try
      {
        // Converts minutes to milliseconds: "5" gives 5 * 1000 * 60 = 300000. With nothing
        // selected, SelectedItem is null and the exception is shown by the catch below.
        portalTimeout = (int.Parse((cboPortalTimeout.SelectedItem.ToString()))) * 1000 * 60;


        MetaAttribute.SetOrCreate(Session.State.Token, MetaCategory.ServerSettings, "NorvedexPortalTimeout", portalTimeout);

      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message);
        if (exc.InnerException != null)
        {
          Log.ErrorFormat(exc.InnerException.Message);
        }
      }

      // A refresh after the save reloads NorvedexPortalTimeout, so the label reflects the stored
      // value even when the save failed.
      Session.State.Server.Refresh();
      UpdatePortalTimeoutLabel();
    }



    /// <summary>
    /// Subscribed to tblLayout.Paint in InitializeComponent, so removing it means removing that
    /// subscription too.
    /// </summary>
    private void tblLayout_Paint(object sender, PaintEventArgs e)
    {

    }

    /// <summary>
    /// Changing READ_COMMITTED_SNAPSHOT needs no other active connections to the database, so every
    /// session sp_who lists for it is killed first over a separate connection. The database is the
    /// first sys.databases name matching the LIKE pattern; the form closes after success, and
    /// failures are logged and rethrown.
    /// </summary>
    private void linkReadCommitSnapshot_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        // Only an OK button is offered, so the operation proceeds after the warning regardless.
        MessageBox.Show("Warning!  This operation will close all your existing database connections.  \n\n" +
                                "Please close the Mellerix GT client if it is now open.  This operation will also close the Admin tool upon completion.");

        string dbName = Db.SelectString(@"select top 1 name from sys.databases where name like '%mellerix%'");
        SqlConnection sqlConn = new SqlConnection(Db.DATABASE_CONNECTION_STRING);
        sqlConn.Open();
        DataTable dtProcess = new DataTable();
        SqlDataAdapter sqlAdapt = new SqlDataAdapter("exec sp_who", sqlConn);
        sqlAdapt.Fill(dtProcess);
        foreach (DataRow rw in dtProcess.Rows)
        {
          if (rw["dbname"].ToString() == dbName)
          {
            try
            {
              // The spid is converted to an integer before being placed in the statement, so only
              // a number reaches KILL; killing this connection's own session fails and is skipped
              // by the catch.
              string sSql = "KILL " + Convert.ToInt32(rw["spid"]);
              SqlCommand sqlCmd = new SqlCommand(sSql, sqlConn);
              sqlCmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
              // Sessions that cannot be killed are skipped.
            }
          }
        }

        // Doubling ']' keeps the name a single bracketed identifier, so "a]b" becomes "[a]]b]".
        string sql = String.Format("ALTER DATABASE [{0}] SET READ_COMMITTED_SNAPSHOT ON", dbName == null ? null : dbName.Replace("]", "]]"));
        SqlCommand cmd = new SqlCommand(sql, sqlConn);
        cmd.ExecuteNonQuery();

        MessageBox.Show("Db Status Successfully Changed");

        this.Close();
        this.Dispose();
      }
      catch (Exception ex)
      {
        Log.ErrorFormat(ex, "Could not turn on READ_COMMITTED_SNAPSHOT");
        throw;
      }
    }

    private void linkLineItemCancel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      List<double> liIds = new List<double>();
      // Selects Active line items of type Room or OutOfService whose invoice is Cancelled or
      // Deleted; distinct lists each id once even if the join repeats it.
      using (IDataReader dtr = Db.ExecuteReader(
        @"select distinct li.id from invoices i  inner join lineitems li on li.invoiceid = i.id 
			    where i.status in ('Cancelled', 'Deleted') and li.status = 'Active' and li.type in ( 'Room', 'OutOfService' )"))
      {
        while (dtr.Read())
        {
          liIds.Add(dtr.GetDouble(0));
        }
      }

      // All ids are read and the reader disposed before any LineItem is loaded or saved, so no
      // save runs while the reader is open.
      foreach (double liIDDouble in liIds)
      {
        LineItem li = LineItem.Get(liIDDouble);
        li.Status = LineItem.LineItemStatus.Cancelled;
        li.SuppressMarkAsChild();
        li.Save();
      }


      // The count is the number found; if a save throws partway, the items before it stay
      // cancelled and this message is not shown.
      MessageBox.Show(liIds.Count.ToString() + " Orphaned Line Items Found and Fixed!");
    }
    #endregion
    private void linkReorderEH_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      InitializeTrace();
      InitializeSessionState(0);

      var answer = MessageBox.Show("Please backup this database before continuing. After the backup, this process may take a few hours. Do you want to continue?",
         "EntityHistory Reorder", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
      Log.InfoFormat("ADMIN: EntityHistory Reorder: Post-confirmation. Result: {0}", answer.ToString());
      if (answer == DialogResult.OK)
      {
        BeginLongGuiOperation(() =>
        {
          // As in the rebuild handler, the command timeout is raised to 60000 for the reorder and
          // then restored.
          int oldCommandTimeout = Db.Instance.CommandTimeout;
          Db.Instance.CommandTimeout = 60 * 1000;

          int paid = Db.SelectInteger("select top 1 PAID from Companies");
          bool result = DbHelper.ReorderEntityHistoryTableUsingFileSystem(paid);
          Db.Instance.CommandTimeout = oldCommandTimeout;

          Log.InfoFormat("ADMIN: Finished physical Reorder of EntityHistory. Successful? {0}", result);

          if (result)
          {
            MessageBox.Show("Successfully Reordered EntityHistory.");
          }
          else
          {
            MessageBox.Show("An error occurred when Reordering EntityHistory. Look at the logs for details.");
          }
        });
      }
      else
      {
        Log.InfoFormat("ADMIN: EntityHistory Reorder cancelled by user. {0}", answer.ToString());
      }
    }

    private void linkUpdateConnectionString_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      UpdateConnectionString ucs = new UpdateConnectionString();
      // Opened modeless with Show, so this dialog stays usable while it is open, unlike the
      // ShowDialog calls in the other handlers.
      ucs.Show();
    }
  }
}
