/*
 * Hosts a four-page photo upload wizard. Pages holds the WizardPage instances in order, and
 * exactly one of them is active and visible in pagePanel. Back and Next work out the neighbouring
 * page's name, let the current page cancel or change that target through WizardPageEventArgs, and
 * then activate the page by name. The newly activated page can refuse activation in OnSetActive.
 * Pages call SetWizardButtons to choose between Back/Next and Finish, and Finish closes the dialog
 * with OK unless the page cancels.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace Norvedex.Pms.Client
{
	public class WizardDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel pagePanel;
		private System.Windows.Forms.Panel btnPanel;
		private Norvedex.Pms.Client.DesignLine bottomLine;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnFinish;
		private System.Windows.Forms.Panel hdrPanel;
		private Norvedex.Pms.Client.DesignLine topLine;
		private System.Windows.Forms.PictureBox logo;
		private System.Windows.Forms.Label pageHeader;
		private System.ComponentModel.IContainer components = null;
		
		public WizardDialog()
		{
			InitializeComponent();
			// The order of insertion is the order Back and Next walk through. Each page must be a
			// WizardPage, because later code casts them to it.
			this.Pages.Add(new PhotoUploadStep1());
			this.Pages.Add(new PhotoUploadStep2());
			this.Pages.Add(new PhotoUploadStep3());
			this.Pages.Add(new PhotoUploadStep4());
		}
        /// <summary>
        /// This is used to set the page header text on a per-page basis.
        /// </summary>
        /// <param name="header">Description of current page</param>
        public void SetPageHeader(string header)
		{
            pageHeader.Text = header;
		}

		#region Pages Stuff
		private IList _pages = new ArrayList();
		public IList Pages
		{
			get { return this._pages; }
		}

		private System.Drawing.Image _photo;
		public System.Drawing.Image Photo
		{
			get { return this._photo; }
			set { this._photo = value; }
		}
		/// <summary>
		/// Compares references in list order. It returns -1 while no page has been activated yet.
		/// </summary>
		private int GetActiveIndex()
		{
			WizardPage activePage = GetActivePage();
			for (int i=0; i<this._pages.Count; i++)
				if (activePage == this._pages[i])
					return i;
			return -1;
		}

		private WizardPage GetActivePage()
		{
			return this._activePage;
		}

		/// <summary>
		/// With four pages, only indices 0 to 3 are accepted, so index 4 throws.
		/// </summary>
		public void SetActivePage(int pageIndex)
		{
			if ((pageIndex < 0) || (pageIndex >= this._pages.Count))
				throw new ArgumentOutOfRangeException("pageIndex");

			WizardPage newPage = (WizardPage)_pages[pageIndex];
			SetActivePage(newPage);
		}

		/// <summary>
		/// The first page whose Name matches exactly is returned, so a later page with a duplicate
		/// name can't be reached by name.
		/// </summary>
		private WizardPage FindPage(string pageName)
		{
			foreach (WizardPage page in this._pages)
			{
				if (page.Name == pageName)
				{
					return page;
				}
			}

			return null;
		}

		private void SetActivePage(string newPageName)
		{
			WizardPage newPage = FindPage(newPageName);
			if (newPage == null)
			{
				throw new WizardPageNotFoundException("Can't find page named {0}", newPageName);
			}

			SetActivePage(newPage);
		}

		private WizardPage _activePage;
		/// <summary>
		/// A page is added to pagePanel the first time it is activated, not up front.
		/// </summary>
		private void SetActivePage(WizardPage newPage)
		{
			WizardPage oldPage = this._activePage;

			// activate new page
			if (!this.pagePanel.Controls.Contains(newPage))
				this.pagePanel.Controls.Add(newPage);
			newPage.Visible = true;
			this._activePage = newPage;


			// let newPage know it has been activated.  bail if it doesn't want us to
			CancelEventArgs e = new CancelEventArgs();
			newPage.OnSetActive(e);
			// When activation is cancelled, the old page stays shown because the loop below only
			// hides pages other than the active one.
			if (e.Cancel)
			{
				// activation cancelled, so hide the new page and revert to old page
				newPage.Visible = false;
				this._activePage = oldPage;
			}

			// hide the non-active pages
			foreach (WizardPage page in this._pages)
			{
				if (page != this._activePage)
					page.Visible = false;
			}
		}

		internal void SetWizardButtons(WizardButtons buttons)
		{
			// buttons is a flag set, and each flag is tested on its own.
			this.btnBack.Enabled = ((buttons & WizardButtons.Back) != 0);

			// handle "Finish"
			if ((buttons & WizardButtons.Finish) != 0)
			{
				this.btnFinish.Visible = true;
				this.btnFinish.Enabled = true;
				this.btnNext.Visible = false;
				this.btnNext.Enabled = false;
				this.AcceptButton = this.btnFinish;
			}
			else // handle "Next"
			{
				this.btnFinish.Visible = false;
				this.btnFinish.Enabled = false;
				this.btnNext.Visible = true;
				this.btnNext.Enabled = ((buttons & WizardButtons.Next) != 0);
				this.AcceptButton = this.btnNext;
			}
		}
		#endregion
		#region Page Change
		/// <summary>
		/// The target is clamped to the current page. For example, on index 3 of 4, a delta of +1
		/// gives 4, which is out of range, so the target stays at index 3.
		/// </summary>
		private WizardPageEventArgs PreChangePage(int delta)
		{
			int oldPageIndex = GetActiveIndex();
			int newPageIndex = oldPageIndex + delta;

			if ((newPageIndex < 0) || (newPageIndex >= this._pages.Count))
			{
				newPageIndex = oldPageIndex;
			}

			WizardPage newPage = (WizardPage)_pages[newPageIndex];
			WizardPageEventArgs e = new WizardPageEventArgs();
			e.NewPage = newPage.Name;
			e.Cancel = false;

			return e;
		}

		private void PostChangePage(WizardPageEventArgs e)
		{
			// Activation goes by name, so the target comes from whatever NewPage holds after the
			// page's handler has run.
			if (e.Cancel == false)
			{
				// activate the new page
				SetActivePage(e.NewPage);
			}
		}
		#endregion
		#region Button Handlers
		private void btnBack_Click(object sender, System.EventArgs e)
		{
			WizardPageEventArgs args = PreChangePage(-1);
			// The current page sees the proposed target before anything changes. It may set Cancel
			// there to stay where it is.
			this._activePage.OnWizardBack(args);
			PostChangePage(args);
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			WizardPageEventArgs args = PreChangePage(+1);
			this._activePage.OnWizardNext(args);
			PostChangePage(args);
		}

		private void btnFinish_Click(object sender, System.EventArgs e)
		{
			CancelEventArgs args = new CancelEventArgs();
			this._activePage.OnWizardFinish(args);

			// A cancelled Finish leaves the dialog open on the same page.
			if (args.Cancel)
			{
				// the operation was cancelled
				return;
			}

			// out of here
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		private void WizardDialog_Load(object sender, System.EventArgs e)
		{
			// Shows the first page when the dialog loads. An empty Pages list makes this throw
			// ArgumentOutOfRangeException.
			this.SetActivePage(0);
		}
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Only on the second and third pages (indices 1 and 2) are arrow keys handed to the
			// page and consumed. Returning true stops the form's default arrow handling.
			if (GetActiveIndex() == 1 
				|| GetActiveIndex() == 2)
			{
				switch (keyData)
				{
					case Keys.Up :
					case Keys.Down: 
					case Keys.Right: 
					case Keys.Left: 
						((WizardPage)GetActivePage()).KeyDownHandler(keyData);
						return true;
					default:
						break;
				}

			}
				
			// Escape closes the dialog on any page, and the key still goes through base
			// processing.
			if (keyData == Keys.Escape)
				Close();
			return base.ProcessCmdKey (ref msg, keyData);
		}
		/// <summary>
		/// KeyPreview is on, so the form receives key presses before its child controls do.
		/// </summary>
		private void WizardDialog_KeyDown(object sender, KeyEventArgs e)
		{
			((WizardPage)GetActivePage()).KeyDownHandler(e.KeyCode);
		}

		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardDialog));
			this.pagePanel = new System.Windows.Forms.Panel();
			this.btnPanel = new System.Windows.Forms.Panel();
			this.bottomLine = new Norvedex.Pms.Client.DesignLine();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnFinish = new System.Windows.Forms.Button();
			this.hdrPanel = new System.Windows.Forms.Panel();
			this.topLine = new Norvedex.Pms.Client.DesignLine();
			this.logo = new System.Windows.Forms.PictureBox();
			this.pageHeader = new System.Windows.Forms.Label();
			this.btnPanel.SuspendLayout();
			this.hdrPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.logo)).BeginInit();
			this.SuspendLayout();
			// 
			// pagePanel
			// 
			this.pagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pagePanel.Location = new System.Drawing.Point(0, 60);
			this.pagePanel.Name = "pagePanel";
			this.pagePanel.Size = new System.Drawing.Size(641, 433);
			this.pagePanel.TabIndex = 10;
			// 
			// btnPanel
			// 
			this.btnPanel.Controls.Add(this.bottomLine);
			this.btnPanel.Controls.Add(this.btnCancel);
			this.btnPanel.Controls.Add(this.btnNext);
			this.btnPanel.Controls.Add(this.btnBack);
			this.btnPanel.Controls.Add(this.btnFinish);
			this.btnPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.btnPanel.Location = new System.Drawing.Point(0, 493);
			this.btnPanel.Name = "btnPanel";
			this.btnPanel.Size = new System.Drawing.Size(641, 51);
			this.btnPanel.TabIndex = 9;
			// 
			// bottomLine
			// 
			this.bottomLine.DarkColor = System.Drawing.SystemColors.ControlDark;
			this.bottomLine.Dock = System.Windows.Forms.DockStyle.Top;
			this.bottomLine.Edge = Norvedex.Pms.Client.DesignEdge.Bottom;
			this.bottomLine.Location = new System.Drawing.Point(0, 0);
			this.bottomLine.Name = "bottomLine";
			this.bottomLine.Size = new System.Drawing.Size(641, 2);
			this.bottomLine.TabIndex = 7;
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.btnCancel.Location = new System.Drawing.Point(554, 14);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnNext
			// 
			this.btnNext.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.btnNext.Location = new System.Drawing.Point(448, 14);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(75, 23);
			this.btnNext.TabIndex = 5;
			this.btnNext.Text = "&Next >";
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnBack
			// 
			this.btnBack.Enabled = false;
			this.btnBack.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.btnBack.Location = new System.Drawing.Point(367, 14);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(75, 23);
			this.btnBack.TabIndex = 7;
			this.btnBack.Text = "< &Back";
			this.btnBack.UseVisualStyleBackColor = true;
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// btnFinish
			// 
			this.btnFinish.Enabled = false;
			this.btnFinish.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.btnFinish.Location = new System.Drawing.Point(448, 14);
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.Size = new System.Drawing.Size(75, 23);
			this.btnFinish.TabIndex = 8;
			this.btnFinish.Text = "Finish";
			this.btnFinish.UseVisualStyleBackColor = true;
			this.btnFinish.Visible = false;
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// hdrPanel
			// 
			this.hdrPanel.BackColor = System.Drawing.Color.White;
			this.hdrPanel.Controls.Add(this.topLine);
			this.hdrPanel.Controls.Add(this.logo);
			this.hdrPanel.Controls.Add(this.pageHeader);
			this.hdrPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.hdrPanel.Location = new System.Drawing.Point(0, 0);
			this.hdrPanel.Name = "hdrPanel";
			this.hdrPanel.Size = new System.Drawing.Size(641, 60);
			this.hdrPanel.TabIndex = 8;
			// 
			// topLine
			// 
			this.topLine.DarkColor = System.Drawing.Color.LightSteelBlue;
			this.topLine.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.topLine.Edge = Norvedex.Pms.Client.DesignEdge.Top;
			this.topLine.Location = new System.Drawing.Point(0, 58);
			this.topLine.Name = "topLine";
			this.topLine.Size = new System.Drawing.Size(641, 2);
			this.topLine.TabIndex = 5;
			// 
			// logo
			// 
			this.logo.Image = Branding.icon_49x49;
			this.logo.Location = new System.Drawing.Point(585, 4);
			this.logo.Name = "logo";
			this.logo.Size = new System.Drawing.Size(49, 49);
			this.logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.logo.TabIndex = 1;
			this.logo.TabStop = false;
			// 
			// pageHeader
			// 
			this.pageHeader.AutoSize = true;
			this.pageHeader.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.pageHeader.Location = new System.Drawing.Point(24, 18);
			this.pageHeader.Name = "pageHeader";
			this.pageHeader.Size = new System.Drawing.Size(181, 22);
			this.pageHeader.TabIndex = 0;
			this.pageHeader.Text = "Wizard page header";
			// 
			// WizardDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(641, 544);
			this.Controls.Add(this.pagePanel);
			this.Controls.Add(this.btnPanel);
			this.Controls.Add(this.hdrPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WizardDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "  Photo Upload Wizard";
			this.Load += new System.EventHandler(this.WizardDialog_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WizardDialog_KeyDown);
			this.btnPanel.ResumeLayout(false);
			this.hdrPanel.ResumeLayout(false);
			this.hdrPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.logo)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
		/// <summary>
		/// These are public fields with no logic attached. Any code holding the dialog can read or
		/// replace them.
		/// </summary>
		public System.Drawing.Rectangle thumbnailArea;
		public System.Drawing.Rectangle fullsizeArea;
		public System.Drawing.Image thumbnailImage;
		public System.Drawing.Image largeThumbnailImage;
		public System.Drawing.Image fullsizeImage;
		public string description;
	}
}
