// Stand-in for the Unity engine (not the engine's code): objects, components, transforms and
// the life cycle, with the host's part (Engine.RunFrame, Engine.Reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  /// <summary>
  /// Imitates Unity's objects, components, transform hierarchy and life cycle for tests. The host
  /// calls Engine.RunFrame to step Start, Update, coroutines and LateUpdate, and Engine.Reset to
  /// clear the static state. Changes in activation run Awake, OnEnable and OnDisable at once
  /// through GameObject.Refresh.
  /// </summary>
  public class Object
  {
    public string name { get; set; }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }

    public T GetComponent<T>()
    {
      return gameObject.GetComponent<T>();
    }

    public T GetComponentInChildren<T>(bool includeInactive)
    {
      return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive)
    {
      List<T> list = new List<T>();
      gameObject.Collect(list, includeInactive);
      return list.ToArray();
    }
  }

  public class GameObject : Object
  {
    private List<Component> m_arComponents = new List<Component>();
    private bool m_bActiveSelf = true;

    public Transform transform { get; private set; }
    public bool activeSelf { get { return m_bActiveSelf; } }
    public bool activeInHierarchy
    {
      get { return m_bActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    public GameObject(string name)
    {
      this.name = name;
      transform = new Transform { gameObject = this };
      m_arComponents.Add(transform);
    }

    public void SetActive(bool value)
    {
      m_bActiveSelf = value;
      Refresh();
    }

    public T AddComponent<T>() where T : Component, new()
    {
      T component = new T { gameObject = this };
      m_arComponents.Add(component);
      Engine.s_arComponents.Add(component);
      Refresh();
      return component;
    }

    public T GetComponent<T>()
    {
      return m_arComponents.OfType<T>().FirstOrDefault();
    }

    internal void Collect<T>(List<T> list, bool bIncludeInactive)
    {
      if (!bIncludeInactive && !activeInHierarchy) { return; }
      list.AddRange(m_arComponents.OfType<T>());
      foreach (Transform trChild in transform.m_arChildren)
      {
        trChild.gameObject.Collect(list, bIncludeInactive);
      }
    }

    // Awake (once) and OnEnable for behaviours that have become active in the hierarchy,
    // OnDisable for those that have stopped being so, down the whole subtree. Callbacks may
    // change activity again, so each behaviour is judged at the moment it is reached.
    internal void Refresh()
    {
      foreach (MonoBehaviour mb in m_arComponents.OfType<MonoBehaviour>().ToArray())
      {
        bool bActive = activeInHierarchy;
        if (mb.m_bOn == bActive) { continue; }
        mb.m_bOn = bActive;
        if (bActive)
        {
          if (!mb.m_bAwake) { mb.m_bAwake = true; mb.Call("Awake"); }
          if (mb.m_bOn) { mb.Call("OnEnable"); }
        }
        else
        {
          mb.Call("OnDisable");
          mb.StopAllCoroutines();
        }
      }
      foreach (Transform trChild in transform.m_arChildren.ToArray())
      {
        trChild.gameObject.Refresh();
      }
    }
  }

  public class Transform : Component
  {
    internal List<Transform> m_arChildren = new List<Transform>();
    private Transform m_parent;
    public Vector3 localPosition = Vector3.zero;
    public Quaternion localRotation = Quaternion.identity;

    public Transform parent { get { return m_parent; } }
    public int childCount { get { return m_arChildren.Count; } }

    public Transform GetChild(int index)
    {
      return m_arChildren[index];
    }

    // Keeps the world position and rotation, as Unity's SetParent does by default.
    public void SetParent(Transform parent)
    {
      Vector3 vecPos = position;
      Quaternion quat = rotation;
      if (m_parent != null) { m_parent.m_arChildren.Remove(this); }
      m_parent = parent;
      if (parent != null) { parent.m_arChildren.Add(this); }
      position = vecPos;
      rotation = quat;
      gameObject.Refresh();
    }

    public Vector3 position
    {
      get { return m_parent == null ? localPosition : m_parent.position + m_parent.rotation * localPosition; }
      set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
    }

    public Quaternion rotation
    {
      get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
      set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
    }

    public Vector3 forward { get { return rotation * Vector3.forward; } }
    public Vector3 right { get { return rotation * Vector3.right; } }
    public Vector3 up { get { return rotation * Vector3.up; } }

    public Vector3 InverseTransformPoint(Vector3 position)
    {
      return InverseTransformDirection(position - this.position);
    }

    public Vector3 InverseTransformDirection(Vector3 direction)
    {
      return Quaternion.Inverse(rotation) * direction;
    }

    public void LookAt(Vector3 worldPosition, Vector3 worldUp)
    {
      rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
    }

    // About an axis of this transform's own space.
    public void Rotate(Vector3 axis, float angle)
    {
      localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
    }
  }

  public class Coroutine
  {
    internal IEnumerator m_routine;
    internal int m_nFrame;
  }

  public class MonoBehaviour : Component
  {
    internal bool m_bAwake;
    internal bool m_bOn;
    internal bool m_bStarted;
    private List<Coroutine> m_arCoroutines = new List<Coroutine>();

    // Runs to the first yield at once; each later step comes once a frame, after Update.
    public Coroutine StartCoroutine(IEnumerator routine)
    {
      Coroutine co = new Coroutine { m_routine = routine, m_nFrame = Time.frameCount };
      m_arCoroutines.Add(co);
      Step(co);
      return co;
    }

    public void StopAllCoroutines()
    {
      m_arCoroutines.Clear();
    }

    internal void StepCoroutines()
    {
      foreach (Coroutine co in m_arCoroutines.ToArray())
      {
        if (co.m_nFrame < Time.frameCount && m_arCoroutines.Contains(co))
        {
          co.m_nFrame = Time.frameCount;
          Step(co);
        }
      }
    }

    private void Step(Coroutine co)
    {
      // Each yield waits exactly one frame, whatever value it yields, because Current is never
      // read; Unity honours yielded instructions such as WaitForSeconds and nested routines.
      if (!co.m_routine.MoveNext()) { m_arCoroutines.Remove(co); }
    }

    internal void Call(string strMethod)
    {
      MethodInfo mi = GetType().GetMethod(strMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
      // An exception thrown by a callback propagates out of SetActive, AddComponent or RunFrame
      // here, whereas Unity logs it and goes on with the other callbacks.
      if (mi != null) { mi.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null); }
    }
  }

  /// <summary>
  /// The host's part: runs frames as Unity does and clears the engine's static state.
  /// </summary>
  public static class Engine
  {
    internal static List<Component> s_arComponents = new List<Component>();

    // Start once for behaviours not yet started, then Update, coroutines and LateUpdate, each in
    // the behaviours' execution order.
    public static void RunFrame()
    {
      Time.frameCount++;
      Time.time += Time.deltaTime;
      MonoBehaviour[] arBehaviours = s_arComponents.OfType<MonoBehaviour>().OrderBy(mb => mb.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0).ToArray();
      foreach (MonoBehaviour mb in arBehaviours.Where(mb => mb.m_bOn && !mb.m_bStarted))
      {
        mb.m_bStarted = true;
        mb.Call("Start");
      }
      foreach (MonoBehaviour mb in arBehaviours.Where(mb => mb.m_bOn && mb.m_bStarted)) { mb.Call("Update"); }
      foreach (MonoBehaviour mb in arBehaviours) { mb.StepCoroutines(); }
      foreach (MonoBehaviour mb in arBehaviours.Where(mb => mb.m_bOn && mb.m_bStarted)) { mb.Call("LateUpdate"); }
      Input.EndFrame();
    }

    public static void Reset()
    {
      s_arComponents.Clear();
      GvrPointerInputModule.s_arPointers.Clear();
      Time.time = 0.0f;
      Time.frameCount = 0;
      Input.Reset();
      PlayerPrefs.s_dicInts.Clear();
      Cursor.visible = true;
      Screen.lockCursor = false;
      XR.XRSettings.loadedDeviceName = string.Empty;
    }
  }
}
