/*
 * Declares an empty abstract base for monitor plug-ins that only subclasses can construct.
 */
namespace melleria.Os32PlugIns.Monitor
{
  public abstract class Os32MonitorPluginBase
  {
    #region Constructor(s)/Destructor

    protected Os32MonitorPluginBase()
    {
    }

    #endregion
  }
}
