/*
 * Serializable validation exception for an object that is still being edited when a save is
 * attempted. Besides the usual message, inner and serialization constructors, two constructors
 * build the message from a bare ID or from an object's runtime type and ID.
 */
using Norvedex.Common;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business
{
    [System.Serializable]
    public class ObjectStateNotValidForSaveException : ValidationException
    {
        public ObjectStateNotValidForSaveException() { }
        public ObjectStateNotValidForSaveException(string message) : base(message) { }
        public ObjectStateNotValidForSaveException(string message, System.Exception inner) : base(message, inner) { }

        public ObjectStateNotValidForSaveException(double id)
            : this(string.Format("The object '{0}' is still being edited and cannot be saved.", id))
        {
        }

        /// <summary>
        /// o.GetType() formats as the full, namespace-qualified type name, followed by the object's
        /// ID.
        /// </summary>
        public ObjectStateNotValidForSaveException(NonGenericPmsBusinessBase o)
            : this(string.Format("The {0} '{1}' is still being edited and cannot be saved.", o.GetType(), o.ID))
        {
        }

        public ObjectStateNotValidForSaveException(SerializationInfo info,StreamingContext context) : base(info, context) { }

    }
}
