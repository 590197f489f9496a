using System;

namespace Norvedex.Common
{
    /// <summary>
    /// Base of the objects that are identified by a name and the type they describe
    /// (file descriptors, database updates); sent through the web services as XML.
    /// </summary>
    [Serializable]
    public class BaseReflectedInfo
    {
        public string Name;
        public string TypeName;

        public BaseReflectedInfo() { }

        public BaseReflectedInfo(string name, Type type)
        {
            Name = name;
            TypeName = type.FullName;
        }
    }
}
