// Stand-in for the Unity engine's math types (not the engine's code): vectors, quaternions,
// colours, planes and rays, in Unity's axes (x right, y up, z forward).
using System;

namespace UnityEngine
{
  public struct Vector3
  {
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 down { get { return new Vector3(0, -1, 0); } }

    public float this[int index]
    {
      // Any index other than 0 or 1 reads or writes z in this stub, whereas Unity throws
      // IndexOutOfRangeException for an index outside 0 to 2.
      get { return index == 0 ? x : index == 1 ? y : z; }
      set { if (index == 0) { x = value; } else if (index == 1) { y = value; } else { z = value; } }
    }

    public float sqrMagnitude { get { return Dot(this, this); } }
    public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }
    public Vector3 normalized { get { float fMag = magnitude; return fMag > 1e-5f ? this / fMag : zero; } }
    public void Normalize() { this = normalized; }

    public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
    public static Vector3 Cross(Vector3 a, Vector3 b)
    {
      return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

    public static float Angle(Vector3 from, Vector3 to)
    {
      float fDenom = Mathf.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
      if (fDenom < 1e-15f) { return 0.0f; }
      return (float)Math.Acos(Mathf.Clamp(Dot(from, to) / fDenom, -1.0f, 1.0f)) * Mathf.Rad2Deg;
    }

    // The sign comes from the cross product measured along the axis.
    public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
    {
      return Dot(axis, Cross(from, to)) < 0.0f ? -Angle(from, to) : Angle(from, to);
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
    public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
    public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
    /// <summary>
    /// Compares exactly in this stub. Unity's Vector3 == treats two vectors as equal when the
    /// squared length of their difference is below about 1e-10, so tiny float errors that Unity
    /// ignores make vectors unequal here.
    /// </summary>
    public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
    public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
    public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
    public override int GetHashCode() { return HashCode.Combine(x, y, z); }
    public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
  }

  public struct Vector2
  {
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 one { get { return new Vector2(1, 1); } }
    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    public static Vector2 operator *(Vector2 a, float f) { return new Vector2(a.x * f, a.y * f); }
  }

  public struct Quaternion
  {
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
      Vector3 vecAxis = axis.normalized * Mathf.Sin(angle * Mathf.Deg2Rad * 0.5f);
      return new Quaternion(vecAxis.x, vecAxis.y, vecAxis.z, Mathf.Cos(angle * Mathf.Deg2Rad * 0.5f));
    }

    public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
    {
      Vector3 vecFrom = fromDirection.normalized;
      Vector3 vecTo = toDirection.normalized;
      float fDot = Vector3.Dot(vecFrom, vecTo);
      if (fDot < -0.999999f)
      {
        Vector3 vecAxis = Vector3.Cross(Vector3.right, vecFrom);
        return AngleAxis(180.0f, vecAxis.sqrMagnitude > 1e-6f ? vecAxis : Vector3.Cross(Vector3.up, vecFrom));
      }
      Vector3 vecCross = Vector3.Cross(vecFrom, vecTo);
      return Normalize(new Quaternion(vecCross.x, vecCross.y, vecCross.z, 1.0f + fDot));
    }

    // The rotation whose forward is the given direction and whose up leans toward upwards.
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
      Vector3 f = forward.normalized;
      Vector3 r = Vector3.Cross(upwards, f).normalized;
      if (r == Vector3.zero) { r = Vector3.right; }
      Vector3 u = Vector3.Cross(f, r);
      float fTrace = r.x + u.y + f.z;
      if (fTrace > 0.0f)
      {
        float s = Mathf.Sqrt(fTrace + 1.0f) * 2.0f;
        return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
      }
      if (r.x > u.y && r.x > f.z)
      {
        float s = Mathf.Sqrt(1.0f + r.x - u.y - f.z) * 2.0f;
        return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
      }
      if (u.y > f.z)
      {
        float s = Mathf.Sqrt(1.0f + u.y - r.x - f.z) * 2.0f;
        return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
      }
      float s2 = Mathf.Sqrt(1.0f + f.z - r.x - u.y) * 2.0f;
      return new Quaternion((f.x + r.z) / s2, (f.y + u.z) / s2, 0.25f * s2, (r.y - u.x) / s2);
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
      t = Mathf.Clamp01(t);
      float fDot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
      if (fDot < 0.0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); fDot = -fDot; }
      float fA = 1.0f - t, fB = t;
      if (fDot < 0.9995f)
      {
        float fTheta = (float)Math.Acos(fDot);
        fA = Mathf.Sin(fA * fTheta) / Mathf.Sin(fTheta);
        fB = Mathf.Sin(fB * fTheta) / Mathf.Sin(fTheta);
      }
      return Normalize(new Quaternion(a.x * fA + b.x * fB, a.y * fA + b.y * fB, a.z * fA + b.z * fB, a.w * fA + b.w * fB));
    }

    private static Quaternion Normalize(Quaternion q)
    {
      float fMag = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
      return new Quaternion(q.x / fMag, q.y / fMag, q.z / fMag, q.w / fMag);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
      return new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
      Vector3 vecAxis = new Vector3(q.x, q.y, q.z);
      Vector3 t = Vector3.Cross(vecAxis, v) * 2.0f;
      return v + t * q.w + Vector3.Cross(vecAxis, t);
    }
  }

  public static class Mathf
  {
    public const float PI = (float)Math.PI;
    public const float Deg2Rad = PI / 180.0f;
    public const float Rad2Deg = 180.0f / PI;

    public static float Sin(float f) { return (float)Math.Sin(f); }
    public static float Cos(float f) { return (float)Math.Cos(f); }
    public static float Tan(float f) { return (float)Math.Tan(f); }
    public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    public static float Abs(float f) { return Math.Abs(f); }
    public static float Min(float a, float b) { return Math.Min(a, b); }
    public static float Max(float a, float b) { return Math.Max(a, b); }
    public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    public static float Clamp01(float value) { return Clamp(value, 0.0f, 1.0f); }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
  }

  public struct Color
  {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1.0f) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color white { get { return new Color(1, 1, 1); } }

    public static Color Lerp(Color a, Color b, float t)
    {
      t = Mathf.Clamp01(t);
      return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    /// <summary>
    /// Compares each channel exactly in this stub, whereas Unity's Color == goes through Vector4's
    /// comparison, which allows a tiny difference.
    /// </summary>
    public static bool operator ==(Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
    public static bool operator !=(Color a, Color b) { return !(a == b); }
    public override bool Equals(object other) { return other is Color && this == (Color)other; }
    public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
  }

  // Through three points; GetSide is true on the side the normal points to.
  public struct Plane
  {
    private Vector3 m_vecNormal;
    private float m_fDistance;

    public Plane(Vector3 a, Vector3 b, Vector3 c)
    {
      m_vecNormal = Vector3.Cross(b - a, c - a).normalized;
      m_fDistance = -Vector3.Dot(m_vecNormal, a);
    }

    public bool GetSide(Vector3 point) { return Vector3.Dot(m_vecNormal, point) + m_fDistance > 0.0f; }
  }

  public struct Ray
  {
    public Vector3 origin;
    public Vector3 direction;

    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
  }
}
