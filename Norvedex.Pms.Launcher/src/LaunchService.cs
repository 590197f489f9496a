using System;

namespace Norvedex.Pms.Launcher
{
    /// <summary>
    /// The launcher's remote service: the property manager service registers it as LaunchService.rem
    /// (SingleCall), beside the loader's LoaderService. No caller asks it for anything yet.
    /// </summary>
    public class LaunchService : MarshalByRefObject
    {
    }
}
