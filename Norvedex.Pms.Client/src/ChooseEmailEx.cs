/*
 * Lets the user edit and address an email: the message bytes are written to a temporary RTF file
 * and opened in the embedded document framer. On Send, the edited document is saved to a second
 * temporary file, which the caller's email details then read back. The static ShowDialog fills and
 * reads these files and removes them afterwards, while the Send handler only validates the To
 * field and writes the output file.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Email;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client {
  public partial class ChooseEmailEx : PmsForm {
    private string _temp;
    private string _tempout;

    public ChooseEmailEx() {
      // GetTempFileName creates an empty file and returns its path, and the extension is added to
      // that path, so the file that is created stays on disk until cleanup.
      _temp    = System.IO.Path.GetTempFileName() + ".rtf";
      _tempout = System.IO.Path.GetTempFileName() + ".doc";
      InitializeComponent();
      dsoFramer.EventsEnabled = true;
      dsoFramer.Select();
    }

    private void btnOk_Click( object sender, EventArgs e ) {
      this.DialogResult = DialogResult.OK;
    }

    protected override void OnShown( EventArgs e ) {
      base.OnShown( e );
    }

    protected override void OnMove( EventArgs e ) {
      base.OnMove( e );
    }

    public static DialogResult ShowDialog( System.Windows.Forms.Control owner, ref EmailDetails emailDetails ) {
      using( ChooseEmailEx email = new ChooseEmailEx() ) {
        // The framer is handed a file path rather than bytes, so the content must be on disk
        // before Open.
        System.IO.File.WriteAllBytes( email._temp, emailDetails.Content );

        try {
          email.dsoFramer.Open( email._temp );
        } catch( Exception e ) {
          System.Windows.Forms.MessageBox.Show( "Failed opening dsoframer: " + e.ToString() );
          return DialogResult.Cancel;
        }
        email.panelRecipient.Prepare( false, emailDetails );

        DialogResult returnValue = email.ShowDialog( owner );
        if( returnValue == DialogResult.OK ) {
          email.panelRecipient.Save( ref emailDetails );
          // The .doc file exists here only because the Send handler saved it before it set OK.
          emailDetails.Content = System.IO.File.ReadAllBytes( email._tempout );
        }

        // Cleanup is best effort: any failure to delete is ignored, and the dialog result is still
        // returned.
        try {
          System.IO.File.Delete( email._temp );
          System.IO.File.Delete( email._tempout );
          // ChangeExtension with null removes the added extension, which gives back the files
          // GetTempFileName created in the constructor.
          System.IO.File.Delete( System.IO.Path.ChangeExtension( email._temp, null ) );
          System.IO.File.Delete( System.IO.Path.ChangeExtension( email._tempout, null ) );
        } catch {
        }
        return returnValue;
      }
    }

    private void btnDontThinkImOK_Click( object sender, EventArgs e ) {
      // Reset to None so that each early return below keeps the modal dialog open.
      this.DialogResult = DialogResult.None;
      if( !ValidateEmail( this.panelRecipient.txtTo ) ) {
        return;
      }
      try {
        dsoFramer.Save( _tempout, true, null, null );
      } catch( Exception exception ) {
        System.Windows.Forms.MessageBox.Show( "Failed resaving dsoframer: " + exception.ToString() );
        return;
      }
      // Setting OK on a modal form ends ShowDialog, so ShowDialog can then read back _tempout.
      this.DialogResult = DialogResult.OK; // this time for reals
      this.Close();
    }

    private void btnNotReallyCancel_Click( object sender, EventArgs e ) {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }
  }
}
