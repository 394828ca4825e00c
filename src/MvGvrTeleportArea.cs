/*
 * A teleport area that shows or hides its whole game object on request from MvGvrTeleport and
 * swaps to the manager's highlighted material while the gaze waits on it. Wait-select is accepted
 * only while teleport is allowed. On select it turns the active reticle position into a landing
 * point, nudging it away from nearby walls, records an undo action with the manager and then asks
 * the manager to teleport there.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// MobileVR Project
///
/// Teleport areas where teleport occurs
/// </summary>

public class MvGvrTeleportArea : MonoBehaviour, IMvGvrTeleportItem, IMvGvrWaitSelect
{
  private void Awake()
  {
  }

  void Update()
  {
  }


  public void Show()
  {
    gameObject.SetActive(true);
  }

  public void Hide()
  {
    gameObject.SetActive(false);
  }

  public void DoTeleport(Vector3 vecLastReticlePos)
  {
    // The undo action must be added first, because it captures the previous target and position
    // that Teleport replaces.
    MvGvrTeleport.Instance().AddUnwindLatestTeleportAction();
    Teleport(vecLastReticlePos);
  }

  public void Teleport(Vector3 vecLastReticlePos)
  {
    MvGvrTeleport.Instance().DoTeleport(vecLastReticlePos, this);
  }

  public void DoGainFocus()
  {
    Renderer ren = GetComponent<Renderer>();
    if (ren == null) { return; }
    ren.material = MvGvrTeleport.Instance().GetMatTeleportAreaHighlighted();
  }

  public void DoLoseFocus()
  {
    Renderer ren = GetComponent<Renderer>();
    if (ren == null) { return; }
    ren.material = MvGvrTeleport.Instance().GetMatTeleportArea();
  }

  public void Dummy()
  {
  }

  /// <summary>
  /// The teleport position is derived from the reticle position.
  /// A ray is cast from the camera towards the reticle raised by the eye height;
  /// if it hits something, the probe point is pulled back from the hit.
  /// When a wall is too close around the probe point, the position is
  /// centred between the surrounding walls.
  /// </summary>
  public void OnSelect()
  {
    // Camera height above the last landing point stands in for eye height; before any teleport
    // that point is zero, so this is the camera's world y.
    float fHeightDiff = Camera.main.transform.position.y - MvGvrTeleport.Instance().GetLatestTeleportPosition().y;

    Vector3 pos_reticle = MvGvrPlayer.Instance().GetActiveReticle().GetReticlePos();
    float D = 0.3f;
    float D2 = D;
    Vector3 pos = pos_reticle + Vector3.up * fHeightDiff;
    Vector3 pos_reticleAtHead = pos_reticle + Vector3.up * fHeightDiff;
    {
      Ray rayCamera2Pos;
      RaycastHit hit;
      Vector3 vecCamera2Pos = pos_reticleAtHead - Camera.main.transform.position;
      float fDist = 0.0f;
      // Skips the probe when the raised point sits on the camera, so a zero vector is never
      // normalised; pos then stays the raised reticle point.
      if (vecCamera2Pos.sqrMagnitude > 0.00001f)
      {
        fDist = vecCamera2Pos.magnitude;
        vecCamera2Pos.Normalize();

        rayCamera2Pos = new Ray(Camera.main.transform.position, vecCamera2Pos);
        if (Physics.Raycast(rayCamera2Pos, out hit, fDist))
        {
          
          // Backs the probe 0.15 units toward the camera so the wall checks start in front of the
          // hit surface.
          pos = hit.point - vecCamera2Pos * 0.15f;
        }
      }
 
    }
    // Box of half-width 2D=0.6 around the probe in the x-z plane; each horizontal ray of length
    // D2=0.3 that hits clamps its matching edge to the hit coordinate.
    Vector2 vAdjusted = new Vector2(pos.x, pos.z) + Vector2.one * 2.0f * D;
    Vector2 vAdjusted_m = new Vector2(pos.x, pos.z) - Vector2.one * 2.0f * D;
    bool bTooClose = false;
    Ray ray;
    RaycastHit hitInfo;
    ray = new Ray(pos, Vector3.forward);
    if (Physics.Raycast(ray, out hitInfo, D2))
    {
      // Rays reach at most 0.3, so a hit's squared distance is at most 0.09, below D; any hit
      // marks the point as too close.
      bTooClose = bTooClose || ((hitInfo.point - pos).sqrMagnitude < D);
      vAdjusted.y = Mathf.Min(vAdjusted.y, hitInfo.point.z);
    }

    ray = new Ray(pos, -Vector3.forward);
    if (Physics.Raycast(ray, out hitInfo, D2))
    {
      bTooClose = bTooClose || ((hitInfo.point - pos).sqrMagnitude < D);
      vAdjusted_m.y = Mathf.Max(vAdjusted_m.y, hitInfo.point.z);
    }

    ray = new Ray(pos, Vector3.right);
    if (Physics.Raycast(ray, out hitInfo, D2))
    {
      bTooClose = bTooClose || ((hitInfo.point - pos).sqrMagnitude < D);
      vAdjusted.x = Mathf.Min(vAdjusted.x, hitInfo.point.x);
    }

    ray = new Ray(pos, -Vector3.right);
    if (Physics.Raycast(ray, out hitInfo, D2))
    {
      bTooClose = bTooClose || ((hitInfo.point - pos).sqrMagnitude < D);
      vAdjusted_m.x = Mathf.Max(vAdjusted_m.x, hitInfo.point.x);
    }

    // Centre of the clamped box. E.g. one wall 0.2 to the right: x spans pos.x-0.6 to pos.x+0.2,
    // centre pos.x-0.2.
    Vector2 vOutcome = (vAdjusted_m + vAdjusted) * 0.5f;

    Vector3 vecPosFinal = new Vector3(vOutcome.x, pos_reticle.y, vOutcome.y);

    // Without a nearby wall the unadjusted reticle point is used; the adjusted point keeps the
    // reticle's height.
    Vector3 res = bTooClose ? vecPosFinal : pos_reticle;
    DoTeleport(res);
  }

  public bool IsWaitSelectEnabled()
  {
    return MvGvrTeleport.Instance().IsTeleportAllowed();
  }

  public void OnGainWaitFocus()
  {
    DoGainFocus();
  }

  public void OnWaitSelectCancelled()
  {
    DoLoseFocus();
  }

  public GameObject GetGameObject()
  {
    return gameObject;
  }
}
