/*
 * Serves as the common base for the immediate jobs. Each job puts its work in RunBody, and the
 * virtual Run calls it through ClientDataPortal.Invoke by method name. Any exception that reaches
 * Run is returned as an Error result instead of being thrown.
 */
using System;
using Norvedex.Common;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public abstract class ImmediateJobBase
    {
        /// <summary>
        /// Each job implements this with one portal call and maps the return code to a result.
        /// </summary>
        public abstract ImmediateJobExecutionResult RunBody();

        public virtual ImmediateJobExecutionResult Run()
        {
            try
            {
                // RunBody is invoked by its name as a string with no arguments, and the return
                // value is cast to ImmediateJobExecutionResult.
                var result = ((ImmediateJobExecutionResult)ClientDataPortal.Invoke(this,"RunBody",new object[0]));
                return result;
            }

            catch (Exception e)
            {
                // Exceptions from the invoke or the cast come back as Error carrying the
                // exception, so callers get a result rather than an exception.
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error, e);
            }
        }
    }
}
