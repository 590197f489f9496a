// Stands in for cli_oootypes.dll of the OpenOffice CLI-UNO bridge: the office types (com.sun.star.awt, frame, util,
// view) that Norvedex.Common.Reporting's EmbeddedOO/ uses, declared as the bridge maps them; constants keep their IDL values.
using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.lang;

namespace unoidl.com.sun.star.awt
{
    public class Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle() { }

        public Rectangle(int X, int Y, int Width, int Height)
        {
            this.X = X; this.Y = Y; this.Width = Width; this.Height = Height;
        }
    }

    /// <summary>
    /// Only the full constructor is declared here, while the bridge also gives each struct class a
    /// parameterless one.
    /// </summary>
    public class Size
    {
        public int Width, Height;

        public Size(int Width, int Height)
        {
            this.Width = Width; this.Height = Height;
        }
    }

    public enum WindowClass { TOP, MODALTOP, CONTAINER, SIMPLE }

    public static class WindowAttribute
    {
        public const int SHOW = 1;
        public const int BORDER = 16;
    }

    public static class VclWindowPeerAttribute
    {
        public const int CLIPCHILDREN = 0x80000;
    }

    public static class MessageBoxButtons
    {
        public const int BUTTONS_OK = 1;
    }

    public class WindowDescriptor
    {
        public WindowClass Type;
        public string WindowServiceName;
        public XWindowPeer Parent;
        public short ParentIndex;
        public Rectangle Bounds;
        public int WindowAttributes;
    }

    public class ActionEvent : EventObject { }
    public class ItemEvent : EventObject { public int ItemId; }
    public class MouseEvent : EventObject { }
    public class TextEvent : EventObject { }
    public class FocusEvent : EventObject { }

    public interface XActionListener : XEventListener { void actionPerformed(ActionEvent rEvent); }
    public interface XItemListener : XEventListener { void itemStateChanged(ItemEvent rEvent); }
    public interface XTextListener : XEventListener { void textChanged(TextEvent rEvent); }

    public interface XMouseListener : XEventListener
    {
        void mousePressed(MouseEvent e);
        void mouseReleased(MouseEvent e);
        void mouseEntered(MouseEvent e);
        void mouseExited(MouseEvent e);
    }

    public interface XFocusListener : XEventListener
    {
        void focusGained(FocusEvent e);
        void focusLost(FocusEvent e);
    }

    /// <summary>
    /// Empty in this stub, while the bridge's XWindowPeer declares members such as getToolkit.
    /// </summary>
    public interface XWindowPeer { }
    public interface XView { }
    public interface XControlModel { }

    /// <summary>
    /// Holds three of the bridge's XWindow methods; the real interface also has setPosSize,
    /// setEnable, setFocus and more listener registrations.
    /// </summary>
    public interface XWindow
    {
        void setVisible(bool Visible);
        void addMouseListener(XMouseListener xListener);
        void addFocusListener(XFocusListener xListener);
    }

    public interface XTopWindow { void toFront(); }

    public interface XToolkit { XWindowPeer createWindow(WindowDescriptor Descriptor); }

    public interface XControl
    {
        void setModel(XControlModel Model);
        void createPeer(XToolkit Toolkit, XWindowPeer Parent);
        XWindowPeer getPeer();
    }

    public interface XControlContainer { XControl getControl(string aName); }

    public interface XDialog
    {
        short execute();
        void endExecute();
    }

    public interface XButton { void addActionListener(XActionListener l); }

    public interface XTextComponent
    {
        void addTextListener(XTextListener l);
        void setText(string aText);
        string getText();
    }

    public interface XMessageBox { short execute(); }

    public interface XMessageBoxFactory
    {
        XMessageBox createMessageBox(XWindowPeer aParent, Rectangle aPosSize, string aType, int aButtons, string aTitle, string aMessage);
    }
}

namespace unoidl.com.sun.star.frame
{
    using unoidl.com.sun.star.awt;

    /// <summary>
    /// Only two methods here, while the bridge's XFrame also has setCreator, getController and
    /// others.
    /// </summary>
    public interface XFrame
    {
        void initialize(XWindow xWindow);
        XWindow getContainerWindow();
    }

    public interface XController { XFrame getFrame(); }
    public interface XModel { XController getCurrentController(); }
    public interface XFramesSupplier { XFrame getActiveFrame(); }

    public interface XComponentLoader
    {
        XComponent loadComponentFromURL(string URL, string TargetFrameName, int SearchFlags, PropertyValue[] Arguments);
    }

    public interface XStorable { void storeToURL(string sURL, PropertyValue[] lArguments); }
}

namespace unoidl.com.sun.star.util
{
    public interface XCloseable { void close(bool DeliverOwnership); }
}

namespace unoidl.com.sun.star.view
{
    public interface XPrintable { void print(PropertyValue[] xOptions); }
}
