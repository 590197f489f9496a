namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Which Webervations setup the initialization wizard imports from: the older one (1) or
    /// version 2, which is read from the URL the user gives (WeberUrl).
    /// </summary>
    public enum WeberScenario
    {
        Weber1,
        Weber2
    }
}
