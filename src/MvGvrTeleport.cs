/*
 * Keeps one scene-wide instance that moves the player rig to chosen teleport positions and shows
 * or hides the teleport targets found under the teleport-areas transform. Awake records the
 * instance, collects the targets once and hides or shows them by the allowance flag; Start then
 * raises the disallowed event. DoTeleport moves the rig, hides every target through
 * UnselectTeleport, and records the target, position and a running count.
 * AddUnwindLatestTeleportAction hands the recorded pair to the action manager, so it must run
 * before DoTeleport overwrites them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// MobileVR Project
///
/// Management of teleport in the world
/// </summary>

public class MvGvrTeleport : MonoBehaviour
{
  public Material m_matTeleportPoint;
  public Material m_matTeleportPointHighlighted;

  public Material m_matTeleportArea;
  public Material m_matTeleportAreaHighlighted;

  public MvGvrPlayer m_mvGvrPlayer;

  public Transform m_trTeleportAreas;

  public Transform m_trCommonNonStatics;

  /// <summary>
  /// Starts false, so Awake hides every collected target until AllowTeleport is called.
  /// </summary>
  private bool m_bAllowTeleport = false;
  public UnityEvent m_evtTeleportIsNowDisallowed;

  private IMvGvrTeleportItem m_latestTeleportItem = null;
  private Vector3 m_latestTeleportPosition = Vector3.zero;
  public MvGvrVrWorlds m_mvGvrWorlds; // Handling stacked levels

  /// <summary>
  /// Filled only in Awake, so targets added or activated later are never shown or hidden by this
  /// class.
  /// </summary>
  private List<IMvGvrTeleportItem> m_arEligibleTeleportItems = new List<IMvGvrTeleportItem>();

  /// <summary>
  /// Set by the latest Awake; Instance() returns null before any Awake has run.
  /// </summary>
  private static MvGvrTeleport m_instance = null;
  private int m_nNofTeleportsTillNow = 0;

  public static MvGvrTeleport Instance()
  {
    return m_instance;
  }

  public Material GetMatTeleportPoint()
  {
    return m_matTeleportPoint;
  }

  public Material GetMatTeleportPointHighLighted()
  {
    return m_matTeleportPointHighlighted;
  }

  public Material GetMatTeleportArea()
  {
    return m_matTeleportArea;
  }

  public Material GetMatTeleportAreaHighlighted()
  {
    return m_matTeleportAreaHighlighted;
  }

  public Transform GetTeleportAreas()
  {
    return m_trTeleportAreas;
  }

  public Transform GetCommonNonStatics()
  {
    return m_trCommonNonStatics;
  }

  public IMvGvrTeleportItem GetLatestTeleportItem()
  {
    return m_latestTeleportItem;
  }

  public Vector3 GetLatestTeleportPosition()
  {
    return m_latestTeleportPosition;
  }

  public int GetNofTeleportsTillNow()
  {
    return m_nNofTeleportsTillNow;
  }

  void Awake()
  {
    m_instance = this;

    if (m_mvGvrPlayer == null)
    {
      Debug.LogError("m_trTeleportAreas==null");
    }

    if (m_trTeleportAreas == null)
    {
      Debug.LogError("m_trTeleportWorld==null");
    }

    if (m_matTeleportPoint == null)
    {
      Debug.LogError("m_matTeleportPoint==null");
    }

    if (m_matTeleportPointHighlighted == null)
    {
      Debug.LogError("m_matTeleportPointHighlighted==null");
    }

    if (m_matTeleportArea == null)
    {
      Debug.LogError("m_matTeleportArea==null");
    }

    if (m_matTeleportAreaHighlighted == null)
    {
      Debug.LogError("m_matTeleportAreaHighlighted==null");
    }

    // Passing false skips inactive children, so only targets active at Awake are collected.
    IMvGvrTeleportItem[] arItems = GetTeleportAreas().GetComponentsInChildren<IMvGvrTeleportItem>(false);
    for (int i = 0; i < arItems.Length; i++)
    {
      m_arEligibleTeleportItems.Add(arItems[i]);
      if (m_bAllowTeleport)
      {
        arItems[i].Show();
      }
      else
      {
        arItems[i].Hide();
      }
    }
  }

  void Start()
  {
    UnityEngine.Input.gyro.updateInterval = 0.15f / 22.5f;

    m_evtTeleportIsNowDisallowed.Invoke();
  }

  public void AddUnwindLatestTeleportAction()
  {
    MvGvrActionManager.Instance().AddAction(new MvGvrActionTeleport(m_latestTeleportPosition, m_latestTeleportItem));
  }

  public void DoTeleport(Vector3 vecTeleportPos_in, IMvGvrTeleportItem teleportItem)
  {
    Vector3 vecTeleportPos = vecTeleportPos_in;
    Vector3 vecWorldOffset = Vector3.zero;
    // With stacked worlds, the target is shifted back by the offset between its world and the
    // camera's world. E.g. target world at y=20, current world at y=0, target (1,20,3) becomes
    // (1,0,3). If either world lookup is null, the offset stays zero.
    if (m_mvGvrWorlds != null && m_mvGvrWorlds.IsUsed() == true)
    {
      MvGvrVrWorld mvGvrVrWorld_from = m_mvGvrWorlds.GetWorldFromPos(Camera.main.transform.position);
      MvGvrVrWorld mvGvrVrWorld_to = m_mvGvrWorlds.GetWorldFromPos(vecTeleportPos_in);
      if (mvGvrVrWorld_to != null && mvGvrVrWorld_from != null)
      {
        vecWorldOffset = mvGvrVrWorld_to.transform.position - mvGvrVrWorld_from.transform.position;
      }

      vecTeleportPos = vecTeleportPos - vecWorldOffset;
    }

    Debug.Log("Teleporting to :" + vecTeleportPos);
    // The head's horizontal offset from the rig is subtracted so the camera, not the rig origin,
    // lands over the target. E.g. head at rig+(0.2,1.6,-0.1) places the rig at
    // target-(0.2,0,-0.1), keeping the rig's y at the target's y.
    Vector3 vecOffsetInitHead = Camera.main.transform.position - m_mvGvrPlayer.transform.position;
    vecOffsetInitHead.y = 0.0f;
    m_mvGvrPlayer.transform.position = vecTeleportPos - vecOffsetInitHead;

    // Hides all targets and raises the disallowed event after each teleport, before the new target
    // is recorded.
    UnselectTeleport();

    m_latestTeleportItem = teleportItem;
    m_latestTeleportPosition = vecTeleportPos;
    m_nNofTeleportsTillNow++;
  }

  public void UnselectTeleport()
  {
    SetTeleportAllowance(0);
    m_evtTeleportIsNowDisallowed.Invoke();
  }

  public void SetTeleportAllowance(int nBoolAllow)
  {
    Debug.Log("nBoolAllow = " + nBoolAllow);
    // Only 0 disallows; any other value, negatives included, allows.
    if (nBoolAllow == 0)
    {
      DisAllowTeleport();
    }
    else
    {
      AllowTeleport();
    }
  }

  public bool IsTeleportAllowed()
  {
    return m_bAllowTeleport;
  }

  public void AllowTeleport()
  {
    IMvGvrTeleportItem mvGvrTeleportItem = null;
    m_bAllowTeleport = true;
    int nNofItems = m_arEligibleTeleportItems.Count;
    for (int i = 0; i < nNofItems; i++)
    {
      mvGvrTeleportItem = m_arEligibleTeleportItems[i];
      // The point the player last teleported to stays hidden, while areas are shown again.
      if (mvGvrTeleportItem == m_latestTeleportItem && mvGvrTeleportItem is MvGvrTeleportPoint) { continue; }

      mvGvrTeleportItem.Show();
    }
  }

  public void DisAllowTeleport()
  {
    m_bAllowTeleport = false;
    int nNofItems = m_arEligibleTeleportItems.Count;
    for (int i = 0; i < nNofItems; i++)
    {
      m_arEligibleTeleportItems[i].Hide();
    }
  }
}
