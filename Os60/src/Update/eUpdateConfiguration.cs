/*
 * Names two update configurations, eDocumentenUpdate (0) and eSamplesUpdate (1).
 */
namespace melleria.Update
{

  public enum eUpdateConfiguration
  {
    eDocumentenUpdate,
    eSamplesUpdate
  }

}
