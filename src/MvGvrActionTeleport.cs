using UnityEngine;

/// <summary>
/// MobileVR Project
///
/// Takes a teleport back to the position and item it started from
/// </summary>

public class MvGvrActionTeleport : MvGvrAction
{
  private Vector3 m_vecTeleportPos;
  private IMvGvrTeleportItem m_teleportItem;

  public MvGvrActionTeleport(Vector3 vecTeleportPos, IMvGvrTeleportItem teleportItem)
  {
    m_vecTeleportPos = vecTeleportPos;
    m_teleportItem = teleportItem;
  }

  public override void Unwind()
  {
    MvGvrTeleport.Instance().DoTeleport(m_vecTeleportPos, m_teleportItem);
  }
}
