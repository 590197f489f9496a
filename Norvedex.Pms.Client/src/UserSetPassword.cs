/*
 * Takes a new password twice and, when both entries match, assigns it to the given user. The
 * static ShowDialog manages the edit. On OK it applies the pending edit on the user's parent, or
 * saves a user that has no parent. On any other result it cancels the parent's edit.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client {
  public partial class UserSetPassword : PmsForm {
    private User _user;

    public UserSetPassword() {
      InitializeComponent();
    }

    public static DialogResult ShowDialog( User u, System.Windows.Forms.Control owner ) {
      var result = DialogResult.Abort;
      // Worked out before the dialog opens, and used after it closes to choose whether to commit
      // or cancel through the parent.
      var isChild = u.Parent != null;
      owner.Cursor = Cursors.WaitCursor;
      using( UserSetPassword form = new UserSetPassword() ) {
        form._user = u;
        form.AddBindings();
        form.Text = "Set Password for " + u.FullNameFirstFirst;
        result = form.ShowDialog( owner );
        if( result == DialogResult.OK ) {
          if( isChild ) {
            u.Parent.ApplyEdit();
          } else {
            u.Save();
          }
        } else {
          if( isChild ) {
            u.Parent.CancelEdit();
          }
        }
      }
      owner.Cursor = Cursors.Default;
      return result;
    }

    /// <summary>
    /// This only shows the error: e.Cancel is never set, so focus can still leave the field, and
    /// SetPassword checks the match again.
    /// </summary>
    private void txtConfirmPassword_Validating( object sender, System.ComponentModel.CancelEventArgs e ) {
      if( !this.PasswordsMatch() ) {
        errorProvider.SetError( txtConfirmPassword, "Please type the same password into both the Password and Confirm Password fields." );
      } else {
        errorProvider.SetError( txtConfirmPassword, "" );
      }
    }

    private void AddBindings() {
    }

    private bool PasswordsMatch() {
      return this.txtConfirmPassword.Text == this.txtPassword.Text;
    }

    private void btnDontSayImOK_Click( object sender, System.EventArgs e ) {
      SetPassword();
    }

    private void SetPassword() {
      if( !PasswordsMatch() ) {
        var message = "Password and Confirm Password must match.";
        ShowMessage( this, message );
        errorProvider.SetError( txtConfirmPassword, message );
        txtConfirmPassword.Focus();
        return;
      }
      // The password is assigned only after the match check, and ShowDialog commits it afterwards.
      _user.Password = txtPassword.Text;
      this.DialogResult = DialogResult.OK;
      Close();
    }

    /// <summary>
    /// Escape closes the form, and Enter goes through the same match check as the OK button. Both
    /// keys are still passed on to the base class.
    /// </summary>
    protected override bool ProcessDialogKey( Keys keyData ) {
      if( keyData == Keys.Escape ) {
        this.Close();
      }
      if( keyData == Keys.Return ) {
        SetPassword();
      }
      return base.ProcessDialogKey( keyData );
    }
  }
}
