/*
 * User-readable exception for QuickBooks export failures, with the usual empty, inner-exception,
 * formatted-message and serialization constructors.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class QuickBooksExportException : UserReadableException
    {
        public QuickBooksExportException()
            : base()
        { }
        public QuickBooksExportException(string message, Exception inner)
            : base(message, inner)
        { }
        /// <summary>
        /// Unlike the other constructors, this one merges the arguments into the text with
        /// MakeExceptionMessage before calling the base constructor.
        /// </summary>
        public QuickBooksExportException(string message, params object[] args)
            : base(MakeExceptionMessage(message, args)) { }
        public QuickBooksExportException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
