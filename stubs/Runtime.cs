// Stand-in for the Unity engine's runtime services (not the engine's code): rendering state,
// logging, time, input, cursor, preferences, the XR device name, events, UI text and raycast
// results. The host sets what the device and the user give through the plain static members.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  public class Material : Object
  {
    private Dictionary<string, float> m_dicFloats = new Dictionary<string, float>();
    public Color color = Color.white;

    public Material()
    {
    }

    public Material(Material source)
    {
      name = source.name + " (Instance)";
      color = source.color;
      m_dicFloats = new Dictionary<string, float>(source.m_dicFloats);
    }

    public void SetFloat(string name, float value) { m_dicFloats[name] = value; }
    public float GetFloat(string name) { float f; return m_dicFloats.TryGetValue(name, out f) ? f : 0.0f; }
  }

  public class Renderer : Component
  {
    private Material m_material;
    private bool m_bOwnMaterial;
    public int sortingOrder;

    public Material sharedMaterial { get { return m_material; } set { m_material = value; m_bOwnMaterial = false; } }

    // The first read gives this renderer a copy of its own.
    public Material material
    {
      get
      {
        if (!m_bOwnMaterial) { m_material = m_material == null ? new Material() : new Material(m_material); m_bOwnMaterial = true; }
        return m_material;
      }
      set { sharedMaterial = value; }
    }
  }

  // Nothing is drawn here: the mesh only holds what is given to it.
  public class Mesh : Object
  {
    public Vector3[] vertices;
    public int[] triangles;
    public void RecalculateBounds() { }
  }

  public class MeshFilter : Component
  {
    public Mesh mesh;
  }

  public static class Debug
  {
    public static void Log(object message) { Console.Error.WriteLine(message); }
    public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
    public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
  }

  public static class Time
  {
    public static float time { get; internal set; }
    public static float deltaTime { get; } = 1.0f / 60.0f;
    public static int frameCount { get; internal set; }
  }

  public enum KeyCode { None, Escape }

  public class Gyroscope
  {
    public float updateInterval;
  }

  // What went down or up in the current frame; the host sets it before Engine.RunFrame.
  public static class Input
  {
    private static HashSet<KeyCode> s_setKeysDown = new HashSet<KeyCode>();
    private static bool s_bMouse, s_bMouseDown, s_bMouseUp;
    public static Gyroscope gyro = new Gyroscope();

    public static bool GetKeyDown(KeyCode key) { return s_setKeysDown.Contains(key); }
    public static bool GetMouseButtonDown(int button) { return button == 0 && s_bMouseDown; }
    public static bool GetMouseButtonUp(int button) { return button == 0 && s_bMouseUp; }

    public static void PressKey(KeyCode key) { s_setKeysDown.Add(key); }

    public static void SetMouseButton(bool bDown)
    {
      s_bMouseDown |= bDown && !s_bMouse;
      s_bMouseUp |= !bDown && s_bMouse;
      s_bMouse = bDown;
    }

    internal static void EndFrame()
    {
      s_setKeysDown.Clear();
      s_bMouseDown = s_bMouseUp = false;
    }

    internal static void Reset()
    {
      EndFrame();
      s_bMouse = false;
    }
  }

  public static class Cursor
  {
    public static bool visible = true;
  }

  public static class Screen
  {
    public static bool lockCursor;
  }

  public static class PlayerPrefs
  {
    internal static Dictionary<string, int> s_dicInts = new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue) { int n; return s_dicInts.TryGetValue(key, out n) ? n : defaultValue; }
    public static void SetInt(string key, int value) { s_dicInts[key] = value; }
  }

  // Behaviours of a lower order take their turn first in each step of a frame.
  [AttributeUsage(AttributeTargets.Class)]
  public class DefaultExecutionOrder : Attribute
  {
    public readonly int order;
    public DefaultExecutionOrder(int order) { this.order = order; }
  }

  public class RangeAttribute : Attribute
  {
    public readonly float min, max;
    public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
  }
}

namespace UnityEngine.XR
{
  // The headset's name: "" with none; the host sets it.
  public static class XRSettings
  {
    public static string loadedDeviceName = string.Empty;
  }
}

namespace UnityEngine.Events
{
  public delegate void UnityAction();
  public delegate void UnityAction<T0>(T0 arg0);

  public class UnityEvent
  {
    private UnityAction m_calls;
    public void AddListener(UnityAction call) { m_calls += call; }
    public void Invoke() { m_calls?.Invoke(); }
  }

  public class UnityEvent<T0>
  {
    private UnityAction<T0> m_calls;
    public void AddListener(UnityAction<T0> call) { m_calls += call; }
    public void Invoke(T0 arg0) { m_calls?.Invoke(arg0); }
  }
}

namespace UnityEngine.UI
{
  public class Text : MonoBehaviour
  {
    public string text = string.Empty;
    public Color color = Color.white;
  }
}

namespace UnityEngine.EventSystems
{
  public struct RaycastResult
  {
    public GameObject gameObject;
    public Vector3 worldPosition;
    public Vector3 worldNormal;
  }
}
