// Stands in for cli_uretypes.dll of the OpenOffice CLI-UNO bridge: the URE types (com.sun.star.uno, lang, beans,
// container) that Norvedex.Common.Reporting's EmbeddedOO/ uses, declared as the bridge maps them.
namespace unoidl.com.sun.star.uno
{
    public interface XComponentContext
    {
        lang.XMultiComponentFactory getServiceManager();
    }

    public class Exception : System.Exception
    {
        public object Context;

        public Exception() { }

        public Exception(string Message, object Context) : base(Message)
        {
            this.Context = Context;
        }
    }
}

namespace unoidl.com.sun.star.lang
{
    public class EventObject
    {
        public object Source;
    }

    public interface XEventListener
    {
        void disposing(EventObject Source);
    }

    /// <summary>
    /// Only dispose here; the bridge's XComponent also has addEventListener and
    /// removeEventListener.
    /// </summary>
    public interface XComponent
    {
        void dispose();
    }

    public interface XMultiServiceFactory
    {
        object createInstance(string aServiceSpecifier);
    }

    public interface XMultiComponentFactory
    {
        object createInstanceWithContext(string aServiceSpecifier, global::unoidl.com.sun.star.uno.XComponentContext Context);
    }

    /// <summary>
    /// Lacks the ArgumentPosition field that the bridge's IllegalArgumentException carries.
    /// </summary>
    public class IllegalArgumentException : global::unoidl.com.sun.star.uno.Exception { }
}

namespace unoidl.com.sun.star.beans
{
    public class PropertyValue
    {
        public string Name;
        public global::uno.Any Value;
    }

    public interface XPropertySet
    {
        global::uno.Any getPropertyValue(string PropertyName);
        void setPropertyValue(string aPropertyName, global::uno.Any aValue);
    }

    public interface XMultiPropertySet
    {
        void setPropertyValues(string[] aPropertyNames, global::uno.Any[] aValues);
    }
}

namespace unoidl.com.sun.star.container
{
    public interface XNameContainer
    {
        void insertByName(string aName, global::uno.Any aElement);
    }
}
