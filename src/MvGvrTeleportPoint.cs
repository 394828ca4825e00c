/*
 * A teleport target that moves the player to its own position when selected, accepts selection
 * only while teleporting is allowed, and uses the highlighted point material while it has focus.
 */
using UnityEngine;

/// <summary>
/// MobileVR Project
///
/// Teleport point: a teleport target that takes the player to the point itself
/// </summary>

public class MvGvrTeleportPoint : MonoBehaviour, IMvGvrTeleportItem, IMvGvrWaitSelect
{
  public void Show()
  {
    gameObject.SetActive(true);
  }

  public void Hide()
  {
    gameObject.SetActive(false);
  }

  private void SetMaterial(Material mat)
  {
    Renderer ren = GetComponent<Renderer>();
    // Without a Renderer the highlight change is skipped instead of failing.
    if (ren == null) { return; }
    ren.material = mat;
  }

  public void OnSelect()
  {
    MvGvrTeleport.Instance().AddUnwindLatestTeleportAction();
    MvGvrTeleport.Instance().DoTeleport(transform.position, this);
  }

  public bool IsWaitSelectEnabled()
  {
    return MvGvrTeleport.Instance().IsTeleportAllowed();
  }

  public void OnGainWaitFocus()
  {
    SetMaterial(MvGvrTeleport.Instance().GetMatTeleportPointHighLighted());
  }

  public void OnWaitSelectCancelled()
  {
    SetMaterial(MvGvrTeleport.Instance().GetMatTeleportPoint());
  }
}
