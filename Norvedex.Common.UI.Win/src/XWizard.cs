using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
	/// <summary>
	/// A replacement for the .NET wizard control that looks like the
	/// Windows 2000 wizard (used by the 'Add/Remove Programs' wizard)
	/// rather than the Windows XP wizard (used by the .NET WizardControl)
	/// </summary>
	[ToolboxBitmap( typeof( XWizard ) ), Designer( typeof( XWizardDesigner ) ), DefaultEvent( "Cancel" )]
	public class XWizard : ContainerControl
	{
		private const int MarginImageWidth = 164;
		private const int BannerImageMaxSize = 49;

		#region Events

		/// <summary>
		/// Indicates that the user wants to cancel the wizard.
		/// </summary>
		public event EventHandler Cancel;

		/// <summary>
		/// Indicates that the user is finished with the wizard and
		/// wants to carry the operation out.
		/// </summary>
		public event EventHandler Finish;

		#endregion

		#region Properties

		#region Text Configuration

		private string _prevText = "< &Back";
		private string _nextText = "&Next >";
		private string _cancelText = "Cancel";
		private string _finishText = "Finish";
		private string _helpText = "&Help";

		/// <summary>
		/// Indicates the text that is used on the Previous button.
		/// </summary>
		[Localizable( true ), DefaultValue( "< &Back" ), Description( "Indicates the text that is used on the Previous button." ), Category( "Buttons" )]
		public string PreviousText
		{
			get
			{
				return this._prevText;
			}
			set
			{
				if( value == null )
					throw new ArgumentNullException();
				this._prevText = value;
				this.ConfigureButtons();
			}
		}

		/// <summary>
		/// Indicates the text that is used on the Next button.
		/// </summary>
		[Localizable( true ), DefaultValue( "&Next >" ), Description( "Indicates the text that is used on the Next button." ), Category( "Buttons" )]
		public string NextText
		{
			get
			{
				return this._nextText;
			}
			set
			{
				if( value == null )
					throw new ArgumentNullException();
				this._nextText = value;
				this.ConfigureButtons();
			}
		}

		/// <summary>
		/// Indicates the text that is used on the Cancel button.
		/// </summary>
		[Localizable( true ), DefaultValue( "Cancel" ), Description( "Indicates the text that is used on the Cancel button." ), Category( "Buttons" )]
		public string CancelText
		{
			get
			{
				return this._cancelText;
			}
			set
			{
				if( value == null )
					throw new ArgumentNullException();
				this._cancelText = value;
				this.ConfigureButtons();
			}
		}

		/// <summary>
		/// Indicates the text that is used on the Finish button.
		/// </summary>
		[Localizable( true ), DefaultValue( "Finish" ), Description( "Indicates the text that is used on the Finish button." ), Category( "Buttons" )]
		public string FinishText
		{
			get
			{
				return this._finishText;
			}
			set
			{
				if( value == null )
					throw new ArgumentNullException();
				this._finishText = value;
				this.ConfigureButtons();
			}
		}

		/// <summary>
		/// Indicates the text that is used on the Help button.
		/// </summary>
		[Localizable( true ), DefaultValue( "&Help" ), Description( "Indicates the text that is used on the Help button." ), Category( "Buttons" )]
		public string HelpText
		{
			get
			{
				return this._helpText;
			}
			set
			{
				if( value == null )
					throw new ArgumentNullException();
				this._helpText = value;
				this.ConfigureButtons();
			}
		}

		#endregion

		#region Visible Override

		/// <summary>
		/// Retrieves the default size of this control.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return new Size( 497, 360 );
			}
		}

		/// <summary>
		/// Removes this property visibility from browsing.
		/// </summary>
		[Browsable( false )]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		/// <summary>
		/// Removes this property visibility from browsing.
		/// </summary>
		[Browsable( false )]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}

		/// <summary>
		/// Returns or sets the text of the wizard. This is not visible in 
		/// the designer, since it's pointless to assign the text for the
		/// Win2K style wizard.
		/// </summary>
		[Browsable( false )]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		#endregion

		#region Bounds

		/// <summary>
		/// Retrieves the bounds within which all regular wizard pages
		/// must fit, as well as the standard command buttons.
		/// </summary>
		protected virtual Rectangle ContentPageBounds
		{
			get
			{
				Rectangle rc = this.ClientRectangle;
				// The navigation strip plus its two-pixel separator comes off the bottom, then the
				// top bar plus its separator comes off the top; the rest is inset by 1.5 font
				// heights horizontally and one font height vertically. With a 13-pixel default
				// font the navigation strip is 45 and the top bar 58, so a 360-high client leaves
				// 360 - 47 - 60 - 26 = 227 pixels.
				rc.Height -= this._navigationHeight + 2;
				rc.Y += this._topBarHeight + 2;
				rc.Height -= _topBarHeight + 2;
				rc.Inflate( -( int )( Control.DefaultFont.Height * 1.5 ), -Control.DefaultFont.Height );
				return rc;
			}
		}

		/// <summary>
		/// Retrieves the bounds within which all special "cover" wizard
		/// pages must fit, as well as the standard command buttons.
		/// </summary>
		protected virtual Rectangle CoverPageBounds
		{
			get
			{
				Rectangle rc = this.ClientRectangle;
				rc.Height -= this._navigationHeight + 2;
				// Cover pages sit to the right of the margin image column, which is always
				// MarginImageWidth wide.
				rc.X += MarginImageWidth;
				rc.Width -= MarginImageWidth;
				// Skips two header-font lines plus one default-font line so the page body starts
				// below the title drawn by PaintCoverWizardPage.
				int offset = ( this._headerFont.Height * 2 + Control.DefaultFont.Height );
				rc.Y += offset;
				rc.Height -= offset;
				rc.Inflate( -Control.DefaultFont.Height, -Control.DefaultFont.Height );
				return rc;
			}
		}

		internal Rectangle NextButtonBounds
		{
			get
			{
				return this._nextButton.Bounds;
			}
		}

		internal Rectangle PreviousButtonBounds
		{
			get
			{
				return this._prevButton.Bounds;
			}
		}

		#endregion

		#region Button Visibility

		private bool _navigating = false;
		private bool _showHelp = false;

		/// <summary>
		/// Indicates whether a Help button is displayed alongside the normal buttons.
		/// </summary>
		[Category( "Appearance" ), DefaultValue( false ), Description( "Indicates whether a Help button is displayed alongside the normal buttons." )]
		public bool HelpVisible
		{
			get
			{
				return this._showHelp;
			}
			set
			{
				this._showHelp = value;
				this.ConfigureCurrentPage();
			}
		}
		#endregion

		#region Paging

		/// <summary>
		/// The default height of the navigation controls at the bottom of the form.
		/// </summary>
		private int _navigationHeight;

		/// <summary>
		/// The default height of the strip at the top of the form used to display the heading.
		/// </summary>
		private int _topBarHeight;

		/// <summary>
		/// The default height and width of the command buttons.
		/// </summary>
		private Size _centerHeight;

		// controls
		private Button _prevButton;
		private Button _nextButton;
		private Button _cancelButton;
		private Button _helpButton;

		/// <summary>
		/// The currently selected wizard page, or null if nothing has
		/// been selected.
		/// </summary>
		[Category( "Paging" ), Description( "The active wizard page." )]
		public XWizardPageBase SelectedPage
		{
			get
			{
				return this._selPage;
			}
			set
			{
				// Only pages already in Controls can be selected; null is allowed and clears the
				// selection.
				if( value != null && !this.Controls.Contains( value ) )
					throw new ArgumentException( "The specified page does not belong to the wizard." );

				// invoke the page methods if necessary
				if( value != null )
					value.OnBeforeDisplay( EventArgs.Empty );

				// select the page
				this._selPage = value;

				// configure various settings in the control based on selected page
				this.ConfigureCurrentPage();
				this.ConfigureButtons();

				// configure the tab order of the controls
				if( this._selPage != null )
					this._selPage.SelectNextControl( null, true, true, true, true );

				// see what control we should focus
				if( this.ActiveControl != null )
					this.ActiveControl.Focus();

				// maybe focus the next button
				else if( this._nextButton.Enabled )
					this._nextButton.Focus();

				// update the form buttons
				this.ConfigureForm();

				// invoke the page methods if necessary
				if( value != null )
					value.OnAfterDisplay( EventArgs.Empty );
			}
		}
		private XWizardPageBase _selPage;

		/// <summary>
		/// Moves to the next page in the control if it is available.
		/// </summary>
		/// <remarks>This method uses the XWizardPageBase.BeforeMoveNext event
		/// on the selected page to see if the navigation should occur, canceling
		/// the event using the CancelEventArgs.Cancel flag.</remarks>
		public virtual void GoNext()
		{
			// if the selected page is null, we can't move anywhere!
			if( this.SelectedPage != null )
			{
				// While navigating, ConfigureButtons disables every button so a second click
				// cannot start another move before this one ends; the finally block always
				// restores them and the cursor, even when the page cancels or a handler throws.
				this._navigating = true;
				this.ConfigureButtons();
				Cursor = Cursors.WaitCursor;

				try
				{
					// get the page
					XWizardPageBase page = this.SelectedPage;

					// fire event on page
					System.ComponentModel.CancelEventArgs cea = new CancelEventArgs();
					page.OnBeforeMoveNext( cea );
					if( cea.Cancel )
						return;

					// if the page is null, fire the finish event
					if( page.NextPage == null )
						this.OnFinish( EventArgs.Empty );

					// otherwise just move the next page
					else
					{
						XWizardPageBase nextPage = page.NextPage;
						this.SelectedPage = nextPage;
					}
				}
				finally
				{
					this._navigating = false;
					this.ConfigureButtons();
					Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Called when the Next button is clicked by the user.
		/// </summary>
		private void _nextButton_Click( object sender, EventArgs e )
		{
			this.GoNext();
		}

		/// <summary>
		/// Moves to the previous page in the control, if it is available.
		/// </summary>
		/// <remarks>This method uses the XWizardPageBase.BeforeMoveBack event
		/// on the selected page to see if the navigation should occur, canceling
		/// the event using the CancelEventArgs.Cancel flag.</remarks>
		public virtual void GoBack()
		{
			// Unlike GoNext there is no null check here, so a selected page must exist before
			// calling this.
			this._navigating = true;
			this.ConfigureButtons();
			Cursor = Cursors.WaitCursor;
			try
			{
				// get the page
				XWizardPageBase page = this.SelectedPage;

				// fire event on page
				System.ComponentModel.CancelEventArgs cea = new CancelEventArgs();
				page.OnBeforeMoveBack( cea );
				if( cea.Cancel )
					return;

				// move page back
				this.SelectedPage = page.PreviousPage;
			}
			finally
			{
				this._navigating = false;
				this.ConfigureButtons();
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Called when the Previous button is clicked by the user.
		/// </summary>
		private void _prevButton_Click( object sender, EventArgs e )
		{
			this.GoBack();
		}

		/// <summary>
		/// Called when the Cancel button is clicked by the user.
		/// </summary>
		private void _cancelButton_Click( object sender, EventArgs e )
		{
			this.OnCancel( EventArgs.Empty );
		}

		/// <summary>
		/// Called when a page is added to the controls collection.
		/// </summary>
		protected override void OnControlAdded( ControlEventArgs e )
		{
			// if we're adding the first page, select it
			if( ( e.Control is XWizardPageBase ) && this.SelectedPage == null )
				this.SelectedPage = ( XWizardPageBase )e.Control;

			else
				this.ConfigureCurrentPage();

			// call the underlying event
			base.OnControlAdded( e );
		}

		/// <summary>
		/// Called when a page is removed from the controls collection. If the user removed
		/// the currently selected page, it's switched out for the applicable page before it
		/// as though the user had gone back a page using the navigation buttons.
		/// </summary>
		protected override void OnControlRemoved( ControlEventArgs e )
		{
			// Falls back to the removed page's previous page when it is still present, else to an
			// introduction page or any page, or null when none remain.
			if( this.SelectedPage == e.Control )
			{
				if( this.Controls.Contains( this.SelectedPage.PreviousPage ) )
					this.SelectedPage = this.SelectedPage.PreviousPage;
				else
					this.SelectedPage = this.GetActivePage();
			}
			else
				this.ConfigureCurrentPage();

			base.OnControlRemoved( e );
		}

		/// <summary>
		/// Called when the wizard has been completed and runs the FormWizard.Finish event.
		/// </summary>
		protected virtual void OnFinish( EventArgs e )
		{
			// handle form
			Form frm = this.FindForm();
			// In a modal form the dialog result closes the form; the event still fires afterwards
			// so handlers can run.
			if( frm != null && frm.Modal )
				frm.DialogResult = DialogResult.OK;

			// fire event
			if( this.Finish != null )
				this.Finish( this, e );
		}

		/// <summary>
		/// Called when the wizard is cancelled and runs the FormWizard.Cancel event.
		/// </summary>
		protected virtual void OnCancel( EventArgs e )
		{
			// handle form
			Form frm = this.FindForm();
			if( frm != null && frm.Modal )
				frm.DialogResult = DialogResult.Cancel;

			// fire event
			if( this.Cancel != null )
				this.Cancel( this, e );
		}

		/// <summary>
		/// Called when the help button is chosen by the user.
		/// </summary>
		private void _helpButton_Click( object sender, EventArgs e )
		{
			this.OnHelpRequested( new HelpEventArgs( Cursor.Position ) );
		}

		#endregion

		#region Footer and Buttons

		/// <summary>
		/// Modifies the front end buttons based upon the current state
		/// of the wizard. Call this method whenever any configuration
		/// state changes which may affect the form.
		/// </summary>
		internal void ConfigureButtons()
		{
			// page state configuration
			this._prevButton.Text = this._prevText;
			// Next shows the Finish caption only when a selected page has no NextPage.
			this._nextButton.Text = ( this.SelectedPage == null || this.SelectedPage.NextPage != null ) ? this._nextText : this._finishText;
			this._cancelButton.Text = this._cancelText;
			this._helpButton.Text = this._helpText;

			if( this._navigating )
			{
				this._prevButton.Enabled = false;
				this._nextButton.Enabled = false;
				this._cancelButton.Enabled = false;
				this._helpButton.Enabled = false;
			}
			else
			{
				// In the designer, Back and Next stay enabled regardless of the page's Allow flags
				// so pages can be browsed while designing.
				this._prevButton.Enabled = ( this.SelectedPage != null && this.SelectedPage.PreviousPage != null && ( this.SelectedPage.AllowMovePrevious || DesignMode ) );
				this._nextButton.Enabled = ( this.SelectedPage != null && ( this.SelectedPage.AllowMoveNext || DesignMode ) );
				this._cancelButton.Enabled = ( this.SelectedPage != null && this.SelectedPage.AllowCancel );
				this._helpButton.Enabled = ( this.SelectedPage != null );
			}
		}

		/// <summary>
		/// Configures the accept/cancel buttons in the parent form. This is usually
		/// called whenever the control is added to or removed from a form.
		/// </summary>
		private void ConfigureForm()
		{
			Form form = this.FindForm();
			// Accept and cancel buttons are not pushed onto the form at design time, where they
			// would be serialized into the designed form.
			if( form != null && !this.DesignMode )
			{
				form.AcceptButton = this._nextButton;
				form.CancelButton = this._cancelButton;
			}
		}

		/// <summary>
		/// Fired when the parent of the control has changed.
		/// </summary>
		protected override void OnParentChanged( EventArgs e )
		{
			base.OnParentChanged( e );
			this.ConfigureForm();
		}

		#endregion

		#region Page Relationships

		/// <summary>
		/// Establishes relationship between two pages.
		/// </summary>
		/// <remarks>While this method is a simple shortcut, if you use it
		/// in a constructor or a designer you will never find a page
		/// missing from your controls collection but yet still referenced
		/// as the next or previous page on another.</remarks>
		public static void SetPagePair( XWizardPageBase firstPage, XWizardPageBase secondPage )
		{
			firstPage.NextPage = secondPage;
			secondPage.PreviousPage = firstPage;
		}

		#endregion

		#region Images

		/// <summary>
		/// Backs the MarginImage property.
		/// </summary>
		private Image _marginImage = null;

		/// <summary>
		/// Backs the BannerImage property.
		/// </summary>
		private Image _bannerImage = null;

		/// <summary>
		/// The background color of the margin on cover pages.
		/// </summary>
		private Color _marginColor = Color.FromArgb( 0, 0, 64 );

		/// <summary>
		/// The font for the title on cover pages.
		/// </summary>
		private Font _headerFont;

		/// <summary>
		/// The image displayed on the left of introduction and finish pages. The
		/// image must have a width of 164 pixels, while the height is made
		/// to fit the size of the window.
		/// </summary>
		[Category( "Appearance" ), DefaultValue( typeof( Image ), null ), AmbientValue( typeof( Image ), null ), Description( "The image displayed on the left of introduction and finish pages. The image must have a width of 164 pixels." )]
		public Image MarginImage
		{
			get
			{
				return _marginImage;
			}
			set
			{
				// Rejected outright rather than scaled, since the margin is painted at the image's
				// own size.
				if( value != null && value.Width != MarginImageWidth )
					throw new ArgumentException( "The margin image must be " + MarginImageWidth + " pixels wide." );
				_marginImage = value;
				if( this.SelectedPage is XCoverWizardPage )
					this.Invalidate();
			}
		}

		/// <summary>
		/// The image displayed at the top right on content pages. The image
		/// must be a 49x49 pixel image.
		/// </summary>
		[Category( "Appearance" ), DefaultValue( typeof( Image ), null ), AmbientValue( typeof( Image ), null ), Description( "The image displayed at the top right on content pages. The image must be 49x49 pixels." )]
		public Image BannerImage
		{
			get
			{
				return this._bannerImage;
			}
			set
			{
				// The banner must be exactly BannerImageMaxSize square because it is drawn into a
				// fixed rectangle of that size.
				if( value != null && ( value.Width != BannerImageMaxSize || value.Height != BannerImageMaxSize ) )
					throw new ArgumentException( "The banner image must be " + BannerImageMaxSize + " pixels wide and " + BannerImageMaxSize + " pixels high." );
				this._bannerImage = value;
				if( this.SelectedPage is XWizardPage )
					this.Invalidate();
			}
		}
		#endregion

		#region Paint

		/// <summary>
		/// Manually draws the control in the window.
		/// </summary>
		protected override void OnPaint( PaintEventArgs e )
		{
			Rectangle bounds = this.ClientRectangle;

			// draw a border around the navigation pane
			e.Graphics.DrawLine( SystemPens.ControlLightLight, bounds.Left, bounds.Bottom - this._navigationHeight - 1, bounds.Right, bounds.Bottom - this._navigationHeight - 1 );
			e.Graphics.DrawLine( SystemPens.ControlDark, bounds.Left, bounds.Bottom - this._navigationHeight - 2, bounds.Right, bounds.Bottom - this._navigationHeight - 2 );

			// paint a cover page
			if( this.SelectedPage is XCoverWizardPage )
				this.PaintCoverWizardPage( e );

			// paint a content page
			else if( this.SelectedPage is XWizardPage )
				this.PaintWizardPage( e );
		}

		/// <summary>
		/// Paints the wizard page when it's a cover wizard page.
		/// </summary>
		private void PaintCoverWizardPage( PaintEventArgs e )
		{
			// create rectangle for margin
			Rectangle marginRect = this.ClientRectangle;
			marginRect.Width = XWizard.MarginImageWidth;
			marginRect.Height -= this._navigationHeight + 2;

			// paint margin rectangle in background
			using( SolidBrush brush = new SolidBrush( this._marginColor ) )
				e.Graphics.FillRectangle( brush, marginRect );

			// paint the margin
			if( this.MarginImage != null )
				e.Graphics.DrawImage( this.MarginImage, new Rectangle( 0, 0, this.MarginImage.Width, this.MarginImage.Height ) );

			// create rectangle for background
			Rectangle backgroundRect = this.ClientRectangle;
			backgroundRect.X += XWizard.MarginImageWidth;
			backgroundRect.Width -= XWizard.MarginImageWidth;
			backgroundRect.Height -= this._navigationHeight + 2;

			// paint background rectangle
			using( SolidBrush brush = new SolidBrush( this.SelectedPage.BackColor ) )
				e.Graphics.FillRectangle( brush, backgroundRect );

			// paint header
			Rectangle headerRect = this.ClientRectangle;
			headerRect.X += XWizard.MarginImageWidth + Control.DefaultFont.Height;
			headerRect.Width -= XWizard.MarginImageWidth + ( Control.DefaultFont.Height * 2 );
			headerRect.Y += Control.DefaultFont.Height;
			using( StringFormat sf = new StringFormat( StringFormat.GenericDefault ) )
			{
				if( this.RightToLeft == RightToLeft.Yes )
					sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				using( SolidBrush brush = new SolidBrush( this.SelectedPage.ForeColor ) )
					e.Graphics.DrawString( this.SelectedPage.Text, _headerFont, brush, headerRect, sf );
			}
		}
		
		/// <summary>
		/// Paints the wizard page when it's a content wizard page.
		/// </summary>
		private void PaintWizardPage( PaintEventArgs e )
		{
			// create top rectangle
			Rectangle topRect = this.ClientRectangle;
			topRect.Height = this._topBarHeight;

			// paint top rectangle and separator
			e.Graphics.FillRectangle( SystemBrushes.Window, topRect );
			e.Graphics.DrawLine( SystemPens.ControlDark, topRect.Left, topRect.Bottom, topRect.Right, topRect.Bottom );
			e.Graphics.DrawLine( SystemPens.ControlLightLight, topRect.Left, topRect.Bottom + 1, topRect.Right, topRect.Bottom + 1 );

			// calculate location of logo
			int offsetX = ( this._topBarHeight - BannerImageMaxSize ) / 2;
			Rectangle logoRect = topRect;
			logoRect.X = logoRect.Right - ( BannerImageMaxSize + offsetX );
			logoRect.Y += offsetX;
			logoRect.Size = new Size( BannerImageMaxSize, BannerImageMaxSize );
			// The title area is narrowed so text never runs under the banner.
			topRect.Width -= BannerImageMaxSize + offsetX;

			// paint banner image
			if( this.BannerImage != null )
				e.Graphics.DrawImage( this.BannerImage, logoRect );
			else
				e.Graphics.FillRectangle( Brushes.DarkBlue, logoRect );

			// create string format, potentially RTL
			using( StringFormat sf = new StringFormat( StringFormat.GenericDefault ) )
			{
				if( this.RightToLeft == RightToLeft.Yes )
					sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

				// adjust top rect
				topRect.X += 23;
				topRect.Width -= 23 + ( Control.DefaultFont.Height / 2 );
				topRect.Y += ( int )( Control.DefaultFont.Height * 0.8f );

				// paint title
				SizeF szF = SizeF.Empty;
				using( Font font = new Font( this.SelectedPage.Font.FontFamily, 16 ) )
				{
					using( SolidBrush brush = new SolidBrush( ( ( XWizardPage )this.SelectedPage ).TextColor ) )
						e.Graphics.DrawString( this.SelectedPage.Text, font, brush, topRect, sf );
					// The measured title height positions the description just below it, even when
					// the title wraps.
					szF = e.Graphics.MeasureString( this.SelectedPage.Text, font, topRect.Size, sf );
				}

				// adjust top rect
				topRect.Y += ( int )Math.Ceiling( szF.Height ) + 1;
				// The description is indented a further 23 pixels relative to the title.
				topRect.X += 23;
				topRect.Width -= 23;

				// paint description
				using( SolidBrush brush = new SolidBrush( ( ( XWizardPage )this.SelectedPage ).DescriptionColor ) )
					e.Graphics.DrawString( ( ( XWizardPage )this.SelectedPage ).Description, this.SelectedPage.Font, brush, topRect, sf );
			}
		}
		#endregion

		#region Page Utilities
		/// <summary>
		/// Retrieves all the items which have this specified page as their
		/// next page.
		/// </summary>
		public XWizardPageBase[] GetPagesWithNextPage( XWizardPageBase nextPage )
		{
			return this.FindPages( nextPage, true );
		}

		/// <summary>
		/// Finds all the items which have this specified page as their
		/// previous page.
		/// </summary>
		public XWizardPageBase[] GetPagesWithPreviousPage( XWizardPageBase previousPage )
		{
			return this.FindPages( previousPage, false );
		}

		/// <summary>
		/// Finds all the items which have either the next or previous page reference pointing
		/// to the specified page, based upon whether incNext is true or not, respectively.
		/// </summary>
		private XWizardPageBase[] FindPages( XWizardPageBase pageToFind, bool incNext )
		{
			// create an array list to hold the pages
			ArrayList list = new ArrayList();

			// loop through pages
			foreach( Control control in this.Controls )
			{
				// if this is a page, add it if it has the specified page as the next/previous page
				if( control is XWizardPageBase )
				{
					XWizardPageBase page = ( XWizardPageBase )control;
					if( ( page.NextPage == pageToFind && incNext == true ) || ( page.PreviousPage == pageToFind && !incNext ) )
						list.Add( page );
				}
			}

			// return the result
			return ( XWizardPageBase[] )list.ToArray( typeof( XWizardPageBase ) );
		}

		/// <summary>
		/// Retrieves the first introduction page in the wizard, or else the
		/// first page of any kind, or null if the wizard holds no pages.
		/// </summary>
		private XWizardPageBase GetActivePage()
		{
			// prefer an introduction page
			foreach( Control control in this.Controls )
			{
				if( control is XWizardIntroductionPage )
					return ( XWizardPageBase )control;
			}

			// otherwise take any page
			foreach( Control control in this.Controls )
			{
				if( control is XWizardPageBase )
					return ( XWizardPageBase )control;
			}

			return null;
		}
		#endregion

		#region Internal Properties

		/// <summary>
		/// Recalculates the heights of the navigation area, the top bar and
		/// the command buttons from the default font.
		/// </summary>
		private void UpdateHeights()
		{
			// calculate new navigation height
			this._navigationHeight = ( int )( Control.DefaultFont.Height * 3.5f );
			this._centerHeight = new Size( ( int )( Control.DefaultFont.Height * 5.8f ), ( int )( Control.DefaultFont.Height * 1.8f ) );
			this._topBarHeight = ( int )( Control.DefaultFont.Height * 4.5f );
			this.ConfigureCurrentPage();
		}

		/// <summary>
		/// Called when the control is resized.
		/// </summary>
		protected override void OnResize( EventArgs e )
		{
			// Heights are refreshed before the base call so Resize handlers, including the
			// designer's, see the new button bounds.
			this.UpdateHeights();
			base.OnResize( e );
		}

		/// <summary>
		/// Configures several settings about the page such as its visibility and location.
		/// </summary>
		internal void ConfigureCurrentPage()
		{
			// page bounds
			if( this.SelectedPage != null )
				this.SelectedPage.Visible = true;
			// Every page is sized and hidden except the selected one, so pages added or removed
			// always end up with the current layout and only one page showing.
			foreach( Control page in this.Controls )
			{
				if( page is XWizardPageBase )
				{
					if( page is XCoverWizardPage )
						page.Bounds = this.CoverPageBounds;
					else
						page.Bounds = this.ContentPageBounds;
					page.Visible = ( page == this.SelectedPage );
				}
			}

			// button bounds
			int offset = this.ClientRectangle.Bottom - ( this._navigationHeight / 2 ) - ( this._centerHeight.Height / 2 );
			int edge = offset - ( this.ClientRectangle.Bottom - this._navigationHeight );

			Rectangle current = new Rectangle( this.ClientRectangle.Right - edge - this._centerHeight.Width, offset, this._centerHeight.Width, this._centerHeight.Height );
			if( this.HelpVisible )
			{
				this._helpButton.Bounds = current;
				current.Offset( -( this._centerHeight.Width + edge ), 0 );
			}
			this._helpButton.Visible = this.HelpVisible;
			this._cancelButton.Bounds = current;
			// Buttons are laid out right to left: Help (when visible), Cancel, Next, then Back.
			// Back gets no gap before Next so the two read as one pair.
			current.Offset( -( this._centerHeight.Width + edge ), 0 );
			this._nextButton.Bounds = current;
			current.Offset( -( this._centerHeight.Width ), 0 );
			this._prevButton.Bounds = current;

			// repaint ourselves
			this.Invalidate();
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new XWizard instance.
		/// </summary>
		public XWizard()
		{
			// setup painting routines
			this.SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true );
			this.SetStyle( ControlStyles.ResizeRedraw, true );
			// The fixed-size styles are set together with resize redraw so the whole control
			// repaints on resize, since the layout depends on the full client size.
			this.SetStyle( ControlStyles.FixedWidth | ControlStyles.FixedHeight, true );

			// setup button one
			this._prevButton = new Button();
			this._prevButton.FlatStyle = FlatStyle.System;
			this._prevButton.Click += new EventHandler( _prevButton_Click );
			// High tab indices keep the command buttons after any controls on the pages.
			this._prevButton.TabIndex = 1000;

			// setup button two
			this._nextButton = new Button();
			this._nextButton.FlatStyle = FlatStyle.System;
			this._nextButton.Click += new EventHandler( _nextButton_Click );
			this._nextButton.TabIndex = 1001;

			// setup button three
			this._cancelButton = new Button();
			this._cancelButton.FlatStyle = FlatStyle.System;
			this._cancelButton.Click += new EventHandler( _cancelButton_Click );
			this._cancelButton.TabIndex = 1002;

			// setup button four
			this._helpButton = new Button();
			this._helpButton.FlatStyle = FlatStyle.System;
			this._helpButton.Click += new EventHandler( _helpButton_Click );
			this._helpButton.TabIndex = 1003;
			this._helpButton.Visible = false;

			// add to control collection
			Control[] subs = new Control[] { this._prevButton, this._nextButton, this._cancelButton, this._helpButton };
			this.Controls.AddRange( subs );

			// setup the header font
			this._headerFont = new Font( "Verdana", 12.0f, FontStyle.Bold, GraphicsUnit.Point );

			// configure heights
			this.UpdateHeights();

			// configure initial state
			this.SelectedPage = null;
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Disposes the control and its subcontrols.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The header font is created by this control, so it is disposed here; images
				// assigned from outside are not.
				this._headerFont.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#endregion
	}
}
