using UnityEngine;
using UnityEngine.Events;
using UnityEngine.XR;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class OwnTypesTests
{
  public OwnTypesTests()
  {
    Engine.Reset();
  }

  static T Add<T>(Transform trParent, Vector3 vecPos) where T : Component, new()
  {
    GameObject go = new GameObject(typeof(T).Name);
    go.transform.SetParent(trParent);
    go.transform.position = vecPos;
    return go.AddComponent<T>();
  }

  // A player with its head at eye height and a teleport manager under a root that is not yet
  // active, so that the items added next are there at the manager's Awake.
  static MvGvrTeleport BuildTeleport()
  {
    Transform trRoot = new GameObject("root").transform;
    trRoot.gameObject.SetActive(false);
    MvGvrPlayer mvGvrPlayer = Add<MvGvrPlayer>(trRoot, Vector3.zero);
    Add<Camera>(mvGvrPlayer.transform, new Vector3(0, 1.6f, 0));
    mvGvrPlayer.m_goGazeOnlyMode = new GameObject("gaze");
    mvGvrPlayer.m_goControllerMode = new GameObject("controller");
    mvGvrPlayer.m_goMouseMode = new GameObject("mouse");
    MvGvrTeleport mvGvrTeleport = Add<MvGvrTeleport>(trRoot, Vector3.zero);
    mvGvrTeleport.m_mvGvrPlayer = mvGvrPlayer;
    mvGvrTeleport.m_trTeleportAreas = new GameObject("areas").transform;
    mvGvrTeleport.m_trTeleportAreas.SetParent(trRoot);
    mvGvrTeleport.m_evtTeleportIsNowDisallowed = new UnityEvent();
    return mvGvrTeleport;
  }

  [Fact]
  public void XrDeviceNamePicksTheVrType()
  {
    string[] arNames = { "", "cardboard", "daydream", "OpenVR", "Oculus" };
    MvPlatform.VRType[] arTypes = { MvPlatform.VRType.None, MvPlatform.VRType.Cardboard, MvPlatform.VRType.Daydream, MvPlatform.VRType.VIVE, MvPlatform.VRType.None };
    for (int i = 0; i < arNames.Length; i++)
    {
      XRSettings.loadedDeviceName = arNames[i];
      Assert.Equal(arTypes[i], MvPlatform.Instance().GetVRType());
    }
  }

  [Fact]
  public void StackedWorldsGiveTheHighestLevelNotAboveThePosition()
  {
    MvGvrVrWorlds mvGvrVrWorlds = Add<MvGvrVrWorlds>(null, Vector3.zero);
    MvGvrVrWorld upper = Add<MvGvrVrWorld>(mvGvrVrWorlds.transform, new Vector3(0, 10, 0));
    MvGvrVrWorld lower = Add<MvGvrVrWorld>(mvGvrVrWorlds.transform, Vector3.zero);

    Assert.True(mvGvrVrWorlds.IsUsed());
    Assert.Same(lower, mvGvrVrWorlds.GetWorldFromPos(new Vector3(0, 1.6f, 0)));
    Assert.Same(upper, mvGvrVrWorlds.GetWorldFromPos(new Vector3(0, 11.6f, 0)));
    Assert.Null(mvGvrVrWorlds.GetWorldFromPos(new Vector3(0, -1, 0)));
  }

  [Fact]
  public void UnwindTeleportsBackToThePreviousPositionAndItem()
  {
    MvGvrTeleport mvGvrTeleport = BuildTeleport();
    MvGvrTeleportArea first = Add<MvGvrTeleportArea>(mvGvrTeleport.m_trTeleportAreas, new Vector3(4, 0, 0));
    MvGvrTeleportArea second = Add<MvGvrTeleportArea>(mvGvrTeleport.m_trTeleportAreas, new Vector3(-3, 0, 0));
    mvGvrTeleport.transform.parent.gameObject.SetActive(true);

    first.DoTeleport(new Vector3(4, 0, 1));
    second.DoTeleport(new Vector3(-3, 0, 2));
    Assert.Equal(new Vector3(-3, 0, 2), mvGvrTeleport.m_mvGvrPlayer.transform.position);

    MvGvrActionManager.Instance().UnwindLatestAction();
    Assert.Equal(new Vector3(4, 0, 1), mvGvrTeleport.m_mvGvrPlayer.transform.position);
    Assert.Same(first, mvGvrTeleport.GetLatestTeleportItem());
  }

  [Fact]
  public void UsedTeleportPointStaysHiddenOnTheNextAllow()
  {
    MvGvrTeleport mvGvrTeleport = BuildTeleport();
    MvGvrTeleportPoint point = Add<MvGvrTeleportPoint>(mvGvrTeleport.m_trTeleportAreas, new Vector3(2, 0, 5));
    MvGvrTeleportArea area = Add<MvGvrTeleportArea>(mvGvrTeleport.m_trTeleportAreas, new Vector3(-3, 0, 0));
    mvGvrTeleport.transform.parent.gameObject.SetActive(true);
    Assert.False(point.gameObject.activeSelf);

    mvGvrTeleport.AllowTeleport();
    point.OnSelect();
    Assert.Equal(new Vector3(2, 0, 5), mvGvrTeleport.m_mvGvrPlayer.transform.position);
    Assert.False(mvGvrTeleport.IsTeleportAllowed());

    mvGvrTeleport.AllowTeleport();
    Assert.False(point.gameObject.activeSelf);
    Assert.True(area.gameObject.activeSelf);

    // A used area is shown again, and the point comes back once it is no longer the latest.
    area.DoTeleport(new Vector3(-3, 0, 1));
    mvGvrTeleport.AllowTeleport();
    Assert.True(point.gameObject.activeSelf);
    Assert.True(area.gameObject.activeSelf);
  }
}
