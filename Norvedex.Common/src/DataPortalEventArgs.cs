using System;

namespace Norvedex.Common
{
  /// <summary>
  /// Event arguments for DataPortal events.
  /// </summary>
  public class DataPortalEventArgs : EventArgs
  {
    /// <summary>
    /// The DataPortal runtime context data.
    /// </summary>
    public DataPortalContext DataPortalContext;

    /// <summary>
    /// Creates an instance of the object.
    /// </summary>
    /// <param name="dataPortalContext">Context object.</param>
    public DataPortalEventArgs(DataPortalContext dataPortalContext)
    {
      // Stored as passed, with no null check.
      DataPortalContext = dataPortalContext;
    }
  }
}
