using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Norvedex.Common.UI.Win
{
	/// <summary>
	/// Handles the designer functionality for the XWizard class.
	/// </summary>
	internal class XWizardDesigner : ParentControlDesigner
	{
		#region Page Modification

		// Internal storage for Verbs property, so we don't constantly create verb objects
		private DesignerVerbCollection _verbs = null;

		// Internal storage for ChoosePage button bounds.
		private Rectangle _buttonBounds;

		/// <summary>
		/// Called to retrieve the verbs to display in the document outline and elsewhere.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				// create the verbs lazily
				if( this._verbs == null )
				{
					// create the verbs
					DesignerVerb choose = new DesignerVerb( "Choose &Page", new EventHandler( ChoosePageEvent ) );
					DesignerVerb fit = new DesignerVerb( "Fit &Form", new EventHandler( FitFormEvent ) );

					// add the verbs to the collection
					this._verbs = new DesignerVerbCollection(
						new DesignerVerb[]
							{
								choose,
								fit
							}
						);
				}

				// return the collection to the caller
				return this._verbs;
			}
		}

		/// <summary>
		/// Shows the dialog used for choosing the active page.
		/// </summary>
		private void ChoosePage()
		{
			// retrieve the IUIService
			IUIService service = ( IUIService )GetService( typeof( IUIService ) );

			// show the dialog to the user
			using( WizardDesigner designer = new WizardDesigner( this.Wizard ) )
			{
				// backup the current page, so we can restore it if the user
				// cancels this operation.
				XWizardPageBase backupPage = this.Wizard.SelectedPage;

				// fire the selected page event
				if( designer.ShowDialog( service.GetDialogOwnerWindow() ) == DialogResult.Cancel )
					this.Wizard.SelectedPage = backupPage;
				else
					this.SelectPage( designer.GetActivePage() );
			}
		}

		/// <summary>
		/// Selects the specified object to be the page and fires pertinent events.
		/// </summary>
		internal void SelectPage( XWizardPageBase page )
		{
			ISelectionService service = ( ISelectionService )GetService( typeof( ISelectionService ) );
			// Setting through the property descriptor lets the designer record the change for undo
			// and serialization, unlike a direct assignment.
			TypeDescriptor.GetProperties( this.Wizard )
				[ "SelectedPage" ].SetValue( this.Wizard, page );
			if( this.Wizard.SelectedPage != null )
				service.SetSelectedComponents( new object[] { this.Wizard.SelectedPage }, SelectionTypes.Replace );
		}

		/// <summary>
		/// Called when the ChoosePage verb is clicked.
		/// </summary>
		private void ChoosePageEvent( object sender, EventArgs e )
		{
			// select the page
			this.ChoosePage();
		}

		/// <summary>
		/// Fits the form to the contents of the wizard control.
		/// </summary>
		private void FitForm()
		{
			// set location to origin
			TypeDescriptor.GetProperties( this.Wizard )
				[ "Location" ].SetValue( this.Wizard, new Point( 0, 0 ) );

			// get the parent form
			Form frm = this.Wizard.Parent as Form;
			// Only a wizard hosted directly on a form is fitted; the form's client size is set to
			// the wizard size.
			if( frm != null )
				TypeDescriptor.GetProperties( frm )
					[ "ClientSize" ].SetValue( frm, this.Wizard.Size );
		}

		/// <summary>
		/// Called when the FitForm verb is clicked.
		/// </summary>
		private void FitFormEvent( object sender, EventArgs e )
		{
			this.FitForm();
		}

		#endregion

		#region Rendering

		/// <summary>
		/// Called to paint additional items atop the design surface.
		/// </summary>
		protected override void OnPaintAdornments( PaintEventArgs e )
		{
			base.OnPaintAdornments( e );

			// get the new underline font
			using( Font fnt = new Font( this.Control.Font, FontStyle.Underline ) )
			{
				// create the brush
				using( SolidBrush brush = new SolidBrush( SystemColors.HotTrack ) )
				{
					// setup general format
					using( StringFormat sf = new StringFormat( StringFormat.GenericDefault ) )
					{
						sf.LineAlignment = StringAlignment.Center;
						e.Graphics.DrawString( "Choose Page", fnt, brush, this._buttonBounds, sf );
					}
				}
			}
		}

		/// <summary>
		/// Resizes the button rectangle when the wizard is resized.
		/// </summary>
		private void ResizeEvent( object sender, EventArgs e )
		{
			// The Choose Page link shares the Back button's row but sits at the left edge, 200
			// pixels wide.
			Rectangle rect = this.Wizard.PreviousButtonBounds;
			rect.X = 10;
			rect.Width = 200;
			this._buttonBounds = rect;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Called when we start dragging the mouse within the designer area.
		/// </summary>
		protected override void OnMouseDragBegin( int x, int y )
		{
			// move to the previous/next page if the user is over it
			Point point = this.Wizard.PointToClient( new Point( x, y ) );
			// Back and Next clicks in the designer move between pages instead of starting a drag;
			// a press on the link is also kept from the base drag handling.
			if( this.Wizard.PreviousButtonBounds.Contains( point ) )
			{
				if( this.Wizard.SelectedPage != null && this.Wizard.SelectedPage.PreviousPage != null )
				{
					this.Wizard.SelectedPage = this.Wizard.SelectedPage.PreviousPage;
				}
			}
			else if( this.Wizard.NextButtonBounds.Contains( point ) )
			{
				if( this.Wizard.SelectedPage != null && this.Wizard.SelectedPage.NextPage != null )
				{
					this.Wizard.SelectedPage = this.Wizard.SelectedPage.NextPage;
				}
			}				
			else if( !this._buttonBounds.Contains( point ) )
				base.OnMouseDragBegin( x, y );
		}

		/// <summary>
		/// Called when we are releasing the mouse while doing a drag
		/// sequence within the designer.
		/// </summary>
		protected override void OnMouseDragEnd( bool cancel )
		{
			// cancel this operation if we're either button
			Point point = this.Wizard.PointToClient( Cursor.Position );
			// The button press was already handled in OnMouseDragBegin, so the base drag end is
			// skipped.
			if( this.Wizard.PreviousButtonBounds.Contains( point ) || this.Wizard.NextButtonBounds.Contains( point ) )
				return;

			// show the page screen if they chose the button
			if( this._buttonBounds.Contains( point ) )
				this.ChoosePage();
			else
				base.OnMouseDragEnd( cancel );
		}

		/// <summary>
		/// Called when the cursor needs to be set within the design surface.
		/// </summary>
		protected override void OnSetCursor()
		{
			Point point = this.Wizard.PointToClient( Cursor.Position );
			if( !this.Wizard.PreviousButtonBounds.Contains( point ) && !this.Wizard.NextButtonBounds.Contains( point ) && !this._buttonBounds.Contains( point ) )
				base.OnSetCursor();
			else
				Cursor.Current = Cursors.Hand;
		}

		#endregion

		#region Property Helpers

		/// <summary>
		/// Retrieves the wizard instance we're attached to.
		/// </summary>
		private XWizard Wizard
		{
			get
			{
				return this.Control as XWizard;
			}
		}
		#endregion

		#region Designer Services

		/// <summary>
		/// Initializes the designer.
		/// </summary>
		/// <param name="component">The component to initialize.</param>
		public override void Initialize( IComponent component )
		{
			base.Initialize( component );

			// register to watch for resizes
			this.Control.Resize += new EventHandler( ResizeEvent );
			// Called once by hand so the link bounds exist before the first resize.
			this.ResizeEvent( null, null );
		}

		/// <summary>
		/// Create the initial pages.
		/// </summary>
		public override void InitializeNewComponent( IDictionary defaultValues )
		{
			// call base class method first
			base.InitializeNewComponent( defaultValues );

			// get the design host
			IDesignerHost host = ( IDesignerHost )GetService( typeof( IDesignerHost ) );

			// create our pages
			XWizardIntroductionPage page1 = ( XWizardIntroductionPage )host.CreateComponent( typeof( XWizardIntroductionPage ) );
			XWizardFinishPage page2 = ( XWizardFinishPage )host.CreateComponent( typeof( XWizardFinishPage ) );
			XWizardPage page3 = ( XWizardPage )host.CreateComponent( typeof( XWizardPage ) );

			// add them to the wizard
			this.Wizard.Controls.AddRange( new Control[] { page1, page3, page2 } );

			// create relationships
			page1.NextPage = page3;
			page3.NextPage = page2;
			page3.PreviousPage = page1;
			page2.PreviousPage = page3;
		}

		/// <summary>
		/// Disposes the designer and unregisters some handlers.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Detaches the handler attached in Initialize so the control does not keep the
				// designer alive.
				this.Control.Resize -= new EventHandler( ResizeEvent );
			}
			base.Dispose( disposing );
		}
		#endregion
	}
}
