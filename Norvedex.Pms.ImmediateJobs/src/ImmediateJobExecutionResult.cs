using System;

namespace Norvedex.Pms.ImmediateJobs
{
    /// <summary>
    /// Class designed to hold the execution state.  The nature of this
    /// class definition is to have a constructor for each of the 
    /// expected Execution Results.
    /// 
    /// One business rule enforced by this class is that is the result
    /// has an error in it, the Data object will always be null.  This
    /// is important for error and result handling in general
    /// </summary>
    [Serializable]
    public class ImmediateJobExecutionResult
    {
        /// <summary>
        /// The numeric values are fixed at 0 to 4 so a stored or serialized result keeps its
        /// meaning.
        /// </summary>
        public enum ExecutionResult
        {
            /// <summary>
            /// Execution with no return data
            /// </summary>
            Success = 0,
            /// <summary>
            /// Job Execution is has found entities - return data expected
            /// </summary>
            Found = 1,
            /// <summary>
            /// Job execution has found no entities - no return data expected
            /// </summary>
            NotFound = 2,
            /// <summary>
            /// Execution failed for other reasons - probably will have an 
            /// error string in the Error property
            /// </summary>
            Failure = 3,
            /// <summary>
            /// General error - will have error exception in ExceptionThrown
            /// </summary>
            Error = 4,
            /// <summary>
            /// Execution succeeded but the caller must act or ask first (set by ImmediateJobProcessor.ValidateComputer)
            /// </summary>
            Question = 5,
            /// <summary>
            /// Finished, with information for the caller
            /// </summary>
            Info = 6,
            /// <summary>
            /// Finished, with a warning for the caller
            /// </summary>
            Warning = 7
        }

        #region Public Fields
        public ExecutionResult Result;
        public Exception ExceptionThrown;
        public string Error;
        public string Data;
        #endregion

        #region Execution Result Constructors
        /// <summary>
        /// Data is left null here, so an Error or Failure built this way carries neither data nor a
        /// message.
        /// </summary>
        public ImmediateJobExecutionResult(ExecutionResult result)
        {
            Result = result;
            ExceptionThrown = null;
            Error = null;
        }

        public ImmediateJobExecutionResult(ExecutionResult result, Exception ex)
        {
            Result = result;
            ExceptionThrown = ex;
            // Error mirrors the exception message, and both stay null when no exception is given.
            Error = ex == null ? null : ex.Message;
        }

        public ImmediateJobExecutionResult(ExecutionResult result, string stringValue)
        {
            Result = result;
            ExceptionThrown = null;
            // to allow the constructor to decide what it means
            // to have the string value in the constructor
            if (result == ExecutionResult.Success)
            {
                Data = stringValue;
            }
            else
            {
                Error = stringValue;
            }
        }
        #endregion
    }
}
