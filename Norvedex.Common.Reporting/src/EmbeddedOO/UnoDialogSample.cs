using uno;
using unoidl.com.sun.star.awt;
using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.container;
using unoidl.com.sun.star.frame;
using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.uno;

namespace Norvedex.Common.Reporting.EmbeddedOO
{
    /// <summary>
    /// Port of the OpenOffice SDK example "UnoDialogSample": a dialog built from UNO control models, with the members
    /// DialogDocument and EmailDialog use. The dialog itself is the listener of the controls it is passed to.
    /// </summary>
    public class UnoDialogSample : XActionListener, XMouseListener, XTextListener, XFocusListener
    {
        public XComponentContext m_xContext;
        public XMultiComponentFactory m_xMCF;
        public XMultiServiceFactory m_xMSFDialogModel;
        public XNameContainer m_xDlgModelNameContainer;
        public XControlContainer m_xDlgContainer;
        public XControl m_xDialogControl;
        public XTopWindow m_xTopWindow;
        public XWindowPeer m_xWindowPeer;
        public XFrame m_xFrame;
        public XComponent m_xComponent;
        private int m_nControlCount;

        public UnoDialogSample(XComponentContext _xContext, XMultiComponentFactory _xMCF)
        {
            m_xContext = _xContext;
            m_xMCF = _xMCF;
        }

        /// <summary>
        /// Creates the dialog model and the dialog control, links them and sets the model's properties (names in
        /// alphabetical order).
        /// </summary>
        public void initialize(string[] PropertyNames, Any[] PropertyValues)
        {
            object oDialogModel = m_xMCF.createInstanceWithContext("com.sun.star.awt.UnoControlDialogModel", m_xContext);
            m_xMSFDialogModel = (XMultiServiceFactory)oDialogModel;
            m_xDlgModelNameContainer = (XNameContainer)oDialogModel;
            object oUnoDialog = m_xMCF.createInstanceWithContext("com.sun.star.awt.UnoControlDialog", m_xContext);
            m_xDialogControl = (XControl)oUnoDialog;
            m_xDlgContainer = (XControlContainer)oUnoDialog;
            m_xTopWindow = (XTopWindow)oUnoDialog;
            m_xDialogControl.setModel((XControlModel)oDialogModel);
            ((XMultiPropertySet)oDialogModel).setPropertyValues(PropertyNames, PropertyValues);
        }

        /// <summary>
        /// Creates the dialog's window, still hidden, through the office toolkit.
        /// </summary>
        public XWindowPeer createWindowPeer()
        {
            ((XWindow)m_xDlgContainer).setVisible(false);
            XToolkit xToolkit = (XToolkit)m_xMCF.createInstanceWithContext("com.sun.star.awt.Toolkit", m_xContext);
            m_xDialogControl.createPeer(xToolkit, null);
            m_xWindowPeer = m_xDialogControl.getPeer();
            return m_xWindowPeer;
        }

        /// <summary>
        /// Shows the dialog modally until endExecute or a closing button.
        /// </summary>
        public short executeDialog()
        {
            if (m_xWindowPeer == null)
                createWindowPeer();
            m_xComponent = (XComponent)m_xDialogControl;
            return ((XDialog)m_xDialogControl).execute();
        }

        public void endExecute()
        {
            ((XDialog)m_xDialogControl).endExecute();
        }

        /// <summary>
        /// Adds a model of the given service to the dialog model with the given properties (names in alphabetical
        /// order, holding "Name") and returns its control.
        /// </summary>
        private XControl insertControl(string sModelService, string sName, string[] sPropertyNames, Any[] aPropertyValues)
        {
            object oModel = m_xMSFDialogModel.createInstance(sModelService);
            ((XMultiPropertySet)oModel).setPropertyValues(sPropertyNames, aPropertyValues);
            m_xDlgModelNameContainer.insertByName(sName, new Any(oModel.GetType(), oModel));
            return m_xDlgContainer.getControl(sName);
        }

        public XButton insertButton(XActionListener _xActionListener, int _nPosX, int _nPosY, int _nWidth, string _sLabel, short _nPushButtonType)
        {
            string sName = "CommandButton" + (++m_nControlCount);
            XButton xButton = (XButton)insertControl("com.sun.star.awt.UnoControlButtonModel", sName,
                new string[] { "Height", "Label", "Name", "PositionX", "PositionY", "PushButtonType", "Width" },
                new Any[] { new Any(14), new Any(_sLabel), new Any(sName), new Any(_nPosX), new Any(_nPosY), new Any(_nPushButtonType), new Any(_nWidth) });
            xButton.addActionListener(_xActionListener);
            return xButton;
        }

        public void insertFixedText(XMouseListener _xMouseListener, int _nPosX, int _nPosY, int _nWidth, int _nStep, string _sLabel)
        {
            string sName = "Label" + (++m_nControlCount);
            XControl xControl = insertControl("com.sun.star.awt.UnoControlFixedTextModel", sName,
                new string[] { "Height", "Label", "Name", "PositionX", "PositionY", "Step", "Width" },
                new Any[] { new Any(8), new Any(_sLabel), new Any(sName), new Any(_nPosX), new Any(_nPosY), new Any(_nStep), new Any(_nWidth) });
            ((XWindow)xControl).addMouseListener(_xMouseListener);
        }

        public XTextComponent insertEditField(XTextListener _xTextListener, XFocusListener _xFocusListener, int _nPosX, int _nPosY, int _nWidth)
        {
            string sName = "TextField" + (++m_nControlCount);
            XControl xControl = insertControl("com.sun.star.awt.UnoControlEditModel", sName,
                new string[] { "Height", "Name", "PositionX", "PositionY", "Width" },
                new Any[] { new Any(12), new Any(sName), new Any(_nPosX), new Any(_nPosY), new Any(_nWidth) });
            ((XWindow)xControl).addFocusListener(_xFocusListener);
            XTextComponent xTextComponent = (XTextComponent)xControl;
            xTextComponent.addTextListener(_xTextListener);
            return xTextComponent;
        }

        // The dialog's own handlers do nothing: a closing button ends the dialog through its PushButtonType.
        public void actionPerformed(ActionEvent rEvent) { }
        public void disposing(EventObject Source) { }
        public void mousePressed(MouseEvent e) { }
        public void mouseReleased(MouseEvent e) { }
        public void mouseEntered(MouseEvent e) { }
        public void mouseExited(MouseEvent e) { }
        public void textChanged(TextEvent rEvent) { }
        public void focusGained(FocusEvent e) { }
        public void focusLost(FocusEvent e) { }
    }
}
