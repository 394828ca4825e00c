/*
 * Drives the example scene from outside, as a user would, and checks each job through public
 * state. Each test builds its own scene with Begin, which runs one frame so that every active
 * behaviour has started. The test then aims at fixed world points, presses, releases and advances
 * frames. The helpers and the aim points are shared with RuleTests through a static import, and
 * AllowWithRoller is the common first step of every teleport test.
 */
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, through the example's scene as the program joins it: look, press,
// release and frames.
public class JobTests
{
  /// <summary>
  /// Looking at ROLLER puts the pointer on the roller (ButtonSelectable). FLOOR is a spot on the
  /// floor area, and once teleporting is allowed a click there lands the player on it. SKY meets
  /// nothing the pointer reacts to (Idle).
  /// </summary>
  public static readonly Vector3 ROLLER = new Vector3(-2, 1.6f, 1);
  public static readonly Vector3 FLOOR = new Vector3(0.5f, 0.01f, 4.5f);
  public static readonly Vector3 SKY = new Vector3(0, 1.6f, -5);

  // The scene after its first frame, in which every behaviour starts.
  internal static MvGvrExampleScene Begin(string strDevice = "cardboard", MvPlatform.ControllerType nController = MvPlatform.ControllerType.Daydream)
  {
    // With the default device "cardboard" the player starts in gaze-only mode, as RuleTests checks
    // device by device.
    MvGvrExampleScene scene = new MvGvrExampleScene(strDevice, nController);
    scene.Frames(1);
    return scene;
  }

  internal static void AssertNear(Vector3 vecExpected, Vector3 vecActual, float fTolerance = 0.01f)
  {
    // The tolerance bounds the straight-line distance between the two points, not each axis
    // separately.
    Assert.True((vecExpected - vecActual).magnitude < fTolerance, "expected " + vecExpected + ", got " + vecActual);
  }

  // Looks at a point and clicks the button there.
  internal static void Click(MvGvrExampleScene scene, Vector3 vecPoint)
  {
    scene.Look(vecPoint);
    scene.Press();
    scene.Release();
  }

  // Selects the roller's next value, which allows teleporting.
  internal static void AllowWithRoller(MvGvrExampleScene scene)
  {
    Click(scene, ROLLER);
    // Forty frames let the roll finish: RollerSelectAdvancesRollsAndAllowsTeleport finds the drum
    // back within 1 degree by then, so later clicks meet a settled roller. The title is still
    // showing at this point, since RuleTests sees it go only after 30 more frames.
    scene.Frames(40);
  }

  [Fact]
  public void DevicePicksTheModeAndTheToggleFlipsIt()
  {
    MvGvrExampleScene scene = Begin("cardboard", MvPlatform.ControllerType.VIVE);
    // The device alone picks gaze-only mode here, even though the controller type is VIVE.
    Assert.True(scene.m_mvGvrPlayer.IsGazeOnlyMode());
    Assert.Same(scene.m_gazePointer, scene.m_mvGvrPlayer.GetActiveReticle());

    // The flag asks for a mode switch that shows within the following frames. The first switch is
    // checked after two frames and the way back after one.
    scene.m_mvGvrPlayer.m_bTogleMode = true;
    scene.Frames(2);
    Assert.False(scene.m_mvGvrPlayer.m_goGazeOnlyMode.activeSelf);
    Assert.True(scene.m_mvGvrPlayer.m_goControllerMode.activeSelf);
    Assert.False(scene.m_mvGvrPlayer.m_goMouseMode.activeSelf);
    Assert.Same(scene.m_controllerPointer, scene.m_mvGvrPlayer.GetActiveReticle());
    Assert.Equal(MvPlatform.ControllerType.VIVE, MvPlatform.Instance().GetControllerType());

    scene.m_mvGvrPlayer.m_bTogleMode = true;
    scene.Frames(1);
    Assert.True(scene.m_mvGvrPlayer.IsGazeOnlyMode());
  }

  [Fact]
  public void ActivatorShowsTheCursorInfoAndMenusAndForcesControllerModeWithoutHeadset()
  {
    // With no headset name the player still ends in controller mode while the input activator is
    // present; RuleTests shows that without it the player falls back to mouse mode.
    MvGvrExampleScene scene = Begin("", MvPlatform.ControllerType.Daydream);
    Assert.True(scene.m_gazePointer.GetComponent<MvGvrReticlePointer>().m_goThisIsYourCursorInfo.activeSelf);
    Assert.Same(scene.m_controllerPointer, scene.m_mvGvrPlayer.GetActiveReticle());
    Assert.Equal(MvPlatform.ControllerType.Daydream, MvPlatform.Instance().GetControllerType());
    Assert.True(scene.m_inputActivator.m_mvGvrMenus.activeSelf);
    Assert.False(scene.m_mvGvrTeleport.IsTeleportAllowed());
    Assert.True(scene.m_goGvrEventSystem.activeSelf);
    Assert.True(scene.m_controllerPointer.gameObject.activeSelf);

    // No frame runs before the check, so the menus are hidden by the OnDisable callbacks that
    // SetActive runs.
    scene.m_inputActivator.gameObject.SetActive(false);
    Assert.False(scene.m_inputActivator.m_mvGvrMenus.activeSelf);
  }

  [Fact]
  public void PointerFollowsEnterAndExitAndGrowsTheRing()
  {
    MvGvrExampleScene scene = Begin();
    // The pointer's mesh is already built by the first frame.
    Assert.Equal(42, scene.m_gazePointer.GetComponent<MeshFilter>().mesh.vertices.Length);
    // In the stub, reading material gives the renderer its own copy, so colour changes seen on it
    // belong to the roller alone.
    Material matRoller = scene.m_mvGvrRoller.GetComponent<Renderer>().material;
    Color colOrig = matRoller.color;

    scene.Look(ROLLER);
    Assert.Equal(MvGvrReticleState.ButtonSelectable, scene.m_gazePointer.m_nMvGvrReticleState);
    Assert.NotEqual(colOrig, matRoller.color);
    scene.Frames(10);
    // Ten frames on a target are enough for the inner diameter to pass 0.01.
    Assert.True(scene.m_gazePointer.GetComponent<Renderer>().material.GetFloat("_InnerDiameter") > 0.01f);

    // Pressing selects the roller at once, with no frame between: its value goes from 0 to 1.
    scene.Press();
    Assert.Equal(1, scene.m_mvGvrRoller.GetValue());

    scene.Look(SKY);
    Assert.Equal(MvGvrReticleState.Idle, scene.m_gazePointer.m_nMvGvrReticleState);
    Assert.Equal(colOrig, matRoller.color);
    // The press made the roller's value 1, which allows teleporting, so the floor now counts as a
    // target that is selected on release.
    scene.Look(FLOOR);
    Assert.Equal(MvGvrReticleState.ButtonReleaseSelectable, scene.m_gazePointer.m_nMvGvrReticleState);
  }

  [Fact]
  public void RollerSelectAdvancesRollsAndAllowsTeleport()
  {
    MvGvrExampleScene scene = Begin();
    MvGvrRoller roller = scene.m_mvGvrRoller;
    // Face 0 shows the current choice and face 1 the next one.
    Assert.Equal("Stay", roller.m_txtRollerCanvas0.text);
    Assert.Equal("Teleport", roller.m_txtRollerCanvas1.text);

    scene.Look(ROLLER);
    scene.Press();
    Assert.Equal(1, roller.GetValue());
    Assert.True(scene.m_mvGvrTeleport.IsTeleportAllowed());
    Assert.True(roller.m_trTitle.gameObject.activeSelf);
    Vector3 vecRest = roller.m_trRoller.forward;
    // The drum turns more than 20 degrees within 10 frames. After 30 more it is back within 1
    // degree, with the two faces relabelled for the new value.
    scene.Frames(10);
    Assert.True(Vector3.Angle(vecRest, roller.m_trRoller.forward) > 20.0f);

    scene.Frames(30);
    Assert.Equal("Teleport", roller.m_txtRollerCanvas0.text);
    Assert.Equal("Stay", roller.m_txtRollerCanvas1.text);
    Assert.Equal("Look where to go", roller.m_txtRollerTitle.text);
    Assert.True(Vector3.Angle(vecRest, roller.m_trRoller.forward) < 1.0f);
  }

  [Fact]
  public void GazeCallsRollStrafeSelectAndRecenter()
  {
    MvGvrExampleScene scene = Begin();
    MvGvrRoller roller = scene.m_mvGvrRoller;
    scene.Look(ROLLER);
    Vector3 vecRest = roller.m_trRoller.forward;

    // Calls the roller's gaze handlers directly, with a hit 0.2 above the aim point and 0.2
    // further along z.
    UnityEngine.EventSystems.RaycastResult result = new UnityEngine.EventSystems.RaycastResult();
    result.worldPosition = ROLLER + new Vector3(0, 0.2f, 0.2f);
    roller.OnStrafing(result);
    Assert.True(Vector3.Angle(vecRest, roller.m_trRoller.forward) > 5.0f);
    roller.OnStrafingCancelled();
    scene.Frames(10);
    Assert.True(Vector3.Angle(vecRest, roller.m_trRoller.forward) < 1.0f);

    // With these arguments, a second vector tilted up meets the strafe condition and one tilted
    // down does not.
    Assert.True(roller.IsStrafeConditionMet(Vector3.forward, new Vector3(0, 0.1f, 1)));
    Assert.False(roller.IsStrafeConditionMet(Vector3.forward, new Vector3(0, -0.1f, 1)));

    // A top roller's selection side is below the plane through the head and the roller's axis.
    scene.Look(ROLLER - Vector3.up * 0.1f);
    Assert.True(roller.IsGazeOnSelectionSide());
    scene.Look(ROLLER + Vector3.up * 0.1f);
    Assert.False(roller.IsGazeOnSelectionSide());

    // Leaving the lead-in and entering the lead-out with no frame between, then running
    // LateUpdate, selects: the value goes from 0 to 1. RuleTests shows that a frame between them
    // prevents this.
    roller.OnLeadInExit();
    roller.OnLeadOutEnter();
    roller.LateUpdate();
    Assert.Equal(1, roller.GetValue());

    roller.Recenter();
    AssertNear(Vector3.forward, scene.m_trCamera.forward);
  }

  [Fact]
  public void TeleportLandsTheHeadOverTheTargetAndDisallows()
  {
    MvGvrExampleScene scene = Begin();
    Assert.False(scene.m_floorArea.gameObject.activeSelf);
    AllowWithRoller(scene);
    Assert.True(scene.m_floorArea.gameObject.activeSelf);
    Assert.True(scene.m_teleportPoint.gameObject.activeSelf);
    Assert.True(scene.m_upperArea.gameObject.activeSelf);

    Click(scene, FLOOR);
    // The camera starts at zero x and z inside the player, so the player lands exactly on the
    // target.
    AssertNear(FLOOR, scene.m_mvGvrPlayer.transform.position);
    Assert.False(scene.m_mvGvrTeleport.IsTeleportAllowed());
    Assert.False(scene.m_floorArea.gameObject.activeSelf);
    Assert.False(scene.m_teleportPoint.gameObject.activeSelf);
    Assert.Equal(0, scene.m_mvGvrRoller.GetValue());
    Assert.Equal(1, scene.m_mvGvrTeleport.GetNofTeleportsTillNow());

    // The roller is back at rest, its current face turned to the head.
    Transform trDrum = scene.m_mvGvrRoller.m_trRoller;
    // A dot product above 0.99 means the drum's forward is within about 8 degrees of the direction
    // to the head.
    Assert.True(Vector3.Dot(trDrum.forward, (scene.m_trCamera.position - trDrum.position).normalized) > 0.99f);
    Assert.Equal("Stay", scene.m_mvGvrRoller.m_txtRollerCanvas0.text);

    // Unwinding the teleport returns the player to the origin it started from.
    MvGvrActionManager.Instance().UnwindLatestAction();
    AssertNear(Vector3.zero, scene.m_mvGvrPlayer.transform.position);
  }

  [Fact]
  public void AreaHighlightsOnFocusAndTeleportsToTheReticle()
  {
    MvGvrExampleScene scene = Begin();
    AllowWithRoller(scene);
    Renderer renderer = scene.m_floorArea.GetComponent<Renderer>();

    scene.Look(FLOOR);
    // Assert.Same checks identity: focus swaps in the highlighted material object itself, not a
    // copy.
    Assert.Same(scene.m_mvGvrTeleport.m_matTeleportAreaHighlighted, renderer.sharedMaterial);
    scene.Look(SKY);
    Assert.Same(scene.m_mvGvrTeleport.m_matTeleportArea, renderer.sharedMaterial);

    // An area lands the player on the exact point aimed at, wherever it is in the area.
    Click(scene, new Vector3(-1, 0.01f, 3));
    AssertNear(new Vector3(-1, 0.01f, 3), scene.m_mvGvrPlayer.transform.position);
  }

  [Fact]
  public void PointHighlightsOnFocusAndTeleportsToItself()
  {
    MvGvrExampleScene scene = Begin();
    AllowWithRoller(scene);
    Renderer renderer = scene.m_teleportPoint.GetComponent<Renderer>();

    scene.Look(scene.m_teleportPoint.transform.position);
    Assert.Same(scene.m_mvGvrTeleport.m_matTeleportPointHighlighted, renderer.sharedMaterial);
    scene.Press();
    scene.Release();
    // A point lands the player on the point's own position, not on the spot where the ray hit it.
    AssertNear(scene.m_teleportPoint.transform.position, scene.m_mvGvrPlayer.transform.position);
    scene.Frames(1);
    // One frame after the teleport the point is back on its plain material.
    Assert.Same(scene.m_mvGvrTeleport.m_matTeleportPoint, renderer.sharedMaterial);

    // The point used last stays hidden on the next allow; the areas show.
    AllowWithRoller(scene);
    Assert.False(scene.m_teleportPoint.gameObject.activeSelf);
    Assert.True(scene.m_floorArea.gameObject.activeSelf);
  }
}
