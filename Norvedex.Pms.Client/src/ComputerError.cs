/*
 * Runs a step-by-step dialog for when this client cannot talk to the data portal. The user either
 * registers this computer as the main one by entering a movement ticket, or leaves it
 * unregistered. One `_state` field drives the dialog: the Next and Back handlers change it and
 * then call `ShowState`, which shows one of three panels that sit on top of each other (choice,
 * ticket entry, message) and sets the buttons to match. In the ticket step, the five masked boxes
 * are joined with dashes and parsed into a `MovementTicket`. The ticket is validated and then
 * accepted through `ImmediateJobProcessor` using `Session.State`, and the outcome selects which
 * message state comes next. A shared KeyUp handler spreads a pasted dashed ticket across the five
 * boxes.
 */
namespace Norvedex.Pms.Client {
	using System;
	using System.Diagnostics;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Norvedex.Pms.UI.Win;
	using Norvedex.Common.UI.Win;
	using Norvedex.Pms.Business;

    using Norvedex.Pms.ImmediateJobs;

	public class ComputerError : PmsForm {
		/// <summary>
		/// Container for designer-created components; released in `Dispose` before the base form is
		/// disposed.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Checked by default in the designer, so pressing Next in Initial goes to ticket entry
		/// unless the user picks another option.
		/// </summary>
		private System.Windows.Forms.RadioButton rbMoving;
		/// <summary>
		/// Choosing this option makes Next go from Initial to the Continue state; no portal call is
		/// made on that path.
		/// </summary>
		private System.Windows.Forms.RadioButton rbOldComputer;
		private System.Windows.Forms.Label lblTopInitialMessage;
		private System.Windows.Forms.Button btnNext;
		/// <summary>
		/// This panel, `layoutMessage` and `layoutMovementTicket` share the location (12, 31), so
		/// `ShowState` makes only one of them visible at a time.
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel layoutInitial;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblMoving;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.TableLayoutPanel layoutMessage;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Label lblOldComputer;
		private System.Windows.Forms.TableLayoutPanel layoutMovementTicket;
		private Norvedex.Common.UI.Win.XWizardPage pageActivation;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblsubMovementTicket;
		private Norvedex.Common.UI.Win.XLinkLabel lblActivationInstructions;
		private Norvedex.Common.UI.Win.XLabel lblRegKey;
		/// <summary>
		/// All five ticket boxes use the mask "&gt;AAAAA": up to five alphanumeric characters,
		/// forced to upper case, with Overwrite insert mode.
		/// </summary>
		private Norvedex.Common.UI.Win.XMaskedTextBox txtMoveKeyPart5;
		private Norvedex.Common.UI.Win.XLabel lblDash4;
		private Norvedex.Common.UI.Win.XMaskedTextBox txtMoveKeyPart4;
		private Norvedex.Common.UI.Win.XLabel lblDash3;
		private Norvedex.Common.UI.Win.XMaskedTextBox txtMoveKeyPart3;
		private Norvedex.Common.UI.Win.XLabel lblDash2;
		private Norvedex.Common.UI.Win.XMaskedTextBox txtMoveKeyPart2;
		private Norvedex.Common.UI.Win.XLabel lblDash1;
		private Norvedex.Common.UI.Win.XMaskedTextBox txtMoveKeyPart1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.TableLayoutPanel layoutWarning;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Label lblWarningPart1;
		private System.Windows.Forms.Label lblWarningPart2;
		private System.Windows.Forms.Label lblWarningPart3;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private System.Windows.Forms.Label lblWarningPart4;
		private System.Windows.Forms.Label lblWarningPart6;
		private System.Windows.Forms.LinkLabel linkWarningPart5;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton rbNotMoving;
    
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

    	#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComputerError));
			this.rbMoving = new System.Windows.Forms.RadioButton();
			this.rbOldComputer = new System.Windows.Forms.RadioButton();
			this.lblTopInitialMessage = new System.Windows.Forms.Label();
			this.btnNext = new System.Windows.Forms.Button();
			this.layoutInitial = new System.Windows.Forms.TableLayoutPanel();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.lblOldComputer = new System.Windows.Forms.Label();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.lblMoving = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.btnBack = new System.Windows.Forms.Button();
			this.layoutMessage = new System.Windows.Forms.TableLayoutPanel();
			this.lblMessage = new System.Windows.Forms.Label();
			this.layoutMovementTicket = new System.Windows.Forms.TableLayoutPanel();
			this.pageActivation = new Norvedex.Common.UI.Win.XWizardPage();
			this.tblsubMovementTicket = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.lblActivationInstructions = new Norvedex.Common.UI.Win.XLinkLabel();
			this.lblRegKey = new Norvedex.Common.UI.Win.XLabel();
			this.txtMoveKeyPart5 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			this.lblDash4 = new Norvedex.Common.UI.Win.XLabel();
			this.txtMoveKeyPart4 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			this.lblDash3 = new Norvedex.Common.UI.Win.XLabel();
			this.txtMoveKeyPart3 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			this.lblDash2 = new Norvedex.Common.UI.Win.XLabel();
			this.txtMoveKeyPart2 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			this.lblDash1 = new Norvedex.Common.UI.Win.XLabel();
			this.txtMoveKeyPart1 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			this.layoutWarning = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.lblWarningPart1 = new System.Windows.Forms.Label();
			this.lblWarningPart2 = new System.Windows.Forms.Label();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.lblWarningPart4 = new System.Windows.Forms.Label();
			this.lblWarningPart6 = new System.Windows.Forms.Label();
			this.linkWarningPart5 = new System.Windows.Forms.LinkLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblWarningPart3 = new System.Windows.Forms.Label();
			this.rbNotMoving = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.layoutInitial.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.layoutMessage.SuspendLayout();
			this.layoutMovementTicket.SuspendLayout();
			this.pageActivation.SuspendLayout();
			this.tblsubMovementTicket.SuspendLayout();
			this.layoutWarning.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// rbMoving
			// 
			this.rbMoving.AutoSize = true;
			this.rbMoving.Checked = true;
			this.rbMoving.Location = new System.Drawing.Point(3, 55);
			this.rbMoving.Name = "rbMoving";
			this.rbMoving.Size = new System.Drawing.Size(237, 17);
			this.rbMoving.TabIndex = 1;
			this.rbMoving.TabStop = true;
			this.rbMoving.Text = "Register this computer as the main computer.";
			this.rbMoving.UseVisualStyleBackColor = true;
			this.rbMoving.Click += new System.EventHandler(this.RbMovingClick);
			// 
			// rbOldComputer
			// 
			this.rbOldComputer.AutoSize = true;
			this.rbOldComputer.Location = new System.Drawing.Point(3, 136);
			this.rbOldComputer.Name = "rbOldComputer";
			this.rbOldComputer.Size = new System.Drawing.Size(142, 17);
			this.rbOldComputer.TabIndex = 2;
			this.rbOldComputer.TabStop = true;
			this.rbOldComputer.Text = "Unregister this computer.";
			this.rbOldComputer.UseVisualStyleBackColor = true;
			this.rbOldComputer.Click += new System.EventHandler(this.RbOldComputerClick);
			// 
			// lblTopInitialMessage
			// 
			this.lblTopInitialMessage.AllowDrop = true;
			this.lblTopInitialMessage.AutoSize = true;
			this.lblTopInitialMessage.Location = new System.Drawing.Point(3, 0);
			this.lblTopInitialMessage.Name = "lblTopInitialMessage";
			this.lblTopInitialMessage.Size = new System.Drawing.Size(470, 52);
			this.lblTopInitialMessage.TabIndex = 3;
			this.lblTopInitialMessage.Text = resources.GetString("lblTopInitialMessage.Text");
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNext.Location = new System.Drawing.Point(415, 334);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(75, 23);
			this.btnNext.TabIndex = 5;
			this.btnNext.Text = "Next";
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Click += new System.EventHandler(this.BtnNextClick);
			// 
			// layoutInitial
			// 
			this.layoutInitial.ColumnCount = 1;
			this.layoutInitial.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.layoutInitial.Controls.Add(this.lblTopInitialMessage, 0, 0);
			this.layoutInitial.Controls.Add(this.rbMoving, 0, 1);
			this.layoutInitial.Controls.Add(this.rbOldComputer, 0, 3);
			this.layoutInitial.Controls.Add(this.splitContainer1, 0, 4);
			this.layoutInitial.Controls.Add(this.splitContainer2, 0, 2);
			this.layoutInitial.Location = new System.Drawing.Point(12, 31);
			this.layoutInitial.Name = "layoutInitial";
			this.layoutInitial.RowCount = 5;
			this.layoutInitial.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutInitial.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutInitial.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutInitial.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutInitial.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutInitial.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.layoutInitial.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.layoutInitial.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.layoutInitial.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.layoutInitial.Size = new System.Drawing.Size(476, 215);
			this.layoutInitial.TabIndex = 6;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Location = new System.Drawing.Point(3, 159);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.lblOldComputer);
			this.splitContainer1.Size = new System.Drawing.Size(470, 52);
			this.splitContainer1.SplitterDistance = 25;
			this.splitContainer1.TabIndex = 7;
			// 
			// lblOldComputer
			// 
			this.lblOldComputer.Location = new System.Drawing.Point(0, 0);
			this.lblOldComputer.Name = "lblOldComputer";
			this.lblOldComputer.Size = new System.Drawing.Size(443, 55);
			this.lblOldComputer.TabIndex = 7;
			this.lblOldComputer.Text = resources.GetString("lblOldComputer.Text");
			this.lblOldComputer.Click += new System.EventHandler(this.RbOldComputerClick);
			// 
			// splitContainer2
			// 
			this.splitContainer2.Location = new System.Drawing.Point(3, 78);
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.lblMoving);
			this.splitContainer2.Size = new System.Drawing.Size(470, 52);
			this.splitContainer2.SplitterDistance = 25;
			this.splitContainer2.TabIndex = 8;
			// 
			// lblMoving
			// 
			this.lblMoving.Location = new System.Drawing.Point(0, 0);
			this.lblMoving.Name = "lblMoving";
			this.lblMoving.Size = new System.Drawing.Size(440, 52);
			this.lblMoving.TabIndex = 6;
			this.lblMoving.Text = resources.GetString("lblMoving.Text");
			this.lblMoving.Click += new System.EventHandler(this.RbMovingClick);
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(103, 4);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(314, 24);
			this.lblTitle.TabIndex = 7;
			this.lblTitle.Text = "Data Portal Communication Error";
			// 
			// btnBack
			// 
			this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBack.Location = new System.Drawing.Point(320, 334);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(75, 23);
			this.btnBack.TabIndex = 9;
			this.btnBack.Text = "Back";
			this.btnBack.UseVisualStyleBackColor = true;
			this.btnBack.Click += new System.EventHandler(this.BtnBackClick);
			// 
			// layoutMessage
			// 
			this.layoutMessage.ColumnCount = 1;
			this.layoutMessage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.layoutMessage.Controls.Add(this.lblMessage, 0, 0);
			this.layoutMessage.Location = new System.Drawing.Point(12, 31);
			this.layoutMessage.Name = "layoutMessage";
			this.layoutMessage.RowCount = 1;
			this.layoutMessage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.layoutMessage.Size = new System.Drawing.Size(475, 69);
			this.layoutMessage.TabIndex = 10;
			// 
			// lblMessage
			// 
			this.lblMessage.AutoSize = true;
			this.lblMessage.Location = new System.Drawing.Point(3, 0);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(50, 13);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "Message";
			// 
			// layoutMovementTicket
			// 
			this.layoutMovementTicket.ColumnCount = 1;
			this.layoutMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.layoutMovementTicket.Controls.Add(this.pageActivation, 0, 0);
			this.layoutMovementTicket.Location = new System.Drawing.Point(12, 31);
			this.layoutMovementTicket.Name = "layoutMovementTicket";
			this.layoutMovementTicket.RowCount = 1;
			this.layoutMovementTicket.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.layoutMovementTicket.Size = new System.Drawing.Size(478, 154);
			this.layoutMovementTicket.TabIndex = 8;
			// 
			// pageActivation
			// 
			this.pageActivation.Controls.Add(this.tblsubMovementTicket);
			this.pageActivation.Description = "";
			this.pageActivation.Location = new System.Drawing.Point(3, 3);
			this.pageActivation.Name = "pageActivation";
			this.pageActivation.Size = new System.Drawing.Size(459, 148);
			this.pageActivation.TabIndex = 1011;
			this.pageActivation.Text = "Product Activation";
			// 
			// tblsubMovementTicket
			// 
			this.tblsubMovementTicket.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.tblsubMovementTicket.AutoSize = true;
			this.tblsubMovementTicket.ColumnCount = 10;
			this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblsubMovementTicket.Controls.Add(this.lblActivationInstructions, 0, 0);
			this.tblsubMovementTicket.Controls.Add(this.lblRegKey, 0, 1);
			this.tblsubMovementTicket.Controls.Add(this.txtMoveKeyPart5, 8, 2);
			this.tblsubMovementTicket.Controls.Add(this.lblDash4, 7, 2);
			this.tblsubMovementTicket.Controls.Add(this.txtMoveKeyPart4, 6, 2);
			this.tblsubMovementTicket.Controls.Add(this.lblDash3, 5, 2);
			this.tblsubMovementTicket.Controls.Add(this.txtMoveKeyPart3, 4, 2);
			this.tblsubMovementTicket.Controls.Add(this.lblDash2, 3, 2);
			this.tblsubMovementTicket.Controls.Add(this.txtMoveKeyPart2, 2, 2);
			this.tblsubMovementTicket.Controls.Add(this.lblDash1, 1, 2);
			this.tblsubMovementTicket.Controls.Add(this.txtMoveKeyPart1, 0, 2);
			this.tblsubMovementTicket.Location = new System.Drawing.Point(6, 3);
			this.tblsubMovementTicket.Name = "tblsubMovementTicket";
			this.tblsubMovementTicket.Padding = new System.Windows.Forms.Padding(8);
			this.tblsubMovementTicket.RowCount = 3;
			this.tblsubMovementTicket.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblsubMovementTicket.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblsubMovementTicket.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblsubMovementTicket.Size = new System.Drawing.Size(463, 120);
			this.tblsubMovementTicket.TabIndex = 1;
			// 
			// lblActivationInstructions
			// 
			this.tblsubMovementTicket.SetColumnSpan(this.lblActivationInstructions, 10);
			this.lblActivationInstructions.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblActivationInstructions.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
			this.lblActivationInstructions.Location = new System.Drawing.Point(11, 8);
			this.lblActivationInstructions.Margin = new System.Windows.Forms.Padding(3, 0, 3, 20);
			this.lblActivationInstructions.Name = "lblActivationInstructions";
			this.lblActivationInstructions.Size = new System.Drawing.Size(441, 40);
			this.lblActivationInstructions.TabIndex = 10;
			this.lblActivationInstructions.Text = "Please enter the movement ticket code that you received from the previous server" +
				" or from customer support (read the warning below).";
			// 
			// lblRegKey
			// 
			this.lblRegKey.AutoSize = true;
			this.tblsubMovementTicket.SetColumnSpan(this.lblRegKey, 10);
			this.lblRegKey.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblRegKey.Location = new System.Drawing.Point(11, 68);
			this.lblRegKey.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
			this.lblRegKey.Name = "lblRegKey";
			this.lblRegKey.Size = new System.Drawing.Size(441, 13);
			this.lblRegKey.TabIndex = 0;
			this.lblRegKey.Text = "Movement Ticket:";
			this.lblRegKey.UseMnemonic = false;
			this.lblRegKey.UseTransparentPainting = false;
			// 
			// txtMoveKeyPart5
			// 
			this.txtMoveKeyPart5.AllowPromptAsInput = false;
			this.txtMoveKeyPart5.AsciiOnly = true;
			this.txtMoveKeyPart5.BeepOnError = true;
			this.txtMoveKeyPart5.Dock = System.Windows.Forms.DockStyle.Top;
			this.txtMoveKeyPart5.HidePromptOnLeave = true;
			this.txtMoveKeyPart5.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			this.txtMoveKeyPart5.Location = new System.Drawing.Point(299, 89);
			this.txtMoveKeyPart5.Mask = ">AAAAA";
			this.txtMoveKeyPart5.Name = "txtMoveKeyPart5";
			this.txtMoveKeyPart5.PromptChar = ' ';
			this.txtMoveKeyPart5.Size = new System.Drawing.Size(50, 20);
			this.txtMoveKeyPart5.TabIndex = 4;
			this.txtMoveKeyPart5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ruleValidationProvider.SetValidateRules(this.txtMoveKeyPart5, true);
			this.txtMoveKeyPart5.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtMoveKeyPart1KeyUp);
			// 
			// lblDash4
			// 
			this.lblDash4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDash4.AutoSize = true;
			this.lblDash4.Location = new System.Drawing.Point(280, 92);
			this.lblDash4.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblDash4.Name = "lblDash4";
			this.lblDash4.Size = new System.Drawing.Size(13, 13);
			this.lblDash4.TabIndex = 9;
			this.lblDash4.Text = "—";
			this.lblDash4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblDash4.UseMnemonic = false;
			this.lblDash4.UseTransparentPainting = false;
			// 
			// txtMoveKeyPart4
			// 
			this.txtMoveKeyPart4.AllowPromptAsInput = false;
			this.txtMoveKeyPart4.AsciiOnly = true;
			this.txtMoveKeyPart4.BeepOnError = true;
			this.txtMoveKeyPart4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtMoveKeyPart4.HidePromptOnLeave = true;
			this.txtMoveKeyPart4.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			this.txtMoveKeyPart4.Location = new System.Drawing.Point(227, 89);
			this.txtMoveKeyPart4.Mask = ">AAAAA";
			this.txtMoveKeyPart4.Name = "txtMoveKeyPart4";
			this.txtMoveKeyPart4.PromptChar = ' ';
			this.txtMoveKeyPart4.Size = new System.Drawing.Size(50, 20);
			this.txtMoveKeyPart4.TabIndex = 3;
			this.txtMoveKeyPart4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtMoveKeyPart4.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtMoveKeyPart1KeyUp);
			this.ruleValidationProvider.SetValidateRules(this.txtMoveKeyPart4, true);
			// 
			// lblDash3
			// 
			this.lblDash3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDash3.AutoSize = true;
			this.lblDash3.Location = new System.Drawing.Point(208, 92);
			this.lblDash3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblDash3.Name = "lblDash3";
			this.lblDash3.Size = new System.Drawing.Size(13, 13);
			this.lblDash3.TabIndex = 3;
			this.lblDash3.Text = "—";
			this.lblDash3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblDash3.UseMnemonic = false;
			this.lblDash3.UseTransparentPainting = false;
			// 
			// txtMoveKeyPart3
			// 
			this.txtMoveKeyPart3.AllowPromptAsInput = false;
			this.txtMoveKeyPart3.AsciiOnly = true;
			this.txtMoveKeyPart3.BeepOnError = true;
			this.txtMoveKeyPart3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtMoveKeyPart3.HidePromptOnLeave = true;
			this.txtMoveKeyPart3.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			this.txtMoveKeyPart3.Location = new System.Drawing.Point(155, 89);
			this.txtMoveKeyPart3.Mask = ">AAAAA";
			this.txtMoveKeyPart3.Name = "txtMoveKeyPart3";
			this.txtMoveKeyPart3.PromptChar = ' ';
			this.txtMoveKeyPart3.Size = new System.Drawing.Size(50, 20);
			this.txtMoveKeyPart3.TabIndex = 2;
			this.txtMoveKeyPart3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ruleValidationProvider.SetValidateRules(this.txtMoveKeyPart3, true);
			this.txtMoveKeyPart3.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtMoveKeyPart1KeyUp);
			// 
			// lblDash2
			// 
			this.lblDash2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDash2.AutoSize = true;
			this.lblDash2.Location = new System.Drawing.Point(136, 92);
			this.lblDash2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblDash2.Name = "lblDash2";
			this.lblDash2.Size = new System.Drawing.Size(13, 13);
			this.lblDash2.TabIndex = 4;
			this.lblDash2.Text = "—";
			this.lblDash2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblDash2.UseMnemonic = false;
			this.lblDash2.UseTransparentPainting = false;
			// 
			// txtMoveKeyPart2
			// 
			this.txtMoveKeyPart2.AllowPromptAsInput = false;
			this.txtMoveKeyPart2.AsciiOnly = true;
			this.txtMoveKeyPart2.BeepOnError = true;
			this.txtMoveKeyPart2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtMoveKeyPart2.HidePromptOnLeave = true;
			this.txtMoveKeyPart2.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			this.txtMoveKeyPart2.Location = new System.Drawing.Point(83, 89);
			this.txtMoveKeyPart2.Mask = ">AAAAA";
			this.txtMoveKeyPart2.Name = "txtMoveKeyPart2";
			this.txtMoveKeyPart2.PromptChar = ' ';
			this.txtMoveKeyPart2.Size = new System.Drawing.Size(50, 20);
			this.txtMoveKeyPart2.TabIndex = 1;
			this.txtMoveKeyPart2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ruleValidationProvider.SetValidateRules(this.txtMoveKeyPart2, true);
			this.txtMoveKeyPart2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtMoveKeyPart1KeyUp);
			// 
			// lblDash1
			// 
			this.lblDash1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDash1.AutoSize = true;
			this.lblDash1.Location = new System.Drawing.Point(64, 92);
			this.lblDash1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblDash1.Name = "lblDash1";
			this.lblDash1.Size = new System.Drawing.Size(13, 13);
			this.lblDash1.TabIndex = 5;
			this.lblDash1.Text = "—";
			this.lblDash1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblDash1.UseMnemonic = false;
			this.lblDash1.UseTransparentPainting = false;
			// 
			// txtMoveKeyPart1
			// 
			this.txtMoveKeyPart1.AllowPromptAsInput = false;
			this.txtMoveKeyPart1.AsciiOnly = true;
			this.txtMoveKeyPart1.BeepOnError = true;
			this.txtMoveKeyPart1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtMoveKeyPart1.HidePromptOnLeave = true;
			this.txtMoveKeyPart1.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			this.txtMoveKeyPart1.Location = new System.Drawing.Point(11, 89);
			this.txtMoveKeyPart1.Mask = ">AAAAA";
			this.txtMoveKeyPart1.Name = "txtMoveKeyPart1";
			this.txtMoveKeyPart1.PromptChar = ' ';
			this.txtMoveKeyPart1.Size = new System.Drawing.Size(50, 20);
			this.txtMoveKeyPart1.TabIndex = 0;
			this.txtMoveKeyPart1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ruleValidationProvider.SetValidateRules(this.txtMoveKeyPart1, true);
			this.txtMoveKeyPart1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtMoveKeyPart1KeyUp);
			// 
			// layoutWarning
			// 
			this.layoutWarning.ColumnCount = 1;
			this.layoutWarning.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.layoutWarning.Controls.Add(this.tableLayoutPanel2, 0, 0);
			this.layoutWarning.Controls.Add(this.tableLayoutPanel3, 0, 2);
			this.layoutWarning.Controls.Add(this.panel1, 0, 1);
			this.layoutWarning.Location = new System.Drawing.Point(11, 252);
			this.layoutWarning.Margin = new System.Windows.Forms.Padding(0);
			this.layoutWarning.Name = "layoutWarning";
			this.layoutWarning.RowCount = 3;
			this.layoutWarning.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
			this.layoutWarning.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
			this.layoutWarning.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 11F));
			this.layoutWarning.Size = new System.Drawing.Size(476, 69);
			this.layoutWarning.TabIndex = 11;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.57895F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 84.42105F));
			this.tableLayoutPanel2.Controls.Add(this.lblWarningPart1, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.lblWarningPart2, 1, 0);
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(469, 12);
			this.tableLayoutPanel2.TabIndex = 0;
			// 
			// lblWarningPart1
			// 
			this.lblWarningPart1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblWarningPart1.Location = new System.Drawing.Point(3, 0);
			this.lblWarningPart1.Name = "lblWarningPart1";
			this.lblWarningPart1.Size = new System.Drawing.Size(67, 13);
			this.lblWarningPart1.TabIndex = 0;
			this.lblWarningPart1.Text = "WARNING";
			// 
			// lblWarningPart2
			// 
			this.lblWarningPart2.Location = new System.Drawing.Point(76, 0);
			this.lblWarningPart2.Name = "lblWarningPart2";
			this.lblWarningPart2.Size = new System.Drawing.Size(384, 13);
			this.lblWarningPart2.TabIndex = 1;
			this.lblWarningPart2.Text = "– only one computer is allowed to communicate with the MelleRix data portal.";
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.ColumnCount = 3;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 108F));
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 143F));
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 380F));
			this.tableLayoutPanel3.Controls.Add(this.linkWarningPart5, 1, 0);
			this.tableLayoutPanel3.Controls.Add(this.lblWarningPart6, 2, 0);
			this.tableLayoutPanel3.Controls.Add(this.lblWarningPart4, 0, 0);
			this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 49);
			this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 1;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.Size = new System.Drawing.Size(422, 13);
			this.tableLayoutPanel3.TabIndex = 2;
			// 
			// lblWarningPart4
			// 
			this.lblWarningPart4.Location = new System.Drawing.Point(3, 0);
			this.lblWarningPart4.Name = "lblWarningPart4";
			this.lblWarningPart4.Size = new System.Drawing.Size(102, 15);
			this.lblWarningPart4.TabIndex = 0;
			this.lblWarningPart4.Text = "contact MelleRix Support at ";
			// 
			// lblWarningPart6
			// 
			this.lblWarningPart6.AutoSize = true;
			this.lblWarningPart6.Location = new System.Drawing.Point(254, 0);
			this.lblWarningPart6.Name = "lblWarningPart6";
			this.lblWarningPart6.Size = new System.Drawing.Size(110, 13);
			this.lblWarningPart6.TabIndex = 1;
			this.lblWarningPart6.Text = " or call 555-010-0100.";
			// 
			// linkWarningPart5
			// 
			this.linkWarningPart5.AutoSize = true;
			this.linkWarningPart5.Location = new System.Drawing.Point(111, 0);
			this.linkWarningPart5.Name = "linkWarningPart5";
			this.linkWarningPart5.Size = new System.Drawing.Size(137, 13);
			this.linkWarningPart5.TabIndex = 2;
			this.linkWarningPart5.TabStop = true;
			this.linkWarningPart5.Text = "http://www.support-portal.example";
			this.linkWarningPart5.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel1LinkClicked);
			// 
			// panel1
			// 
			this.panel1.AutoSize = true;
			this.panel1.Controls.Add(this.lblWarningPart3);
			this.panel1.Location = new System.Drawing.Point(3, 21);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(469, 25);
			this.panel1.TabIndex = 3;
			// 
			// lblWarningPart3
			// 
			this.lblWarningPart3.Location = new System.Drawing.Point(0, 0);
			this.lblWarningPart3.Name = "lblWarningPart3";
			this.lblWarningPart3.Size = new System.Drawing.Size(466, 26);
			this.lblWarningPart3.TabIndex = 1;
			this.lblWarningPart3.Text = "Any other computers on the network communicate with the main computer, not the d" +
				"ata portal, and will not be affected.  If you do not understand these questions " +
				"and need assistance, please";
			// 
			// rbNotMoving
			// 
			this.rbNotMoving.AutoSize = true;
			this.rbNotMoving.Location = new System.Drawing.Point(12, 340);
			this.rbNotMoving.Name = "rbNotMoving";
			this.rbNotMoving.Size = new System.Drawing.Size(85, 17);
			this.rbNotMoving.TabIndex = 12;
			this.rbNotMoving.TabStop = true;
			this.rbNotMoving.Text = "radioButton1";
			this.rbNotMoving.UseVisualStyleBackColor = true;
			this.rbNotMoving.Visible = false;
			// 
			// ComputerError
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(500, 363);
			this.Controls.Add(this.rbNotMoving);
			this.Controls.Add(this.layoutWarning);
			this.Controls.Add(this.layoutMessage);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.layoutMovementTicket);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.layoutInitial);
			this.Controls.Add(this.btnNext);
			this.MaximumSize = new System.Drawing.Size(5080, 4170);
			this.MinimumSize = new System.Drawing.Size(8, 390);
			this.Name = "ComputerError";
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
			this.Text = "Data Portal Communication Error";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.layoutInitial.ResumeLayout(false);
			this.layoutInitial.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.layoutMessage.ResumeLayout(false);
			this.layoutMessage.PerformLayout();
			this.layoutMovementTicket.ResumeLayout(false);
			this.pageActivation.ResumeLayout(false);
			this.pageActivation.PerformLayout();
			this.tblsubMovementTicket.ResumeLayout(false);
			this.tblsubMovementTicket.PerformLayout();
			this.layoutWarning.ResumeLayout(false);
			this.layoutWarning.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Wizard steps of the dialog; Initial is the entry state set by the constructor.
		/// </summary>
		private enum ViewState {
			Initial,
			Reregistered,
			MovementTicket,
			MovementTicketGood,
			MovementTicketBad,
			MovementTicketBadInstance,
			Continue,
		}
		/// <summary>
		/// Only the constructor and the two button handlers assign this field, and each assignment
		/// is followed by `ShowState` unless the form closes.
		/// </summary>
		private ViewState _state;
		
		public ComputerError() {
			// Must run first, because `ShowState` reads and changes the controls created here.
			InitializeComponent();

			this._state = ViewState.Initial;
			this.ShowState();
		}
		
		#region View Logic
		/// <summary>
		/// Shows the panels and buttons for the current state; must be called after every change to
		/// _state.
		/// </summary>
		private void ShowState ( ) {
			switch ( this._state ) {
				// Any state without a case below leaves the form exactly as it is.
				default:
					return;

				case ViewState.Initial:
					// Back is hidden because Initial has no previous step; the Next text is reset
					// because the message states change it to OK.
					layoutInitial.Visible = true;
					layoutMovementTicket.Visible = false;
					layoutMessage.Visible = false;

					this.btnBack.Visible = false;
					this.btnNext.Visible = true;
					this.btnNext.Text = "Next";
					break;

				case ViewState.Reregistered:
					layoutInitial.Visible = false;
					layoutMovementTicket.Visible = false;
					layoutMessage.Visible = true;
					this.lblMessage.Text = "The MelleRix GT service will be reregistered with the data portal and synchronization will be able to continue.    This process will happen in the background may take a few minutes.  The desktop icon will indicate when this process is completed.  You may continue working until reconnection occurs.";
					// The title is replaced here and in `MovementTicketGood`; no other state in
					// `ShowState` sets it.
					this.lblTitle.Text = "Server Communication Restoring";
					this.btnBack.Visible = false;
					this.btnNext.Visible = true;
					this.btnNext.Text = "OK";
					break;

				case ViewState.MovementTicket:
					layoutInitial.Visible = false;
					layoutMovementTicket.Visible = true;
					layoutMessage.Visible = false;

					this.btnBack.Visible = true;
					this.btnNext.Visible = true;
					this.btnNext.Text = "Next";
					break;

				case ViewState.MovementTicketGood:
					layoutInitial.Visible = false;
					layoutMovementTicket.Visible = false;
					layoutMessage.Visible = true;
					this.lblMessage.Text = "The movement ticket has been accepted and the MelleRix GT service will be registered with the data portal.  This process will happen in the background may take a few minutes.  The desktop icon will indicate when this process is completed.  You may continue working until reconnection occurs.";
					this.lblTitle.Text = "Server Communication Restoring";
					this.btnBack.Visible = false;
					this.btnNext.Visible = true;
					this.btnNext.Text = "OK";
					break;

				// These three share one message; the inner switch then adds a state-specific popup
				// and button change.
				case ViewState.MovementTicketBad:
				case ViewState.MovementTicketBadInstance:
				case ViewState.Continue:
					layoutInitial.Visible = false;
					layoutMovementTicket.Visible = false;
					layoutMessage.Visible = true;
					this.lblMessage.Text = "The MelleRix GT service will remain unregistered with the data portal.  Synchronization will not be able to continue.  You may continue using this client for local use, but all data entered will not be sent for data synchronization.";
					// Back is shown here so `BtnBackClick` can return from Bad or Continue; the
					// inner switch hides it again for `MovementTicketBadInstance`. Continue gets
					// no popup.
					this.btnNext.Visible = true;
					this.btnBack.Visible = true;
					this.btnNext.Text = "OK";
					// The message box is modal, so it appears on top of the already updated panel
					// and blocks until dismissed.
					switch (this._state) {
						case ViewState.MovementTicketBad:
							MessageBox.Show(this, "Either the ticket is invalid, superceded or has already been used.", "The movement ticket has not been accepted");
							break;
						
						case ViewState.MovementTicketBadInstance:
							this.btnBack.Visible = false;
							MessageBox.Show(this, "MelleRix has restored another instance of this database on another machine and cannot retrieve it because of possible data corruption.  To reactivate the database on this machine, please restore it from portal.", "The movement ticket has not been accepted");
							break;
					}
					break;
			}
		}
		#endregion

		#region Event Handler
		private void BtnNextClick(object sender, EventArgs e) {
			// Each Next press advances the wizard one step from the current state; states that
			// show a final message close the dialog.
			switch ( this._state ) {
				case ViewState.Initial:
					if (this.rbMoving.Checked) {
						this._state = ViewState.MovementTicket;
					} else if (this.rbNotMoving.Checked) {  //should never hit this bit since the rbNotMoving radio box is hidden
						ImmediateJobProcessor.ActivateComputer(Session.State);
						this._state = ViewState.Reregistered;
					} else {
						this._state = ViewState.Continue;
					}
					break;

				case ViewState.MovementTicket:
					// Assumes failure first so every path that does not reach both OK results,
					// including an unparsed ticket, ends in MovementTicketBad.
					this._state = ViewState.MovementTicketBad;
					// The five box texts are joined with dashes; for example, AB12C, DE34F, GH56I,
					// JK78L and MN90P give "AB12C-DE34F-GH56I-JK78L-MN90P".
					string key = this.txtMoveKeyPart1.Text + '-' + this.txtMoveKeyPart2.Text + '-' + this.txtMoveKeyPart3.Text + '-' + this.txtMoveKeyPart4.Text + '-' + this.txtMoveKeyPart5.Text;
					
					MovementTicket ticket = new MovementTicket(key);
					// When the ticket does not parse, no portal call is made and the state stays
					// MovementTicketBad.
					if (ticket.Set) {
						// Buttons are disabled while the portal calls run so a second click cannot
						// start another validation; they are re-enabled below on every path.
						this.btnNext.Enabled = false;
						this.btnBack.Enabled = false;
						// Three outcomes follow: Success leads to the accept call, NotFound
						// selects `MovementTicketBadInstance`, and any other result keeps
						// `MovementTicketBad`.
						ImmediateJobExecutionResult result = ImmediateJobProcessor.ValidateMovementTicket2(Session.State, ticket.Ticket);
						// if valid, send accept to server
						if (result.Result == ImmediateJobExecutionResult.ExecutionResult.Success) {
							// Accept is sent only after validation returned OK; an accept that
							// fails leaves the state at MovementTicketBad.
							if (ImmediateJobProcessor.AcceptMovementTicket(Session.State, ticket.Ticket).Result == ImmediateJobExecutionResult.ExecutionResult.Success) {
								// Only this path reaches the accepted message, which then closes
								// the dialog on the next press.
								this._state = ViewState.MovementTicketGood;
							}
						}else if(result.Result == ImmediateJobExecutionResult.ExecutionResult.NotFound){
							this._state = ViewState.MovementTicketBadInstance;
						}
					}
					this.btnNext.Enabled = true;
					this.btnBack.Enabled = true;
					break;

				case ViewState.Reregistered:
					// Reregistered and `MovementTicketGood` end with `break`, so `ShowState` still
					// runs after `Close`; its cases for these states only set control properties.
					this.Close();
					break;

				case ViewState.MovementTicketGood:
					this.Close();
					break;


				// These three states share one ending; they use `return` rather than `break`.
				case ViewState.MovementTicketBad:
				case ViewState.MovementTicketBadInstance:
				case ViewState.Continue:
					this.Close();
					return;
			}
			// Closing cases return before this call so ShowState does not run on a closed form.
			this.ShowState();
		}

		/// <summary>
		/// Any state not listed falls through the switch unchanged, and `ShowState` then redraws
		/// that same state.
		/// </summary>
		private void BtnBackClick(object sender, EventArgs e) {
			// Only these states have a previous step; Back is hidden in Initial, Reregistered,
			// MovementTicketGood and MovementTicketBadInstance, so other states never reach here.
			switch (this._state) {
				// Returning to Initial keeps the radio selection and the typed ticket parts,
				// because neither is cleared.
				case ViewState.MovementTicket:
					this._state = ViewState.Initial;
					break;
				
				case ViewState.MovementTicketBad:
					//revert to entering ticket code
					this._state = ViewState.MovementTicket;
					break;
				
				case ViewState.Continue:
					this._state = ViewState.Initial;
					break;
			}
			this.ShowState();
		}
    

		/// <summary>
		/// Also raised by the option's description label, so clicking the text selects the radio
		/// button.
		/// </summary>
		private void RbOldComputerClick(object sender, System.EventArgs e) {
			// Both options sit in the same `layoutInitial` container, so checking this one clears
			// `rbMoving`.
			this.rbOldComputer.Checked = true;
		}

		private void RbNotMovingClick(object sender, System.EventArgs e) {
			// Sets only the hidden option; selecting it is what sends Next through the
			// `ActivateComputer` branch.
			this.rbNotMoving.Checked = true;
		}
	#endregion
		/// <summary>
		/// Clicking the description label also selects this option, since the label is wired to the
		/// same handler.
		/// </summary>
		private void RbMovingClick(object sender, EventArgs e) {
			// Checking this option clears `rbOldComputer`, its sibling in the same container.
			this.rbMoving.Checked = true;
		}

		/// <summary>
		/// Shared KeyUp handler for all five ticket boxes, so a paste into any box fills every
		/// part, not only the focused one.
		/// </summary>
		private void TxtMoveKeyPart1KeyUp(object sender, KeyEventArgs e) {
			// `e.Control` is true for any Ctrl combination, and only Ctrl+V reads the clipboard;
			// the other combinations leave `data` null and do nothing.
			if (e.Control) {
				//user is attempting to use control-v copy+paste operation
				string data = null;
				// read the text from the clipboard
				if (e.KeyValue == 'V') {
					// Clipboard.GetText returns an empty string when there is no text, so data is
					// never null past this point when V was pressed; Trim lets a ticket copied
					// with surrounding whitespace still match the length check.
					data = Clipboard.GetText().Trim();
				}
				// Accepts only a pasted ticket of exactly 29 characters with its first dash at
				// index 5, i.e. five 5-character groups joined by four dashes (5*5 + 4 = 29).
				// Anything else leaves the boxes as typed; the masks still uppercase and limit
				// what is shown.
				if (data != null && data.Length == 29 && data.IndexOf('-') == 5) {
					// A ticket with exactly four dashes, such as "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY",
					// splits into five parts of five characters each.
					string[] parts = data.Split('-');
					// A 29-character string with its first dash at index 5 but a different dash
					// count gives some other part count; it is ignored and no box changes.
					if (parts.Length == 5) {
						// Each part goes through its box's mask, so lowercase pasted letters show
						// as upper case.
						this.txtMoveKeyPart1.Text = parts[0];
						this.txtMoveKeyPart2.Text = parts[1];
						this.txtMoveKeyPart3.Text = parts[2];
						this.txtMoveKeyPart4.Text = parts[3];
						this.txtMoveKeyPart5.Text = parts[4];
						this.btnNext.Focus(); // takes away focus from other fields to prevent user from doing something
					}
				}
			}
		}

		/// <summary>
		/// Failure to open the browser is reported with an information box instead of letting the
		/// exception escape the click handler.
		/// </summary>
		private void LinkLabel1LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			try {
				// The resource string is handed to `Process.Start`, which opens it with the
				// shell's default handler. Any exception, such as no registered browser, falls to
				// the catch below.
				Process.Start(Messages.WebsiteSubmitAlririxGTIssue);
			} catch (Exception){
				// Shown without an owner window and with the Information icon; the dialog stays
				// open and its state is unchanged.
				MessageBox.Show(Messages.BrowserException,"MelleRix GT",MessageBoxButtons.OK,MessageBoxIcon.Information );
			}
		}
	}
}
