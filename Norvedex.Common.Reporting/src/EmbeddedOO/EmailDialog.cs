using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common.Email;
using uno;
using unoidl.com.sun.star.awt;
using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.frame;
using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.uno;


namespace Norvedex.Common.Reporting.EmbeddedOO
{
    /// <summary>
    /// main executing class 
    /// </summary>
    public class EmailDialog
    {
        public string HtmlFile { get; internal set; }

        #region Dialog Resolution Handling
        //defining the dialog size types
        public enum DialogSize { MinSize, MedSize, MaxSize };

        //defining the diferent sizes of the components
        private Dictionary<DialogSize, Size[]> sizes = new Dictionary<DialogSize, Size[]>
        {
            { DialogSize.MinSize, new Size[] { new Size(410, 340), new Size(780, 440), new Size(325, 320) } },
            { DialogSize.MedSize, new Size[] { new Size(510, 440), new Size(975, 590), new Size(425, 420) } },
            { DialogSize.MaxSize, new Size[] { new Size(605, 465), new Size(1160, 630), new Size(520, 445) } }
        };
        #endregion

        private EmailDetails details;
        /// <summary>
        /// Copies the body into a temporary .rtf file because the document is loaded by URL.
        /// Path.GetTempFileName creates an empty .tmp file; appending .rtf gives a different path,
        /// which is the one written and loaded.
        /// </summary>
        public EmailDialog(EmailDetails details)
        {
            this.details = details;

            tempfile = Path.GetTempFileName() + ".rtf";
            tempoutputfile = Path.GetTempFileName() + ".rtf";

            File.WriteAllBytes(tempfile, details.Content);
        }

        #region Dialog Calling

        private DialogDocument oDialogDocument;
        private XTextComponent EmailTextBox;
        private XTextComponent SubjectTextBox;
        private XComponent xComponent;
        private MessageWarnBox messageBox;
        private string tempoutputfile;
        private string tempfile;
        private bool _result;

        /// <summary>
        /// Blocks until the office dialog ends. Returns true only when Send succeeded with a valid
        /// address; Cancel or closing the dialog leaves false. On success details holds the edited
        /// recipient, subject and HTML body.
        /// </summary>
        public bool ShowDialog(Control control)
        {
            // Both dimensions come from the screen showing the control. In sizes, entry 0 per size
            // is the dialog, entry 1 the embedded document area and entry 2 the Send button
            // position, with Cancel placed 45 units to its right.
            int width = Screen.FromControl(control).Bounds.Width;
            int height = Screen.FromControl(control).Bounds.Height;

            //determining the size to use acording to the resolution of the application
            DialogSize size = DialogSize.MinSize;
            //default value used if the resolution is lower that 1024 X 768
            if (width >= 1024 && height >= 768)
                size = DialogSize.MedSize;
            // Checked after MedSize so it overrides it; width and height must both reach the
            // threshold. Example: 1366 x 768 stays MedSize because 768 is below 800; 1920 x 1080
            // gets MaxSize.
            if (width >= 1280 && height >= 800)
                size = DialogSize.MaxSize;

            try
            {
                //bootstrapping the OpenOffice Process
                XComponentContext xContext = uno.util.Bootstrap.bootstrap();
                XMultiComponentFactory xMCF = xContext.getServiceManager();

                // instantiate the original dialog object providing the usual functionality
                oDialogDocument = new DialogDocument(xContext, xMCF);

                // The Dialog has to be initialized
                oDialogDocument.initialize(new string[] { "Height", "Name", "PositionX", "PositionY", "Step", "TabIndex", "Title", "Width" },
                new Any[] { new Any(sizes[size][0].Height), new Any("Dialog1"), new Any(10), new Any(10), new Any(0), new Any((short)0), new Any("Email Preview"), new Any(sizes[size][0].Width) });

                // A window Peer has to be created for the dialog
                oDialogDocument.createWindowPeer();

                // instantiate a fixedtext and leave editing mode
                object oFixedText = oDialogDocument.m_xMSFDialogModel.createInstance("com.sun.star.awt.UnoControlFixedTextModel");
                XMultiPropertySet xLstModelPSet = (XMultiPropertySet)oFixedText;
                oDialogDocument.m_xDlgModelNameContainer.insertByName("Headerlabel", new Any(oFixedText.GetType(), oFixedText));

                //setting the rest of components
                oDialogDocument.insertFixedText(oDialogDocument, 10, 12, 30, 1, "Email ");
                EmailTextBox = oDialogDocument.insertEditField(oDialogDocument, oDialogDocument, 40, 10, 180);
                EmailTextBox.setText(details.To);

                oDialogDocument.insertFixedText(oDialogDocument, 10, 30, 30, 1, "Subject: ");
                SubjectTextBox = oDialogDocument.insertEditField(oDialogDocument, oDialogDocument, 40, 28, 180);
                SubjectTextBox.setText(details.Subject);

                // The temp RTF is loaded editable into the dialog; xComponent keeps the loaded
                // document so Send can export the edited text.
                xComponent = oDialogDocument.showDocumentinDialogWindow(oDialogDocument.m_xWindowPeer, new Rectangle(10, 80, sizes[size][1].Width, sizes[size][1].Height), Helpers.PathConverter(tempfile));

                // Each listener holds this instance, which is how the handlers reach the text
                // boxes, the document and the temp paths.
                oDialogDocument.insertButton(new EmailSender(this), sizes[size][2].Width, sizes[size][2].Height, 40, "Send Email", 0);

                oDialogDocument.insertButton(new EmailCancel(this), sizes[size][2].Width + 45, sizes[size][2].Height, 30, "Cancel", 0);

                //incializing the warning box
                messageBox = new MessageWarnBox(xContext, xMCF);

                //brining the openoffice dialog to the front
                oDialogDocument.m_xTopWindow.toFront();

                //ejecuting the dialog
                oDialogDocument.executeDialog();
            }
            catch (System.Exception e)
            {
                // Any failure, UNO or not, is rethrown as a plain Exception with the full original
                // text and the original as inner exception; the finally block still runs.
                throw new System.Exception(e.ToString(), e);
            }
            finally
            {
                // Disposes the dialog whether it ended through Send, Cancel or an exception.
                if (oDialogDocument != null && oDialogDocument.m_xComponent != null)
                {
                    using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name,
                                            MethodBase.GetCurrentMethod().Name))
                    {
                        oDialogDocument.m_xComponent.dispose();
                        Log.Info("OPEN OFFICE EMAILPREVIEW - Disposing.... All");

                    }
                }
            }
            return _result;

        }

        /// <summary>
        /// wraper classes that execute the required actions after a user action
        /// </summary>

        class EmailSender : XActionListener
        {
            public EmailDialog emailDialog;
            public EmailSender(EmailDialog emailDialog)
            {
                this.emailDialog = emailDialog;
            }

            //needed
            public void disposing(EventObject Source)
            {
                // Called when the button's broadcaster is disposed. Both listeners delete the same
                // input file; File.Delete does not throw when it is already gone.
                using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name,
                                        MethodBase.GetCurrentMethod().Name))
                {

                    File.Delete(emailDialog.tempfile);
                    File.Delete(Path.ChangeExtension(emailDialog.tempfile, null));
                    File.Delete(Path.ChangeExtension(emailDialog.tempoutputfile, null));
                    Log.Info("OPEN OFFICE EMAILPREVIEW - Deleted " + emailDialog.tempfile + "Need to delete the output file:" + emailDialog._result);
                }

            }
            public void actionPerformed(ActionEvent rEvent)
            {
                using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name,
                                        MethodBase.GetCurrentMethod().Name))
                {
                    // Validated before anything is written, so an invalid entry leaves details and
                    // the temp files untouched and keeps the dialog open.
                    string email = emailDialog.EmailTextBox.getText();

                    //validate email text address 
                    if (Lib.ValidateEmail(email))
                    {
                        Log.Info("OPEN OFFICE EMAILPREVIEW - Storing Info in a the temp file :" + emailDialog.tempoutputfile);
                        // To and Subject are written back into the caller's details object, so the
                        // caller sees the edits after ShowDialog returns.
                        emailDialog.details.To = emailDialog.EmailTextBox.getText();
                        emailDialog.details.Subject = emailDialog.SubjectTextBox.getText();

                        //saving the current document to a html Page
                        Helpers.SaveDocument(emailDialog.xComponent, emailDialog.tempoutputfile, Helpers.ExportFormat.Html);
                        // The body that started as RTF is now HTML; its images sit in a folder
                        // named after the output file plus _files, next to it.
                        Log.Info("OPEN OFFICE EMAILPREVIEW - Stored Info in a the temp file :" + emailDialog.tempoutputfile);

                        //crating an email configuration by using the input values to set the emaildetails for the report

                        emailDialog.details.Content = File.ReadAllBytes(emailDialog.tempoutputfile);
                        Log.Info("OPEN OFFICE EMAILPREVIEW - loading the content of the file :" + emailDialog.tempoutputfile);

                        // The only place the result becomes true. It is set before the dialog ends,
                        // because executeDialog may return in ShowDialog as soon as endExecute runs;
                        // the output file is deleted after its bytes are already held in details.Content.
                        emailDialog._result = true;
                        //ending the execution of the dialog
                        emailDialog.oDialogDocument.endExecute();
                        File.Delete(emailDialog.tempoutputfile);
                        Log.Info("OPEN OFFICE EMAILPREVIEW - Deleted " + emailDialog.tempoutputfile);

                    }
                    //if not throw a warning box
                    else
                        emailDialog.messageBox.showErrorMessageBox(
                                                emailDialog.oDialogDocument.m_xWindowPeer, "Error", "Invalid email address entered");

                }
            }
        }

        class EmailCancel : XActionListener
        {
            public EmailDialog emailDialog;
            public EmailCancel(EmailDialog emailDialog)
            {
                this.emailDialog = emailDialog;
            }
            //needed
            public void disposing(EventObject Source)
            {
                using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name,
                                        MethodBase.GetCurrentMethod().Name))
                {
                    File.Delete(emailDialog.tempfile);

                    Log.Info("OPEN OFFICE EMAILPREVIEW - Disposing...." + "Deleted " + emailDialog.tempfile + "Need to delete the output file:" + emailDialog._result);
                }

            }
            public void actionPerformed(ActionEvent rEvent)
            {
                // Ends the modal dialog without touching details, so ShowDialog returns false.
                emailDialog.oDialogDocument.endExecute();
                emailDialog._result = false;
            }
        }



        #endregion

    }
}
