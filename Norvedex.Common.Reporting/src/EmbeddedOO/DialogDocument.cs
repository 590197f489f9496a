/*
 * Shows an office document inside a UNO dialog. ViewSample bootstraps the office, sets up the
 * dialog model, and creates the dialog's window peer. It then adds a label and a close button,
 * runs the dialog modally, and finally disposes the dialog component. showDocumentinDialogWindow
 * places a bordered docking window under a given parent peer, attaches a new frame to it, and
 * loads the document URL into that frame. It keeps the frame in the shared m_xFrame field and
 * returns the loaded component.
 */
using System;

namespace Norvedex.Common.Reporting.EmbeddedOO
{
    using uno;
    using unoidl.com.sun.star.awt;
    using unoidl.com.sun.star.lang;
    using unoidl.com.sun.star.uno;
    using unoidl.com.sun.star.beans;
    using unoidl.com.sun.star.frame;

    /// <summary>
    /// this dialog provides a way to embed a document into a dockingwindow control!
    /// </summary>
    public class DialogDocument : UnoDialogSample
    {
        public DialogDocument(XComponentContext _xContext, XMultiComponentFactory _xMCF) : base(_xContext, _xMCF) {}
        
            /// <summary>
            /// shows a sample dialog that displays a new writer document
            /// </summary>
        public static void ViewSample()
        {
            DialogDocument oDialogDocument = null;
            // get the ComponentContext and the MultiComponentFactory through UNO Bootstrap
            try
            {
                // Bootstrapping connects to or starts the office process; the service manager
                // taken from that context creates every service used later.
                XComponentContext xContext = uno.util.Bootstrap.bootstrap();
                XMultiComponentFactory xMCF = xContext.getServiceManager();

                // instantiate the original dialog object providing the usual functionality
                oDialogDocument = new DialogDocument(xContext, xMCF);

                // The Dialog has to be initialized
                oDialogDocument.initialize(new string[]{"Height", "Moveable", "Name", "PositionX", "PositionY", "Step", "TabIndex",
                    "Title", "Width"},
                    new Any[] {new Any(400), new Any(true), new Any("Dialog1"), new Any(102), new Any(41), new Any(1), new Any((short)0),
                        new Any("Document-Dialog"), new Any(300) });

                // A window Peer has to be created for the dialog
                oDialogDocument.createWindowPeer();

                // instantiate a fixedtext and leave editing mode
                object oFixedText = oDialogDocument.m_xMSFDialogModel.createInstance("com.sun.star.awt.UnoControlFixedTextModel");
                XMultiPropertySet xLstModelPSet = (XMultiPropertySet)oFixedText;
                xLstModelPSet.setPropertyValues(new string[]{"Height", "Label", "Name", "PositionX", "PositionY", "Width"},
                    new Any[] { new Any(8), new Any("This code-sample demonstrates how to display an office document in a dialog window"), new Any("HeaderLabel"), new Any(6), new Any(6), new Any(300) });
                // The fixed-text model only becomes part of the dialog once it is inserted into
                // the dialog model's name container under a key.
                oDialogDocument.m_xDlgModelNameContainer.insertByName("Headerlabel", new Any(oFixedText.GetType(), oFixedText));

                // finally insert a subform-control to the dialog
                oDialogDocument.showDocumentinDialogWindow(oDialogDocument.m_xWindowPeer, new Rectangle(40, 50, 420, 550), "private:factory/swriter");

                // ok-button
                oDialogDocument.insertButton(oDialogDocument, 126, 370, 50, "~Close dialog", 1);

                // execute the dialog
                oDialogDocument.executeDialog();
            }
            catch (unoidl.com.sun.star.uno.Exception)
            {
            }
            finally
            {
                // UNO exceptions from setup are swallowed, and the dialog component is disposed
                // only if it was actually created.
                if (oDialogDocument != null && oDialogDocument.m_xComponent != null)
                {
                    oDialogDocument.m_xComponent.dispose();
                }
            }

            // This ends the whole process after the dialog closes, including when an exception was
            // caught above.
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Errors from the toolkit, the frame or the loader are rethrown as one general UNO
        /// exception. The returned component is the document, while the frame stays in m_xFrame.
        /// </summary>
        public XComponent showDocumentinDialogWindow(XWindowPeer _xParentWindowPeer, Rectangle _aRectangle, string _sUrl)
        {
            try
            {
                object oToolkit = this.m_xMCF.createInstanceWithContext("com.sun.star.awt.Toolkit", this.m_xContext);
                XToolkit xToolkit = (XToolkit)oToolkit;

                WindowDescriptor aWindowDescription = new WindowDescriptor();
                aWindowDescription.Type = WindowClass.CONTAINER;
                aWindowDescription.WindowServiceName = "dockingwindow";
                aWindowDescription.Parent = _xParentWindowPeer;
                // ParentIndex and Bounds place the new container window inside the parent peer;
                // the rectangle is given in pixels to the toolkit.
                aWindowDescription.ParentIndex = (short)1;
                aWindowDescription.Bounds = _aRectangle;
                // CLIPCHILDREN keeps the parent from painting over the document area, and SHOW
                // makes the window visible without a separate call.
                aWindowDescription.WindowAttributes = VclWindowPeerAttribute.CLIPCHILDREN | WindowAttribute.SHOW | WindowAttribute.BORDER;

                XWindowPeer xWindowPeer = xToolkit.createWindow(aWindowDescription);
                XWindow xWindow = (XWindow)xWindowPeer;
                XView xView = (XView)xWindow;

                object oFrame = m_xMCF.createInstanceWithContext("com.sun.star.frame.Frame", m_xContext);
                m_xFrame = (XFrame)oFrame;
                // Initializing the frame with the child window makes every document loaded through
                // this frame render inside the dialog.
                m_xFrame.initialize(xWindow);

                XComponentLoader xCompLoader = (XComponentLoader)m_xFrame;

                PropertyValue[] aMediaDesc = new PropertyValue[2];

                PropertyValue aPVCFrameLessDoc = new PropertyValue();
                aPVCFrameLessDoc.Name = "Preview";
                aPVCFrameLessDoc.Value = new Any(false);
                aMediaDesc[0] = aPVCFrameLessDoc;

                aPVCFrameLessDoc = new PropertyValue();
                aPVCFrameLessDoc.Name = "ReadOnly";
                aPVCFrameLessDoc.Value = new Any(false);
                aMediaDesc[1] = aPVCFrameLessDoc;

                // The target "_self" loads into m_xFrame itself instead of opening a new top-level
                // window. Preview and ReadOnly are both false, so the document opens editable.
                XComponent xComponent = xCompLoader.loadComponentFromURL(_sUrl, "_self", 0, aMediaDesc);

                return xComponent;
            }
            catch (unoidl.com.sun.star.lang.IllegalArgumentException e)
            {
                // The message is built from the original exception's text, and the original is
                // kept as the inner exception.
                throw new unoidl.com.sun.star.uno.Exception(e.ToString(), e);
            }
            catch (unoidl.com.sun.star.uno.Exception e)
            {
                throw new unoidl.com.sun.star.uno.Exception(e.ToString(), e);
            }

        }
    }
}
