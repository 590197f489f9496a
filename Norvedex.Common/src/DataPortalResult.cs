/*
 * Carries a method's return value together with the global context captured when the result is
 * constructed, so each result reflects the context of the side and moment that built it.
 */
using System;

namespace Norvedex.Common
{
    [Serializable()]
    public class DataPortalResult
    {
        public DataPortalResult()
        {
            GlobalContext = ApplicationContext.GetGlobalContext();
        }

        public DataPortalResult(object returnObject)
        {
            ReturnObject = returnObject;
            GlobalContext = ApplicationContext.GetGlobalContext();
        }
        
        public object ReturnObject;        

        public object GlobalContext;

    }
}
