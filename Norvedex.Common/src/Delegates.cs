using System.Web;

namespace Norvedex.Common
{
    public delegate void Proc();

    public delegate void Proc<T1, T2>(T1 arg1, T2 arg2);

    /// <summary>
    /// Function delegates with the result type first: Func&lt;Invoice, Invoice, ActivityEvent, string&gt;
    /// takes an Invoice, an ActivityEvent and a string and returns an Invoice.
    /// </summary>
    public delegate TResult Func<TResult>();

    public delegate TResult Func<TResult, T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);

    /// <summary>
    /// One pass of a ServiceThread's work loop.
    /// </summary>
    public delegate void ThreadServiceMethod();

    /// <summary>
    /// Blocks the address a request came from (see ExceptionHandler).
    /// </summary>
    public delegate void BlockingIPMethod(HttpRequest request);
}
