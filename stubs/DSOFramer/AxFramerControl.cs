// Stands in for AxDSOFramer.AxFramerControl (aximp wrapper of the DSOFramer ActiveX control, dsoframer.ocx),
// which embeds Word to edit a document. Here a plain control with a RichTextBox: Open loads an RTF (or plain text)
// file, Save writes the edited text back as RTF. Only the members ChooseEmailEx and its designer use.
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace AxDSOFramer {
  public class AxFramerControl : UserControl, ISupportInitialize {
    private readonly RichTextBox _editor = new RichTextBox { Dock = DockStyle.Fill };

    public AxFramerControl() { Controls.Add( _editor ); }

    /// <summary>The persisted ActiveX state the designer sets; the stand-in keeps it and ignores it.</summary>
    [Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    public AxHost.State OcxState { get; set; }

    public bool EventsEnabled { get; set; }

    public void Open( object document ) {
      string path = (string)document;
      if( !File.Exists( path ) ) throw new FileNotFoundException( "Document not found", path );
      try { _editor.LoadFile( path, RichTextBoxStreamType.RichText ); }
      catch( System.ArgumentException ) { _editor.LoadFile( path, RichTextBoxStreamType.PlainText ); }
    }

    public void Save( object saveAsDocument, object overwriteExisting, object webUsername, object webPassword ) {
      string path = (string)saveAsDocument;
      if( File.Exists( path ) && !( overwriteExisting is bool b && b ) ) throw new IOException( "File exists: " + path );
      _editor.SaveFile( path, RichTextBoxStreamType.RichText );
    }

    public void BeginInit() { }
    public void EndInit() { }
  }

  // The event argument classes of the control's events (the delegates are in the client's AxDSOFramer/DSOFramerEvents.cs).
  public class _DFramerCtlEvents_BeforeDocumentClosedEvent { }
  public class _DFramerCtlEvents_BeforeDocumentSavedEvent { }
  public class _DFramerCtlEvents_OnActivationChangeEvent { }
  public class _DFramerCtlEvents_OnDocumentOpenedEvent { }
  public class _DFramerCtlEvents_OnFileCommandEvent { }
  public class _DFramerCtlEvents_OnSaveCompletedEvent { }
}
