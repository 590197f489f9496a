using System;
using unoidl.com.sun.star.uno;
using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.frame;
using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.awt;


namespace Norvedex.Common.Reporting.EmbeddedOO

{
    using unoidl.com.sun.star.util;

    /// <summary>
    /// shows error message boxes through the office toolkit
    /// </summary>
    public class MessageWarnBox
    {

        /// <summary>
        /// protected members - no API for working with the service manager
        /// </summary>
        #region protected members

        protected unoidl.com.sun.star.uno.XComponentContext m_xContext;
        protected unoidl.com.sun.star.lang.XMultiComponentFactory m_xMCF;

        #endregion

        /// <summary>
        /// Keeps the context and factory for later toolkit and desktop lookups; nothing is created
        /// until a message is shown.
        /// </summary>
        public MessageWarnBox(unoidl.com.sun.star.uno.XComponentContext _xContext, unoidl.com.sun.star.lang.XMultiComponentFactory _xMCF)
        {
            m_xContext = _xContext;
            m_xMCF = _xMCF;
        }

        /// <summary>
        /// Get a window peer of the frame window in which a document is loaded.
        /// </summary>
        /// <param name="xComp">the loaded document</param>
        /// <returns></returns>
        public unoidl.com.sun.star.awt.XWindowPeer getWindowPeerOfFrame(unoidl.com.sun.star.lang.XComponent xComp)
        {
            try
            {
                unoidl.com.sun.star.frame.XFrame xFrame = null;
                //if the document object is not empty, it represents a document => get its frame
                if (xComp != null)
                {
                    // xComp must support XModel; the cast throws otherwise.
                    unoidl.com.sun.star.frame.XModel xModel = (unoidl.com.sun.star.frame.XModel)xComp;
                    xFrame = xModel.getCurrentController().getFrame();

                }
                //if the document object is empty - get the current frames.
                else
                {
                    // Without a document, the desktop's active frame is used, and it may be null.
                    Object oDesktop;
                    oDesktop = m_xMCF.createInstanceWithContext("com.sun.star.frame.Desktop", m_xContext);
                    unoidl.com.sun.star.frame.XFramesSupplier xFramesSupplier = (unoidl.com.sun.star.frame.XFramesSupplier)oDesktop;
                    xFrame = xFramesSupplier.getActiveFrame();

                }

                // Returns null instead of throwing when no frame or container window was found.
                if (xFrame != null)
                {
                    unoidl.com.sun.star.awt.XWindow xWindow = xFrame.getContainerWindow();
                    if (xWindow != null)
                    {
                        unoidl.com.sun.star.awt.XWindowPeer xWindowPeer = (unoidl.com.sun.star.awt.XWindowPeer)xWindow;
                        return xWindowPeer;
                    }
                }
            }
            catch (unoidl.com.sun.star.uno.Exception e)
            {
                throw new unoidl.com.sun.star.uno.Exception(e.ToString(), e);
            }

            //no luck, wecouldn't get a window peer
            return null;
        }

        /// <summary>
        /// create an error message box
        /// </summary>
        /// <param name="_xParentWindowPeer">window object that is parent of the new window object which is to be created, may not be empty</param>
        /// <param name="_sTitle">title of the open office created window</param>
        /// <param name="_sMessage">message string of the open office created window</param>
        public void showErrorMessageBox(unoidl.com.sun.star.awt.XWindowPeer _xParentWindowPeer, string _sTitle,
                                            string _sMessage)
        {
            // Declared outside the try so the finally block can dispose the box whether execute
            // returns or throws.
            unoidl.com.sun.star.lang.XComponent xComponent = null;
            try
            {
                Object oToolkit;
                oToolkit = m_xMCF.createInstanceWithContext("com.sun.star.awt.Toolkit", m_xContext);

                XMessageBoxFactory xMsgBoxFactory = (XMessageBoxFactory)oToolkit;
                Rectangle aRectangle = new Rectangle();

                // A single OK button; execute shows the box modally and returns once it is closed.
                XMessageBox xMsgBox = xMsgBoxFactory.createMessageBox(_xParentWindowPeer, aRectangle, "errorbox", MessageBoxButtons.BUTTONS_OK, _sTitle, _sMessage);
                xComponent = (XComponent)xMsgBox;
                if (xMsgBox != null)
                    xMsgBox.execute();
            }
            catch (unoidl.com.sun.star.uno.Exception e)
            {
                throw new unoidl.com.sun.star.uno.Exception(e.ToString(), e);
            }
            finally
            {
                if (xComponent != null)
                    xComponent.dispose();
            }
        }
    }
}
