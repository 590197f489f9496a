// Stands in for cli_cppuhelper.dll of the OpenOffice CLI-UNO bridge: uno.util.Bootstrap, which starts or connects to
// an office process. No office can run here, so bootstrap() fails the way the real one does when it finds none:
// with a System.Exception.
namespace uno.util
{
    public static class Bootstrap
    {
        public static unoidl.com.sun.star.uno.XComponentContext bootstrap()
        {
            throw new System.Exception("No OpenOffice/LibreOffice office is available: the UNO bridge is a stand-in (stubs/Uno) and cannot start an office.");
        }
    }
}
