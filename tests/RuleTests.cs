/*
 * Checks the rules the jobs rest on, using JobTests' helpers and aim points: which device gives
 * which mode, when gaze input runs, press against release selection, the downward retry, the
 * ring's sizes, the roller's wrap, initial value, exclusivity and lead timing, the teleport
 * offsets, area fitting and the Escape key. Most tests start from Begin. One builds its scene
 * directly, so that the input activator can be turned off before the first frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static JobTests;

// The rules the jobs rest on, through the example's scene.
public class RuleTests
{
  [Fact]
  public void EachDeviceGivesItsModeAndThePlayerAloneGivesMouseModeWithoutHeadset()
  {
    string[] arDevices = { "", "cardboard", "daydream", "OpenVR", "Oculus" };
    // Each entry pairs with the device above it. Only "cardboard" and "daydream" give gaze-only
    // mode; every other device, including no headset, gives controller mode while the activator is
    // present.
    bool[] arGazeOnly = { false, true, true, false, false };
    for (int i = 0; i < arDevices.Length; i++)
    {
      MvGvrExampleScene scene = Begin(arDevices[i]);
      Assert.Equal(arGazeOnly[i], scene.m_mvGvrPlayer.IsGazeOnlyMode());
      Assert.Equal(!arGazeOnly[i], scene.m_mvGvrPlayer.m_goControllerMode.activeSelf);
    }

    // Built without Begin so that the activator is inactive before the first frame; in the stub,
    // RunFrame then never calls its Start.
    MvGvrExampleScene sceneNoActivator = new MvGvrExampleScene("", MvPlatform.ControllerType.None);
    sceneNoActivator.m_inputActivator.gameObject.SetActive(false);
    sceneNoActivator.Frames(1);
    Assert.True(sceneNoActivator.m_mvGvrPlayer.m_goMouseMode.activeSelf);
    Assert.Same(sceneNoActivator.m_mousePointer, sceneNoActivator.m_mvGvrPlayer.GetActiveReticle());
    sceneNoActivator.m_mvGvrPlayer.m_bTogleMode = true;
    sceneNoActivator.Frames(1);
    Assert.True(sceneNoActivator.m_mvGvrPlayer.m_goControllerMode.activeSelf);
    Assert.False(sceneNoActivator.m_mvGvrPlayer.m_goMouseMode.activeSelf);
  }

  [Fact]
  public void GazeInputIsOffWithoutMenuContentAndTeleportDisallowed()
  {
    MvGvrExampleScene scene = Begin();
    // Turning off the roller, the only menu content here, while teleporting is disallowed switches
    // off the event system and the gaze pointer within a frame.
    scene.m_mvGvrRoller.gameObject.SetActive(false);
    scene.Frames(1);
    Assert.False(scene.m_goGvrEventSystem.activeSelf);
    Assert.False(scene.m_gazePointer.gameObject.activeSelf);

    // Allowing a teleport brings both back, even though the roller stays off.
    scene.m_mvGvrTeleport.AllowTeleport();
    scene.Frames(1);
    Assert.True(scene.m_goGvrEventSystem.activeSelf);
    Assert.True(scene.m_gazePointer.gameObject.activeSelf);
  }

  [Fact]
  public void PressSelectsAStrafeTargetAndReleaseAWaitTarget()
  {
    MvGvrExampleScene scene = Begin();
    Click(scene, ROLLER);
    Assert.Equal(1, scene.m_mvGvrRoller.GetValue());

    scene.Look(FLOOR);
    scene.Press();
    // On the floor a press does nothing; the teleport comes on release.
    Assert.Equal(0, scene.m_mvGvrTeleport.GetNofTeleportsTillNow());
    scene.Release();
    Assert.Equal(1, scene.m_mvGvrTeleport.GetNofTeleportsTillNow());
  }

  [Fact]
  public void HitWithNeitherInterfaceRetriesStraightDown()
  {
    MvGvrExampleScene scene = Begin();
    AllowWithRoller(scene);
    // The aim point lies on the wall at x 2.1, which is no teleport target. A landing height of
    // 0.01 shows that the teleport still went ahead on the floor below.
    Click(scene, new Vector3(2.1f, 0.5f, 4));
    Assert.Equal(1, scene.m_mvGvrTeleport.GetNofTeleportsTillNow());
    Assert.True(Mathf.Abs(scene.m_mvGvrPlayer.transform.position.y - 0.01f) < 0.001f);
  }

  [Fact]
  public void RingGrowsOnATargetAndEasesBackAfterExit()
  {
    MvGvrExampleScene scene = Begin();
    Material mat = scene.m_gazePointer.GetComponent<Renderer>().material;
    scene.Look(ROLLER);
    scene.Frames(60);
    float fDistance = mat.GetFloat("_DistanceInMeters");
    Assert.True(Mathf.Abs(fDistance - 2.0f) < 0.1f);
    // Once the ring has settled on a target, each diameter is twice the distance times the tangent
    // of its angle. At 2 m the inner one is 2 × 2 × tan 0.75° ≈ 0.052.
    Assert.True(Mathf.Abs(mat.GetFloat("_InnerDiameter") / fDistance - 2.0f * Mathf.Tan(0.75f * Mathf.Deg2Rad)) < 0.0005f);
    Assert.True(Mathf.Abs(mat.GetFloat("_OuterDiameter") / fDistance - 2.0f * Mathf.Tan(1.0f * Mathf.Deg2Rad)) < 0.0005f);

    scene.Look(SKY);
    scene.Frames(60);
    Assert.Equal(30.0f, mat.GetFloat("_DistanceInMeters"));
    Assert.True(mat.GetFloat("_InnerDiameter") < 0.001f);
    // Off target the distance is 30, the inner diameter shrinks to nothing, and the outer one is 2
    // × 30 × tan 0.25° ≈ 0.262.
    Assert.True(Mathf.Abs(mat.GetFloat("_OuterDiameter") / 30.0f - 2.0f * Mathf.Tan(0.25f * Mathf.Deg2Rad)) < 0.0005f);
  }

  [Fact]
  public void RollerWrapsAndItsTitleFlashEnds()
  {
    MvGvrExampleScene scene = Begin();
    AllowWithRoller(scene);
    Assert.True(scene.m_mvGvrRoller.m_trTitle.gameObject.activeSelf);
    scene.Frames(30);
    // The title flash lasts more than 40 frames after selecting and less than 70.
    Assert.False(scene.m_mvGvrRoller.m_trTitle.gameObject.activeSelf);

    // The gaze is still on the roller from AllowWithRoller, so another press wraps the value from
    // 1 to 0, which disallows teleporting again.
    scene.Press();
    Assert.Equal(0, scene.m_mvGvrRoller.GetValue());
    Assert.False(scene.m_mvGvrTeleport.IsTeleportAllowed());
  }

  [Fact]
  public void RollerTakesItsInitialValueAndTheExclusivityAtOnEnable()
  {
    MvGvrExampleScene scene = Begin();
    MvGvrRoller roller = scene.m_mvGvrRoller;
    int nInitialValue = 1;
    roller.m_onObtainInitialValue = new MvRollerInitEvent();
    // The lambda captures the variable itself, so changing nInitialValue later changes the value
    // read at the next OnEnable.
    roller.m_onObtainInitialValue.AddListener(mvInt => mvInt.m_nInt = nInitialValue);
    // Deactivating and then reactivating runs OnDisable and OnEnable at once, with no frame
    // needed.
    roller.gameObject.SetActive(false);
    roller.gameObject.SetActive(true);
    Assert.Equal(1, roller.GetValue());
    Assert.Equal("Teleport", roller.m_txtRollerCanvas0.text);
    Assert.Equal("Stay", roller.m_txtRollerCanvas1.text);

    nInitialValue = 0;
    // With this option and a value of 0 at OnEnable, the second face is blank, and selecting then
    // hides the roller's own object.
    roller.m_mvGvrRollerOptions = MvGvrRoller.MvGvrRollerOptions.ExclusivityWhenValueIs0AtOnEnable;
    roller.gameObject.SetActive(false);
    roller.gameObject.SetActive(true);
    Assert.Equal("Stay", roller.m_txtRollerCanvas0.text);
    Assert.Equal("", roller.m_txtRollerCanvas1.text);
    AllowWithRoller(scene);
    Assert.False(roller.gameObject.activeSelf);
  }

  [Fact]
  public void StrafingEasesTheRollAndTheLeadComboSelectsOnlyWithinOneFrame()
  {
    MvGvrExampleScene scene = Begin();
    MvGvrRoller roller = scene.m_mvGvrRoller;
    Vector3 vecRest = roller.m_trRoller.forward;
    RaycastResult result = new RaycastResult();
    result.worldPosition = ROLLER + new Vector3(0, 0.2f, 0.2f);
    roller.OnStrafing(result);
    roller.OnStrafing(result);
    // Two steps of 10% toward full progress: 0.19 of the 90 degree roll.
    Assert.True(Mathf.Abs(Vector3.Angle(vecRest, roller.m_trRoller.forward) - 17.1f) < 0.2f);
    // Strafing above the axis counts as almost selecting in the previous frame; a strafe below
    // clears it.
    Assert.True(roller.IsWasPrevFrameAlmostSelect());
    result.worldPosition = ROLLER + new Vector3(0, -0.2f, 0.2f);
    roller.OnStrafing(result);
    Assert.False(roller.IsWasPrevFrameAlmostSelect());

    roller.OnStrafingCancelled();
    scene.Frames(10);
    // Once the strafe is cancelled, ten frames bring the drum back within 0.1 degrees.
    Assert.True(Vector3.Angle(vecRest, roller.m_trRoller.forward) < 0.1f);

    // The same combination as in JobTests, but with a frame between its two halves, so the value
    // stays 0.
    roller.OnLeadInExit();
    scene.Frames(1);
    roller.OnLeadOutEnter();
    roller.LateUpdate();
    Assert.Equal(0, roller.GetValue());
  }

  [Fact]
  public void TeleportSubtractsTheHeadOffsetAndTheStackedWorldOffsetAndCounts()
  {
    MvGvrExampleScene scene = Begin();
    // A point below the ground lies in no world.
    Assert.Null(scene.m_mvGvrTeleport.m_mvGvrWorlds.GetWorldFromPos(new Vector3(0, -1, 0)));
    scene.m_trCamera.localPosition = new Vector3(0.3f, 1.6f, 0);
    AllowWithRoller(scene);
    Click(scene, FLOOR);
    // The camera's 0.3 sideways offset inside the player is subtracted, so the head rather than
    // the player's origin ends up over the target.
    AssertNear(FLOOR - new Vector3(0.3f, 0, 0), scene.m_mvGvrPlayer.transform.position);

    // From the upper level a target on the ground lands at the same place on the upper level.
    scene.m_trCamera.localPosition = new Vector3(0, 1.6f, 0);
    // With the player on the upper level, 10 up, a ground target keeps its x and z and lands 10
    // up. The count of 2 shows that teleports add up.
    scene.m_mvGvrPlayer.transform.position = new Vector3(0, 10, 0);
    AllowWithRoller(scene);
    Click(scene, FLOOR);
    AssertNear(FLOOR + new Vector3(0, 10, 0), scene.m_mvGvrPlayer.transform.position);
    Assert.Equal(2, scene.m_mvGvrTeleport.GetNofTeleportsTillNow());
  }

  [Fact]
  public void AreaCentresBetweenCloseWallsAndPullsBackFromAnObstacle()
  {
    MvGvrExampleScene scene = Begin();
    AllowWithRoller(scene);
    Click(scene, new Vector3(1.95f, 0.01f, 3));
    // The wall at x 2.1 trims the 1.2 wide box around x 1.95 to 1.35..2.1.
    AssertNear(new Vector3(1.725f, 0.01f, 3), scene.m_mvGvrPlayer.transform.position);

    scene.m_mvGvrPlayer.transform.position = Vector3.zero;
    MvGvrExampleScene.AddBox("Beam", null, new Vector3(0, 1.6f, 3), new Vector3(4, 0.2f, 0.2f));
    AllowWithRoller(scene);
    // Seen from the head at (0, 1.6, 0) towards FLOOR, z 2.75 comes with x 0.5 × 2.75 / 4.5 ≈
    // 0.306. Centring between 2.75 and 2.9 − 0.6 = 2.3 gives z 2.525.
    Click(scene, FLOOR);
    // The line of sight at head height hits the beam at z 2.9; the probe is pulled back to z 2.75
    // and centred between the beam and 0.6 behind.
    AssertNear(new Vector3(0.306f, 0.01f, 2.525f), scene.m_mvGvrPlayer.transform.position);
  }

  [Fact]
  public void EscapeTogglesTheCursorOnlyInTheMovieDemo()
  {
    MvGvrExampleScene scene = Begin();
    scene.Key(KeyCode.Escape);
    // Without the movie-demo flag, Escape leaves the cursor alone.
    Assert.True(Cursor.visible);

    scene.m_inputActivator.m_demoForMakingMovieInUnityEditor = true;
    // With the flag, each Escape flips both the cursor's visibility and the lock, and they always
    // stay opposite.
    scene.Key(KeyCode.Escape);
    Assert.False(Cursor.visible);
    Assert.True(Screen.lockCursor);
    scene.Key(KeyCode.Escape);
    Assert.True(Cursor.visible);
    Assert.False(Screen.lockCursor);
  }
}
