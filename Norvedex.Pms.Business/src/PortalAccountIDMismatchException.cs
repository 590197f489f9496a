/*
 * Serializable user-readable exception for a portal account ID that does not match the record
 * being deserialized. The typed constructors supply a template with placeholders 0, 1 and 2, and
 * pass the account ID, the history ID or table name, and the record ID as arguments. The remaining
 * constructors forward the message, arguments, inner exception or serialization data to the base
 * class.
 */
using System;
using Norvedex.Common;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class PortalAccountIDMismatchException : UserReadableException
    {
        public PortalAccountIDMismatchException()
        {
        }


        public PortalAccountIDMismatchException(int PAID, double historyID, double recordID)
            : base("Database under attack! PAID={0} attempted to deserialize entity history ID={1} with RecordID={2}", PAID, historyID, recordID)
        {
        }

        public PortalAccountIDMismatchException(int PAID, string tableName, double recordID)
            : base("Database under attack! PAID={0} attempted to deserialize {1} with invalid ID={2}", PAID, tableName, recordID)
        {
        }

        public PortalAccountIDMismatchException(string message, params object[] messageArgs)
            : base(message, messageArgs)
        {
        }

        public PortalAccountIDMismatchException(string message, Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs)
        {
        }

        public PortalAccountIDMismatchException( SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
