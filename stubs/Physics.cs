// Stand-in for the Unity engine's physics and camera (not the engine's code): rays cast against
// axis-aligned box colliders of active objects.
using System.Linq;

namespace UnityEngine
{
  public class Collider : Component
  {
  }

  // The box is centred at transform.position + center and is not turned with the transform.
  public class BoxCollider : Collider
  {
    public Vector3 center = Vector3.zero;
    public Vector3 size = Vector3.one;
  }

  public struct RaycastHit
  {
    public Vector3 point;
    public Vector3 normal;
    public float distance;
    public Collider collider;
  }

  public static class Physics
  {
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
    {
      return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity);
    }

    // The nearest box that the ray enters within maxDistance; a box holding the origin is not hit.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
      hitInfo = new RaycastHit { distance = maxDistance };
      foreach (BoxCollider box in Engine.s_arComponents.OfType<BoxCollider>().Where(box => box.gameObject.activeInHierarchy))
      {
        Vector3 vecMin = box.transform.position + box.center - box.size * 0.5f;
        Vector3 vecMax = vecMin + box.size;
        float fNear = float.NegativeInfinity, fFar = float.PositiveInfinity;
        int nAxis = 0;
        for (int i = 0; i < 3; i++)
        {
          if (Mathf.Abs(ray.direction[i]) < 1e-8f)
          {
            if (ray.origin[i] < vecMin[i] || ray.origin[i] > vecMax[i]) { fFar = float.NegativeInfinity; }
            continue;
          }
          float t1 = (vecMin[i] - ray.origin[i]) / ray.direction[i];
          float t2 = (vecMax[i] - ray.origin[i]) / ray.direction[i];
          float fEnter = Mathf.Min(t1, t2);
          if (fEnter > fNear) { fNear = fEnter; nAxis = i; }
          fFar = Mathf.Min(fFar, Mathf.Max(t1, t2));
        }
        if (fNear > fFar || fNear < 0.0f || fNear > hitInfo.distance) { continue; }
        Vector3 vecNormal = Vector3.zero;
        vecNormal[nAxis] = ray.direction[nAxis] > 0.0f ? -1.0f : 1.0f;
        hitInfo = new RaycastHit { point = ray.origin + ray.direction * fNear, normal = vecNormal, distance = fNear, collider = box };
      }
      return hitInfo.collider != null;
    }
  }

  public class Camera : Component
  {
    // The first camera on an active object.
    public static Camera main
    {
      get { return Engine.s_arComponents.OfType<Camera>().FirstOrDefault(cam => cam.gameObject.activeInHierarchy); }
    }
  }
}
