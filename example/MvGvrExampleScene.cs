/*
 * Builds a complete test scene in code and then drives it one frame at a time. The constructor
 * first resets the engine, sets the XR device name and stores the preferred controller type in the
 * player preferences. It then creates every object under a root that stays inactive until all
 * fields are wired, so components only wake once the whole scene is set up. The roller's change
 * event is wired to the teleport manager's allowance. The teleport manager's "now disallowed"
 * event is wired back to the roller, so each side follows the other. Look, Press, Release and Key
 * each change the head or the input and then run exactly one frame, while Frames runs a given
 * count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.XR;

/// <summary>
/// The host's part: builds the scene in code under an inactive root, as a scene load sets the
/// fields before Awake, activates it, and feeds the headset's head pose and button.
/// </summary>
public class MvGvrExampleScene
{
  /// <summary>
  /// Public so that the command driver can read the player, event system, roller, teleport manager
  /// and input activator when it prints state or handles a command.
  /// </summary>
  public MvGvrPlayer m_mvGvrPlayer;
  public Transform m_trCamera;
  public MvGvrReticlePointer_Controller m_gazePointer;
  public MvGvrReticlePointer_Controller m_controllerPointer;
  public MvGvrReticlePointer_Controller m_mousePointer;
  public GameObject m_goGvrEventSystem;
  public MvGvrRoller m_mvGvrRoller;
  public MvGvrTeleport m_mvGvrTeleport;
  public MvGvrTeleportArea m_floorArea;
  public MvGvrTeleportArea m_upperArea;
  public MvGvrTeleportPoint m_teleportPoint;
  public GameObject m_goWall;
  public MvGvrInputActivator_TestGoogleVR m_inputActivator;

  public MvGvrExampleScene(string strXrDeviceName, MvPlatform.ControllerType nPreferredControllerType)
  {
    Engine.Reset();
    XRSettings.loadedDeviceName = strXrDeviceName;
    // Stored under the same key that MvPreferredControllerPreference reads, where a missing key
    // falls back to None.
    PlayerPrefs.SetInt("PreferredControllerType", (int)nPreferredControllerType);

    Transform trRoot = new GameObject("Scene").transform;
    // Components added under an inactive root do not wake until the root is activated at the end,
    // so every field assigned below is in place before they first run.
    trRoot.gameObject.SetActive(false);

    m_mvGvrPlayer = AddObject("Player", trRoot, Vector3.zero).AddComponent<MvGvrPlayer>();
    // AddObject sets world positions; with the player at the origin the camera sits 1.6 above it,
    // which is head height.
    m_trCamera = AddObject("Main Camera", m_mvGvrPlayer.transform, new Vector3(0, 1.6f, 0)).transform;
    m_trCamera.gameObject.AddComponent<Camera>();
    // AddMode parents to m_trCamera, so the camera must be created before these three calls.
    m_mvGvrPlayer.m_goGazeOnlyMode = AddMode("GazeOnlyMode", out m_gazePointer);
    m_mvGvrPlayer.m_goControllerMode = AddMode("ControllerMode", out m_controllerPointer);
    m_mvGvrPlayer.m_goMouseMode = AddMode("MouseMode", out m_mousePointer);
    MvGvrReticlePointer mvGvrReticlePointer = m_gazePointer.gameObject.AddComponent<MvGvrReticlePointer>();
    // The cursor info is placed 1 m in front of the head, at (0, 1.6, 1).
    mvGvrReticlePointer.m_goThisIsYourCursorInfo = AddObject("ThisIsYourCursorInfo", m_gazePointer.transform, m_trCamera.position + Vector3.forward);

    m_goGvrEventSystem = AddObject("GvrEventSystem", trRoot, Vector3.zero);
    // The input module casts each frame from the latest started pointer whose object is active, so
    // switching mode objects switches the pointer it uses.
    m_goGvrEventSystem.AddComponent<GvrPointerInputModule>();

    // The roller stands at head height to the left, off the head-level lines to the targets.
    GameObject goMenus = AddObject("Menus", trRoot, Vector3.zero);
    goMenus.AddComponent<MvGvrMenus>();
    // Box of 0.4 m sides centred at (-2, 1.6, 1).
    GameObject goRoller = AddBox("Roller", goMenus.transform, new Vector3(-2, 1.6f, 1), Vector3.one * 0.4f);
    goRoller.GetComponent<Renderer>().sharedMaterial = new Material { name = "Roller", color = new Color(0.2f, 0.4f, 0.8f) };
    // The roller is switched off while its fields are set and on again afterwards. Because the
    // root stays inactive throughout, the roller still wakes only with the root.
    goRoller.SetActive(false);
    m_mvGvrRoller = goRoller.AddComponent<MvGvrRoller>();
    m_mvGvrRoller.m_trRoller = AddObject("Drum", goRoller.transform, goRoller.transform.position).transform;
    m_mvGvrRoller.m_txtRollerCanvas0 = AddObject("Canvas0", m_mvGvrRoller.m_trRoller, goRoller.transform.position).AddComponent<Text>();
    m_mvGvrRoller.m_txtRollerCanvas1 = AddObject("Canvas1", m_mvGvrRoller.m_trRoller, goRoller.transform.position).AddComponent<Text>();
    // The title sits 0.4 m above the roller's centre, at (-2, 2.0, 1).
    m_mvGvrRoller.m_trTitle = AddObject("Title", goRoller.transform, goRoller.transform.position + Vector3.up * 0.4f).transform;
    m_mvGvrRoller.m_trTitle.gameObject.AddComponent<Renderer>();
    // MvLightup lets the title be shown for a while and hidden again; the roller is given a 1 s
    // show time below.
    m_mvGvrRoller.m_trTitle.gameObject.AddComponent<MvLightup>();
    m_mvGvrRoller.m_txtRollerTitle = AddObject("TitleText", m_mvGvrRoller.m_trTitle, m_mvGvrRoller.m_trTitle.position).AddComponent<Text>();
    m_mvGvrRoller.m_arRollerStateStrings = new List<string> { "Stay", "Teleport" };
    m_mvGvrRoller.m_arTitleStrings = new List<string> { "Teleport?", "Look where to go" };
    m_mvGvrRoller.m_fFlashTitleShowTime = 1.0f;
    // The event must exist before the teleport manager's listener is added to it.
    m_mvGvrRoller.m_onChanged = new MvRollerEvent();
    goRoller.SetActive(true);

    m_mvGvrTeleport = AddObject("Teleport", trRoot, Vector3.zero).AddComponent<MvGvrTeleport>();
    m_mvGvrTeleport.m_mvGvrPlayer = m_mvGvrPlayer;
    m_mvGvrTeleport.m_matTeleportArea = new Material { name = "TeleportArea" };
    m_mvGvrTeleport.m_matTeleportAreaHighlighted = new Material { name = "TeleportAreaHighlighted" };
    // Each material is only named. Targets of one kind share a single instance as their
    // sharedMaterial.
    m_mvGvrTeleport.m_matTeleportPoint = new Material { name = "TeleportPoint" };
    m_mvGvrTeleport.m_matTeleportPointHighlighted = new Material { name = "TeleportPointHighlighted" };
    m_mvGvrTeleport.m_evtTeleportIsNowDisallowed = new UnityEvent();
    // The roller's change sets whether teleporting is allowed, and a disallow from the teleport
    // manager is reported back to the roller.
    m_mvGvrRoller.m_onChanged.AddListener(m_mvGvrTeleport.SetTeleportAllowance);
    m_mvGvrTeleport.m_evtTeleportIsNowDisallowed.AddListener(m_mvGvrRoller.OnTeleportIsNowDisallowed);

    // Two stacked levels; the teleport targets of both lie under the worlds' root.
    m_mvGvrTeleport.m_mvGvrWorlds = AddObject("Worlds", trRoot, Vector3.zero).AddComponent<MvGvrVrWorlds>();
    // The search root for teleport areas is the worlds object itself, so targets on both levels
    // lie under it.
    m_mvGvrTeleport.m_trTeleportAreas = m_mvGvrTeleport.m_mvGvrWorlds.transform;
    Transform trGround = AddObject("Ground", m_mvGvrTeleport.m_trTeleportAreas, Vector3.zero).transform;
    trGround.gameObject.AddComponent<MvGvrVrWorld>();
    // Level roots at y 0 and 10: GetWorldFromPos picks the highest root not above a position, so y
    // 0 to 9.99 gives Ground and y 10 or more gives UpperLevel.
    Transform trUpper = AddObject("UpperLevel", m_mvGvrTeleport.m_trTeleportAreas, new Vector3(0, 10, 0)).transform;
    trUpper.gameObject.AddComponent<MvGvrVrWorld>();
    // Floor box centred at (0, 0, 4), 4 × 0.02 × 4, spanning x from -2 to 2 and z from 2 to 6.
    m_floorArea = AddTarget<MvGvrTeleportArea>("FloorArea", trGround, new Vector3(0, 0, 4), new Vector3(4, 0.02f, 4), m_mvGvrTeleport.m_matTeleportArea);
    // The point at (-1, 0, 7) lies 1 m beyond the floor's far edge at z 6.
    m_teleportPoint = AddTarget<MvGvrTeleportPoint>("TeleportPoint", trGround, new Vector3(-1, 0, 7), new Vector3(0.4f, 0.1f, 0.4f), m_mvGvrTeleport.m_matTeleportPoint);
    // The wall spans x 2.1 to 2.3, y 0 to 3 and z 2 to 6, just right of the floor's edge at x 2.
    m_goWall = AddBox("Wall", trGround, new Vector3(2.2f, 1.5f, 4), new Vector3(0.2f, 3, 4));
    // Same footprint as the floor area, 10 m higher.
    m_upperArea = AddTarget<MvGvrTeleportArea>("UpperArea", trUpper, new Vector3(0, 10, 4), new Vector3(4, 0.02f, 4), m_mvGvrTeleport.m_matTeleportArea);

    m_inputActivator = AddObject("InputActivator", trRoot, Vector3.zero).AddComponent<MvGvrInputActivator_TestGoogleVR>();
    m_inputActivator.m_goGvrEventSystem = m_goGvrEventSystem;
    m_inputActivator.m_mvGvrReticlePointer = mvGvrReticlePointer;
    m_inputActivator.m_mvGvrTeleport = m_mvGvrTeleport;
    // The menus object is handed over as a GameObject, not as its MvGvrMenus component.
    m_inputActivator.m_mvGvrMenus = goMenus;

    trRoot.gameObject.SetActive(true);
  }

  public static GameObject AddObject(string strName, Transform trParent, Vector3 vecPos)
  {
    GameObject go = new GameObject(strName);
    go.transform.SetParent(trParent);
    // Set after parenting, so vecPos is a world position whatever the parent is.
    go.transform.position = vecPos;
    return go;
  }

  // A box with a collider and a renderer, as a wall or a target.
  public static GameObject AddBox(string strName, Transform trParent, Vector3 vecPos, Vector3 vecSize)
  {
    GameObject go = AddObject(strName, trParent, vecPos);
    go.AddComponent<BoxCollider>().size = vecSize;
    go.AddComponent<Renderer>();
    return go;
  }

  /// <summary>
  /// Adds a collider box, gives its renderer the shared material passed in and returns the new
  /// behaviour of type T.
  /// </summary>
  T AddTarget<T>(string strName, Transform trParent, Vector3 vecPos, Vector3 vecSize, Material mat) where T : MonoBehaviour, new()
  {
    GameObject go = AddBox(strName, trParent, vecPos, vecSize);
    go.GetComponent<Renderer>().sharedMaterial = mat;
    return go.AddComponent<T>();
  }

  // A mode object under the camera with its pointer as a child, which the activator switches.
  GameObject AddMode(string strName, out MvGvrReticlePointer_Controller pointer)
  {
    // Both the mode object and its pointer start at the camera's position and move with the camera
    // as its children.
    GameObject goMode = AddObject(strName, m_trCamera, m_trCamera.position);
    GameObject goPointer = AddObject(strName + "Pointer", goMode.transform, m_trCamera.position);
    goPointer.AddComponent<Renderer>();
    pointer = goPointer.AddComponent<MvGvrReticlePointer_Controller>();
    return goMode;
  }

  // The head turns to the point, and one frame runs.
  public void Look(Vector3 vecPoint)
  {
    // For example, Look(new Vector3(0, 0, 4)) from the head at (0, 1.6, 0) aims down at the floor
    // area's centre.
    m_trCamera.LookAt(vecPoint, Vector3.up);
    Engine.RunFrame();
  }

  public void Press()
  {
    // MvButtonHub's action button and the input module's click both read mouse button 0, so this
    // stands for the headset trigger as well as the mouse.
    Input.SetMouseButton(true);
    Engine.RunFrame();
  }

  public void Release()
  {
    Input.SetMouseButton(false);
    Engine.RunFrame();
  }

  public void Key(KeyCode nKeyCode)
  {
    Input.PressKey(nKeyCode);
    Engine.RunFrame();
  }

  public void Frames(int nFrames)
  {
    // Zero or a negative count runs no frame.
    for (int i = 0; i < nFrames; i++)
    {
      Engine.RunFrame();
    }
  }
}
