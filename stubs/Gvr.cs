// Stand-in for the GVR SDK (not the SDK's code): the pointer base class, the event system's
// input module that casts from the active pointer, and the head recentring.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class GvrBasePointer : MonoBehaviour
{
  public abstract float MaxPointerDistance { get; }
  public Transform PointerTransform { get { return transform; } }

  public abstract void OnPointerEnter(RaycastResult raycastResult, bool isInteractive);
  public abstract void OnPointerHover(RaycastResult raycastResult, bool isInteractive);
  public abstract void OnPointerExit(GameObject previousObject);
  public abstract void OnPointerClickDown();
  public abstract void OnPointerClickUp();
  public abstract void GetPointerRadius(out float enterRadius, out float exitRadius);

  protected virtual void Start()
  {
    GvrPointerInputModule.s_arPointers.Add(this);
  }
}

/// <summary>
/// Each frame while its object is active: casts from the latest started pointer that is active
/// and sends it enter, hover and exit, and click down and up with mouse button 0.
/// </summary>
public class GvrPointerInputModule : MonoBehaviour
{
  internal static List<GvrBasePointer> s_arPointers = new List<GvrBasePointer>();
  private GvrBasePointer m_pointer;
  private GameObject m_goTarget;

  void Update()
  {
    GvrBasePointer pointer = s_arPointers.FindLast(p => p.gameObject.activeInHierarchy);
    if (pointer != m_pointer)
    {
      ExitTarget();
      m_pointer = pointer;
    }
    if (m_pointer == null) { return; }

    RaycastResult result = new RaycastResult();
    RaycastHit hit;
    Transform trPointer = m_pointer.PointerTransform;
    if (Physics.Raycast(new Ray(trPointer.position, trPointer.forward), out hit, m_pointer.MaxPointerDistance))
    {
      result.gameObject = hit.collider.gameObject;
      result.worldPosition = hit.point;
      result.worldNormal = hit.normal;
    }
    // A target is interactive when it carries a behaviour.
    bool bInteractive = result.gameObject != null && result.gameObject.GetComponent<MonoBehaviour>() != null;
    if (result.gameObject != m_goTarget)
    {
      ExitTarget();
      m_goTarget = result.gameObject;
      if (m_goTarget != null) { m_pointer.OnPointerEnter(result, bInteractive); }
    }
    else if (m_goTarget != null)
    {
      m_pointer.OnPointerHover(result, bInteractive);
    }

    if (Input.GetMouseButtonDown(0)) { m_pointer.OnPointerClickDown(); }
    if (Input.GetMouseButtonUp(0)) { m_pointer.OnPointerClickUp(); }
  }

  void OnDisable()
  {
    ExitTarget();
  }

  private void ExitTarget()
  {
    if (m_goTarget != null && m_pointer != null) { m_pointer.OnPointerExit(m_goTarget); }
    m_goTarget = null;
  }
}

public static class GvrCardboardHelpers
{
  // Turns the head (the main camera) back to face straight ahead.
  public static void Recenter()
  {
    Camera.main.transform.localRotation = Quaternion.identity;
  }
}
