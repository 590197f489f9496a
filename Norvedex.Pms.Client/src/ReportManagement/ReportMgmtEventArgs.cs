using System;

namespace Norvedex.Pms.Client.ReportManagement
{
    /// <summary>
    /// Carries what a report-management event is about (e.g. the template tag a button activated).
    /// </summary>
    public class ReportMgmtEventArgs<T> : EventArgs
    {
        private readonly T _args;

        public ReportMgmtEventArgs(T args)
        {
            _args = args;
        }

        public T Args
        {
            get { return _args; }
        }
    }
}
