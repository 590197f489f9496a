/*
 * Shows a login dialog that lists innkeeper users and, depending on the server's login option,
 * asks for a password or hides that field. The constructor reads the option and the user active at
 * that moment, sizes the form, fills the list and preselects the last saved name. DoLogin, reached
 * from the OK button or the Enter key, logs out a different active user, calls Session.Login and
 * saves the chosen name on success. When the dialog closes with no active user but one was active
 * at opening, that user is logged back in.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;

using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Client.Properties;

namespace Norvedex.Pms.Client
{
	public partial class Login : PmsForm
	{
		/// <summary>
		/// Set once per type through reflection to the declaring class name, used to tag every log
		/// context here.
		/// </summary>
		private static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

		private const int PasswordEnabledHeight = 210;
		private const int PasswordDisabledHeight = 184;

		private UserCollection _users;
		private LoginScreenOption _option = LoginScreenOption.EnabledWithPasswords;
		/// <summary>
		/// User active when the dialog opened; OnClosed uses it to restore the session after a
		/// cancel.
		/// </summary>
		private User _originalUser;

		/// <summary>
		/// Returned by Run; set true only after a successful login or when the selected user is
		/// already the active one.
		/// </summary>
		private bool _result;

		public Login()
		{
			using ( var context = Log.PushContext(LogContext, "Constructor"))
			{
				InitializeComponent();

				ShowInTaskbar = true;

				_option = Session.State.Server.LoginOption;
				_originalUser = Session.ActiveUser;

				// The two password-free options share one layout, and focus goes to the first
				// visible input.
				switch ( _option )
				{
					case LoginScreenOption.EnabledWithPasswords:
						this.Height = PasswordEnabledHeight;
						lblLogin.Text = Messages.LoginWithPasswordsMessage;
						txtPassword.Visible = true;
						lblPassword.Visible = true;
						txtPassword.Select( );
						break;
					case LoginScreenOption.EnabledWithoutPasswords:
					case LoginScreenOption.Disabled:
						lblLogin.Text = Messages.LoginWithoutPasswordsMessage;
						this.Height = PasswordDisabledHeight;
						txtPassword.Visible = false;
						lblPassword.Visible = false;
						ddlLoginName.Select( );
						break;
				}

				// The designer binds the list with ValueMember "ID" and DisplayMember
				// FullNameFirstFirst.
				_users = UserCollection.Get( UserType.Innkeeper );
				ddlLoginName.DataSource = _users;

				try
				{
					// FindString matches by display text, which SetLastLoginName saves as
					// FullNameFirstFirst; errors are only logged so the form still opens.
					if ( !string.IsNullOrEmpty( Settings.Default.LastLoginName ) )
					{
						int itemIndex = ddlLoginName.FindString( Settings.Default.LastLoginName );
						if ( itemIndex != -1 )
						{
							ddlLoginName.SelectedIndex = itemIndex;
						}
					}
				}
				catch ( Exception ex )
				{
					Log.Warn( LogContext, ex );
				}
			}
		}

		public bool Run()
		{
			this.Text = Messages.ApplicationName + " Login";
			this.ShowDialog( );
			return _result;
		}

		private void btnLogin_Click( object sender, EventArgs e )
		{
			DoLogin();
		}

		private void DoLogin()
		{
			using ( var context = Log.PushContext(LogContext, "DoLogin"))
			{
				try
				{
					Log.Debug( "Beginning login process" );
					// SelectedValue holds the user ID, converted to double for the lookup.
					User selectedUser = ( User ) _users.GetByID( Convert.ToDouble( ddlLoginName.SelectedValue ) );

					// Copying the stored password in lets the same Session.Login call serve the
					// password-free options.
					if ( _option != LoginScreenOption.EnabledWithPasswords )
					{
						txtPassword.Text = selectedUser.Password;
					}

					var currentUser = Session.ActiveUser;

					if ( currentUser != null )
					{
						if ( currentUser.ID == selectedUser.ID )
						{
							_result = true;
							this.Close( );
						}
						else
						{
							Session.LogOut( );
						}
					}

					string message;

					// On failure the dialog stays open with the returned message so the user can
					// retry.
					if ( !Session.Login( selectedUser.LoginName, txtPassword.Text.Trim( ), out message ) )
					{
						Log.WarnFormat( "{0} login attempt failed for user {1}: {2}", Messages.ApplicationName, selectedUser.LoginName, message );
						MessageBox.Show( this, message );
					}
					else
					{
						Log.InfoFormat( "Logged into {0} as {1}", Messages.ApplicationName, selectedUser.LoginName );
						SetLastLoginName( selectedUser );

						_result = true;
						this.DialogResult = DialogResult.OK;

						this.Close( );
					}
				}
				catch ( Exception ex )
				{
					Log.Warn( "Problem during login process", ex );
				}
			}
		}

		private static void SetLastLoginName(User selectedUser)
		{
			using ( var context = Log.PushContext(LogContext, "SetLastLoginName"))
			{
				try
				{
					Settings.Default.LastLoginName = selectedUser.FullNameFirstFirst;
					Settings.Default.Save( );
				}
				catch ( Exception ex )
				{
					Log.Warn( "Unable to save last logged in user", ex );
				}
			}
		}

		private void SetValidationStatus( Control control, bool isValid, string errorMessage, CancelEventArgs e )
		{
			if ( isValid )
			{
				errorProvider.SetError( control, string.Empty );
			}
			else
			{
				errorProvider.SetError( control, errorMessage );

				// While the dialog is being cancelled, an invalid field does not block closing.
				if ( this.DialogResult != DialogResult.Cancel )
				{
					e.Cancel = true;
				}
			}
		}

		protected override bool ProcessDialogKey( Keys keyData )
		{
			// Escape and Enter are handled here for the whole form, so Enter anywhere starts a
			// login.
			if ( keyData == Keys.Escape )
			{
				this.Close( );
				return true;
			}
			else if ( keyData == Keys.Enter || keyData == Keys.Return )
			{
				DoLogin();
				return true;
			}

			return base.ProcessDialogKey( keyData );
		}

		private void Login_FormClosing( object sender, FormClosingEventArgs e )
		{
			// A count of one or less means this dialog is the only open form, so closing it ends
			// the application.
			if (Application.OpenForms.Count <= 1)
			{
				DialogResult = DialogResult.Cancel;
				Application.Exit();
			}
		}

		public static DialogResult ShowLogin( Control owner )
		{
			// The owner shows a wait cursor while the dialog is built and shown; the dialog is
			// disposed before the cursor is reset.
			owner.Cursor = Cursors.WaitCursor;
			DialogResult dlgResult;
			using ( Login login = new Login( ) )
			{
				dlgResult = login.ShowDialog( owner );
			}
			owner.Cursor = Cursors.Default;
			return dlgResult;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		protected override void OnClosed( EventArgs e )
		{
			//this happens when you open the login page up while you're logged in, and then cancel the dialog
			if ( Session.ActiveUser == null && _originalUser != null )
			{
				string message;
				Session.Login( _originalUser.LoginName, _originalUser.Password, out message );
			}

			base.OnClosed( e );
		}
	}
}
