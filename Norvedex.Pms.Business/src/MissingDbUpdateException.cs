/*
 * Serializable user-readable exception whose fixed message reports updaters missing for some
 * schema versions. The second constructor rebuilds it from serialized data.
 */
using System;
using Norvedex.Common;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class MissingDbUpdateException : UserReadableException
    {
        public MissingDbUpdateException()
            : base("Invalid DbUpdate configuration (updaters for some schema versions are missing!)")
        {
        }

        public MissingDbUpdateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
		{}
    }
}
