using UnityEngine;

/// <summary>
/// MobileVR Project
///
/// Stacked levels: each MvGvrVrWorld under this object is one level
/// </summary>

public class MvGvrVrWorlds : MonoBehaviour
{
  public bool IsUsed()
  {
    return GetComponentsInChildren<MvGvrVrWorld>(true).Length > 0;
  }

  /// <summary>
  /// The world whose root is the highest one not above the position; null below all of them.
  /// </summary>
  public MvGvrVrWorld GetWorldFromPos(Vector3 vecPos)
  {
    MvGvrVrWorld mvGvrVrWorldFound = null;
    foreach (MvGvrVrWorld mvGvrVrWorld in GetComponentsInChildren<MvGvrVrWorld>(true))
    {
      float fY = mvGvrVrWorld.transform.position.y;
      if (fY <= vecPos.y && (mvGvrVrWorldFound == null || fY > mvGvrVrWorldFound.transform.position.y))
      {
        mvGvrVrWorldFound = mvGvrVrWorld;
      }
    }
    return mvGvrVrWorldFound;
  }
}
