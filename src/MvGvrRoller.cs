using CoreLibs.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using System.Collections;
using Object = UnityEngine.Object;

/// <summary>
/// MobileVR Project
///
/// User confirmation roller
/// </summary>

public class MvGvrRoller : MonoBehaviour, IMvGvrStrafeSelect
{
  public MvGvrReticlePointer m_mvGvrReticlePointer;
  public Material m_inactiveMaterial;
  public Material m_gazedAtMaterial;

  public GameObject m_goHandImages;

  public int m_nInitialValue = 0;
  private int m_nPrevValue;
  private int m_nValue;

  private float m_fTimeLeadOutEnter = -10000.0f;
  private float m_fTimeLeadInExit = -10000.0f;
  public MvRollerEvent m_onChanged;
  public MvRollerInitEvent m_onObtainInitialValue;

  public Transform m_trRoller;
  public Transform m_trTitle;
  public Text m_txtRollerTitle;
  public Text m_txtRollerCanvas0;
  public Text m_txtRollerCanvas1;
  private Color m_colOrig;
  public float m_fFlashTitleShowTime = 0.0f;
  public MvGvrRollerOptions m_mvGvrRollerOptions;
  public Color m_colHighlight = Color.white;
  public MvGvrRollerType m_mvGvrRollerType = MvGvrRollerType.Top;

  public enum MvGvrRollerOptions
  {
    None = 0,
    ExclusivityWhenValueIs0AtOnEnable = 1,
  };

  public MvGvrRoller()
  {
    m_mvGvrRollerType = MvGvrRollerType.Top;
  }

  public int GetValue()
  {
    return m_nValue;
  }

  public List<string> GetArTitleStrings()
  {
    return m_arTitleStrings;
  }

  public List<string> GetArRollerStateStrings()
  {
    return m_arRollerStateStrings;
  }

  private int m_nInitialValueAtOnEnable;

  // Unity Awake
  void Awake()
  {
    if (m_trRoller == null)
    {
      Debug.LogError("m_trRoller == null");
    }

    if (m_trTitle == null)
    {
      Debug.LogError("m_trTitle == null");
    }

    if (m_txtRollerTitle == null)
    {
      Debug.LogError("m_txtRollerTitle == null");
    }

    if (m_txtRollerCanvas0 == null)
    {
      Debug.LogError("m_txtRollerCanvas0 == null");
    }

    if (m_txtRollerCanvas1 == null)
    {
      Debug.LogError("m_txtRollerCanvas1 == null");
    }

    m_nValue = m_nInitialValue;


    m_colOrig = GetComponent<Renderer>().material.color;
  }


  // Unity Start
  void Start()
  {
    m_nPrevValue = m_nValue;
  }

  // Unity OnEnable
  void OnEnable()
  {
    HideInstantlyAnyTemporaryTitles();

    // The init event may overwrite the value through the MvInt wrapper; whatever it leaves becomes
    // both the current value and the value remembered for the exclusivity option.
    MvInt mvInt = new MvInt(m_nValue);
    if (m_onObtainInitialValue != null)
    {
      m_onObtainInitialValue.Invoke(mvInt);
    }

    m_nValue = mvInt.m_nInt;
    m_nInitialValueAtOnEnable = m_nValue;
    // Reorient must follow the value update, because ShowValue writes the texts for the value and
    // recomputes the start and end rotations of the roll.
    Reorient();

    var renderer = GetComponent<Renderer>();
    renderer.material.color = m_colOrig;

    // With no titles configured the title object stays hidden and its text is cleared, so OnSelect
    // later keeps it hidden too.
    if (m_arTitleStrings.Count == 0)
    {
      m_trTitle.gameObject.SetActive(false);
      if (m_txtRollerTitle != null)
      {
        m_txtRollerTitle.text = string.Empty;
      }
    }

    DeactivateHandImages();
    m_bPrevFrameAlmostSelect = false;
  }

  /// <summary>
  /// Interface method of IMvGvrStrafeSelect implementation
  /// This method is called when the gazing has exited
  /// </summary>
  public void OnStrafingCancelled()
  {
    Debug.Log("OnStrafingCancelled");
    DeactivateHandImages();
    m_bPrevFrameAlmostSelect = false;
    RollBack();
  }

  private bool m_bPrevFrameAlmostSelect = false;

  /// <summary>
  /// Interface method of IMvGvrStrafeSelect implementation
  /// This method is called while the gaze is on the object
  /// </summary>
  public void OnStrafing(RaycastResult raycastResult)
  {
    Debug.Log("OnStrafing");
    ActivateHandImages();

    Vector3 vecLocalPosReticle = Vector3.zero;
    float fAngleDiff = 0.0f;

    switch (m_mvGvrRollerType)
    {
    case MvGvrRollerType.Top:
      vecLocalPosReticle = transform.InverseTransformPoint(raycastResult.worldPosition);
      vecLocalPosReticle.x = 0.0f;
      fAngleDiff = Vector3.SignedAngle(vecLocalPosReticle, Vector3.forward, Vector3.right);
      break;
    case MvGvrRollerType.Left:
      vecLocalPosReticle = transform.InverseTransformPoint(raycastResult.worldPosition);
      vecLocalPosReticle.y = 0.0f;
      fAngleDiff = Vector3.SignedAngle(vecLocalPosReticle, Vector3.forward, -Vector3.up);
      break;
    case MvGvrRollerType.Right:
      vecLocalPosReticle = transform.InverseTransformPoint(raycastResult.worldPosition);
      vecLocalPosReticle.y = 0.0f;
      fAngleDiff = Vector3.SignedAngle(vecLocalPosReticle, Vector3.forward, Vector3.up);
      break;
    case MvGvrRollerType.Bottom:
      vecLocalPosReticle = transform.InverseTransformPoint(raycastResult.worldPosition);
      vecLocalPosReticle.x = 0.0f;
      fAngleDiff = Vector3.SignedAngle(vecLocalPosReticle, Vector3.forward, -Vector3.right);
      break;
    default:
      break;
    }

    Debug.Log("fAngleDiff:" + fAngleDiff);
    float c_fEaseRate = 0.1f;
    // Maps the gaze angle to roll progress: -45 degrees gives 0, 0 gives 0.5 and +45 gives 1.
    // Beyond that range it goes below 0 or above 1, and AdjustRoller clamps only the upper end.
    float fLoper_10 = (fAngleDiff + 45.0f) / 90.0f;

    // Past the halfway point the current gaze counts as about to select, so a release here
    // completes the roll instead of rolling back.
    m_bPrevFrameAlmostSelect = fLoper_10 > 0.5f;

    // Eases toward the gaze-derived progress by 10% per call, so one jumpy raycast cannot snap the
    // roller. For example, from 0.2 toward 0.8 the result is 0.26.
    m_fLoper = Mathf.Lerp(m_fLoper, fLoper_10, c_fEaseRate);
    AdjustRoller(m_fLoper);
  }

  /// <summary>
  /// Whether the last strafing result is expected to result selection
  /// </summary>
  public bool IsWasPrevFrameAlmostSelect()
  {
    return m_bPrevFrameAlmostSelect;
  }

  private void ActivateHandImages()
  {
    if (m_goHandImages != null)
    {
      m_goHandImages.SetActive(true);
    }
  }

  private void DeactivateHandImages()
  {
    if (m_goHandImages != null)
    {
      m_goHandImages.SetActive(false);
    }
  }

  /// <summary>
  /// Interface method of IMvGvrStrafeSelect implementation
  /// This method is called when user teminates the gaze
  /// but not after on exit of gazing
  /// </summary>
  public void OnSelect()
  {
    Debug.Log("OnSelect");
    // Previous operation is decisive
    m_bPrevFrameAlmostSelect = false;
    // Values wrap round the state list: with three states the order is 0, 1, 2, 0. With an empty
    // list every press yields 0.
    m_nValue += 1;
    if (m_nValue >= m_arRollerStateStrings.Count)
    {
      m_nValue = 0;
    }

    CompleteRoll();
    if (m_arTitleStrings.Count > 0)
    {
      m_trTitle.gameObject.SetActive(true);
    }


    // A nonzero flash time hands the title to MvLightup for a timed flash. Otherwise the title is
    // made fully opaque and stays visible only when its text is non-empty.
    if (m_fFlashTitleShowTime != 0.0f)
    {
      MvLightup mvLightup = m_trTitle.GetComponent<MvLightup>();
      if (mvLightup != null)
      {
        mvLightup.gameObject.SetActive(true);
        mvLightup.FlashContent(m_fFlashTitleShowTime);
      }
    }
    else
    {
      if (m_txtRollerTitle.text != string.Empty)
      {
        var rendererRollerTitle = m_trTitle.GetComponent<Renderer>();
        var colRendererRollerTitle = rendererRollerTitle.material.color;
        colRendererRollerTitle.a = 1.0f;
        rendererRollerTitle.material.color = colRendererRollerTitle;
        m_trTitle.gameObject.SetActive(true);

        var colRoller = m_txtRollerTitle.color;
        colRoller.a = 1.0f;
        m_txtRollerTitle.color = colRoller;
        m_txtRollerTitle.gameObject.SetActive(true);
      }
      else
      {
        m_trTitle.gameObject.SetActive(false);
      }
    }
    // The change is reported at once, before the roll animation has finished.
    m_onChanged.Invoke(m_nValue);
  }

  private void HideInstantlyAnyTemporaryTitles()
  {
    if (m_fFlashTitleShowTime != 0.0f && m_trTitle != null)
    {
      m_trTitle.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Interface method of IMvGvrStrafeSelect implementation
  /// Becomes active while the gaze on this object
  /// </summary>
  public void OnButtonFocus()
  {
    if (m_colHighlight == Color.white)
    {
      GetComponent<Renderer>().material.color = Color.Lerp(m_colOrig, Color.white, 0.5f);
    }
    else
    {
      GetComponent<Renderer>().material.color = m_colHighlight;
    }
  }

  /// <summary>
  /// Interface method of IMvGvrStrafeSelect implementation
  /// Becomes active when gaze is no longer on this object
  /// </summary>
  public void OnPointerExit()
  {
    GetComponent<Renderer>().material.color = m_colOrig;
  }

  public void Dummy()
  {
  }

  /// <summary>
  /// Interface method of IMvGvrStrafeSelect implementation
  /// Returns whether the gaze move from prev situation to now
  /// should be regarded as strafe
  /// <param name="vecForwardPrev">Camera.main.transform.forward previous</param>
  /// <param name="vecForwardNow">Camera.main.transform.forward now</param>
  /// </summary>
  public bool IsStrafeConditionMet(Vector3 vecForwardPrev, Vector3 vecForwardNow)
  {
    // Transolate into object local space vectors for signs
    Vector3 vecForwardPrevLocal = Camera.main.transform.InverseTransformDirection(vecForwardPrev);
    Vector3 vecForwardNowLocal = Camera.main.transform.InverseTransformDirection(vecForwardNow);
    bool bRes = false;
    switch (m_mvGvrRollerType)
    {
    case MvGvrRollerType.Top:
      vecForwardPrevLocal.x = 0.0f;
      vecForwardNowLocal.x = 0.0f;
      // Only the sign of the cross product along the roller axis matters, which gives the
      // direction of gaze rotation about that axis; each roller type selects the direction it
      // treats as a strafe.
      bRes = Vector3.Cross(vecForwardPrevLocal, vecForwardNowLocal).x < 0.0f;
      break;
    case MvGvrRollerType.Bottom:
      vecForwardPrevLocal.x = 0.0f;
      vecForwardNowLocal.x = 0.0f;
      bRes = Vector3.Cross(vecForwardPrevLocal, vecForwardNowLocal).x > 0.0f;
      break;
    case MvGvrRollerType.Left:
      vecForwardPrevLocal.y = 0.0f;
      vecForwardNowLocal.y = 0.0f;
      bRes = Vector3.Cross(vecForwardPrevLocal, vecForwardNowLocal).y < 0.0f;
      break;
    case MvGvrRollerType.Right:
      vecForwardPrevLocal.y = 0.0f;
      vecForwardNowLocal.y = 0.0f;
      bRes = Vector3.Cross(vecForwardPrevLocal, vecForwardNowLocal).y > 0.0f;
      break;
    default:
      Debug.Log("Unknown RollerType");
      break;
    }
    return bRes;
  }

  public void OnTeleportIsNowDisallowed()
  {
    InstantlySetValue(0);
  }

  public void InstantlySetValue(int nValue)
  {
    ShowValue(nValue);
    // ShowValue has turned the roller by 90 degrees to measure the next step; back to the start pose.
    m_trRoller.rotation = m_quatStart;
    // Listeners are notified only when the value really differs, but the display is refreshed in
    // both cases.
    bool bChanged = m_nValue != nValue;
    m_nValue = nValue;

    if (bChanged)
    {
      m_onChanged.Invoke(m_nValue);
    }
  }

  private void OrientUIitem(Transform trUIitem)
  {
    Vector3 vecCenter2UIitem = trUIitem.position - Camera.main.transform.position;
    Vector3 vecCenter2UIitem_flat = vecCenter2UIitem;
    vecCenter2UIitem_flat.y = 0.0f;

    Vector3 vecPlayArea_flat = trUIitem.parent.forward;
    vecPlayArea_flat.y = 0.0f;

    // The signed yaw between the camera-to-item direction and the parent's forward, both on the
    // horizontal plane. The item is first faced along that direction rotated into the parent's
    // forward, and then turned back by this angle.
    float fAngleDiff = Vector3.SignedAngle(vecCenter2UIitem_flat, vecPlayArea_flat, Vector3.up);
    Quaternion quatDiff = Quaternion.FromToRotation(vecCenter2UIitem_flat.normalized, vecPlayArea_flat.normalized);
    Vector3 vecCenter2UIitemAligned = quatDiff * vecCenter2UIitem;
    trUIitem.LookAt(trUIitem.position - vecCenter2UIitemAligned, Vector3.up);
    trUIitem.Rotate(Vector3.up, -fAngleDiff);
  }

  private void ShowValue(int nValue)
  {
    OrientUIitem(m_trTitle);
    OrientUIitem(m_trRoller);

    m_txtRollerCanvas0.text = GetRollerStateString(nValue);
    // The second canvas shows the next state, wrapping to 0 after the last one, so the face that
    // rolls into view already carries the upcoming label.
    int nOrder = nValue + 1;
    if (nOrder >= m_arRollerStateStrings.Count)
    {
      nOrder = 0;
    }
    m_txtRollerCanvas1.text = GetRollerStateString(nOrder);

    // The title text is left unchanged when there is no title for this value.
    if (nValue < m_arTitleStrings.Count)
    {
      m_txtRollerTitle.text = GetRollerTitleString(nValue);
    }

    CalcRollInterval();
    // ShowValue resets progress, so any caller that is part-way through a roll loses that
    // progress.
    m_fLoper = 0.0f;
  }

  public List<string> m_arTitleStrings = new List<string>();
  public List<string> m_arRollerStateStrings = new List<string>();

  private string GetRollerStateString(int nValue)
  {
    if (m_arRollerStateStrings == null)
    {
      return string.Empty;
    }

    if (nValue >= m_arRollerStateStrings.Count)
    {
      return string.Empty;
    }

    string strText = string.Empty;
    switch (m_mvGvrRollerOptions)
    {
    case MvGvrRollerOptions.None:
    default:
    {
        strText = m_arRollerStateStrings[nValue];
    }
      break;
    case MvGvrRollerOptions.ExclusivityWhenValueIs0AtOnEnable:
    {
        // With this option, if the value was 0 on enable, only state 0 shows its label and the
        // other faces stay blank.
        strText = (nValue != 0 && m_nInitialValueAtOnEnable == 0) ? string.Empty : m_arRollerStateStrings[nValue];
    }
      break;
    }
    return strText;
  }

  private string GetRollerTitleString(int nValue)
  {
    if (m_arTitleStrings == null)
    {
      return string.Empty;
    }

    if (nValue >= m_arTitleStrings.Count)
    {
      return string.Empty;
    }

    return m_arTitleStrings[nValue];
  }

  // Show the current roller setting with the angle and direction 0.0f
  private void Reorient()
  {
    ShowValue(m_nValue);
    m_fLoper = 0.0f;
    AdjustRoller(m_fLoper);
  }

  // Rotate roller to represent the current roller setting
  private void CompleteRoll()
  {
    if (gameObject.activeInHierarchy)
    {
      HideInstantlyAnyTemporaryTitles();
      StopAllCoroutines();
      StartCoroutine(CoRollToNext90degrees());
    }
  }

  // Rollback roller to represent the current roller setting
  private void RollBack()
  {
    // Small progress is not animated back; the roller simply stays near its rest pose.
    if (gameObject.activeInHierarchy && m_fLoper > 0.05f)
    {
      HideInstantlyAnyTemporaryTitles();
      StopAllCoroutines();
      StartCoroutine(CoRollBack());
    }
  }

  IEnumerator CoRoll90degrees()
  {
    Quaternion quatStart = m_trRoller.transform.rotation;

    switch (m_mvGvrRollerType)
    {
    case MvGvrRollerType.Top:
      m_trRoller.transform.Rotate(Vector3.right, -90.0f);
      break;
    case MvGvrRollerType.Bottom:
      m_trRoller.transform.Rotate(Vector3.right, 90.0f);
      break;
    case MvGvrRollerType.Left:
      m_trRoller.transform.Rotate(Vector3.up, 90.0f);
      break;
    case MvGvrRollerType.Right:
      m_trRoller.transform.Rotate(Vector3.up, -90.0f);
      break;
    default:
      Debug.Log("Unknown RollerType");
      break;
    }

    Quaternion quatEnd = m_trRoller.transform.rotation;

    m_trRoller.rotation = quatStart;
    float fRollTime = 0.5f;
    float fInvRollTime = 1.0f / fRollTime;
    float fLoper = 0.0f;
    float fTStart = Time.time;

    // Rotate by the step 90 degrees
    while (true)
    {
      fLoper = (Time.time - fTStart) * fInvRollTime;
      if (fLoper >= 1.0f) { fLoper = 1.0f; }
      m_trRoller.rotation = Quaternion.Slerp(quatStart, quatEnd, fLoper);
      if (fLoper == 1.0f)
      {
        break;
      }

      yield return null;
    }
  }

  // Show the current roller setting with the angle and direction as 90.0f
  private void CalcRollInterval()
  {
    // The end rotation is found by really rotating the roller 90 degrees and reading the result.
    // The roller is left there, so callers must restore the rotation, either with AdjustRoller or
    // by reassigning m_quatStart.
    m_quatStart = m_trRoller.transform.rotation;

    switch (m_mvGvrRollerType)
    {
    case MvGvrRollerType.Top:
      m_trRoller.transform.Rotate(Vector3.right, -90.0f);
      break;
    case MvGvrRollerType.Bottom:
      m_trRoller.transform.Rotate(Vector3.right, 90.0f);
      break;
    case MvGvrRollerType.Left:
      m_trRoller.transform.Rotate(Vector3.up, 90.0f);
      break;
    case MvGvrRollerType.Right:
      m_trRoller.transform.Rotate(Vector3.up, -90.0f);
      break;
    default:
      Debug.Log("Unknown RollerType");
      break;
    }

    m_quatEnd = m_trRoller.transform.rotation;
  }

  private Quaternion m_quatStart;
  private Quaternion m_quatEnd;
  private float m_fLoper;

  // Smoothly finish to show the current roller setting with the angle and direction at the step angle of 90 degrees
  IEnumerator CoRollToNext90degrees()
  {
    float fRollTime = 0.5f;
    // The remaining time is scaled by the remaining progress, so the speed stays constant. For
    // example, from progress 0.6 the roll takes 0.2 seconds.
    fRollTime *= 1.0f - m_fLoper;
    float fInvRollTime = 1.0f / fRollTime;
    float fLoper = m_fLoper;
    float fTStart = Time.time;

    // Rotate by the step 90 degrees
    while (true)
    {
      fLoper = Mathf.Lerp(m_fLoper, 1.0f, (Time.time - fTStart) * fInvRollTime);
      if (fLoper >= 1.0f) { fLoper = 1.0f; }
      AdjustRoller(fLoper);
      if (fLoper == 1.0f)
      {
        break;
      }

      yield return null;
    }

    ShowValue(m_nValue);
    // ShowValue has just rotated the roller by 90 degrees to measure the next step, so it is
    // snapped back to the start pose, which now shows the new value.
    m_trRoller.rotation = m_quatStart;

    DeactivateHandImages();
    m_bPrevFrameAlmostSelect = false;

    switch (m_mvGvrRollerOptions)
    {
    case MvGvrRollerOptions.None:
    {
    }
      break;
    case MvGvrRollerOptions.ExclusivityWhenValueIs0AtOnEnable:
    {
        if (m_nValue != 0)
        {
          // With this option, choosing any nonzero value disables the whole roller once the roll
          // has finished.
          gameObject.SetActive(false);
        }
    }
      break;
    default:
      break;
    }
  }

  // Rollback the roller
  IEnumerator CoRollBack()
  {
    float fRollTime = 0.5f;
    // Duration is proportional to progress: from 0.4 the rollback takes 0.2 seconds. RollBack only
    // starts this above 0.05, which keeps the time from reaching zero.
    fRollTime *= m_fLoper;
    float fInvRollTime = 1.0f / fRollTime;
    float fLoper = m_fLoper;
    float fTStart = Time.time;

    // Rotate by the step 90 degrees
    while (true)
    {
      fLoper = Mathf.Lerp(m_fLoper, 0.0f, (Time.time - fTStart) * fInvRollTime);
      if (fLoper < 0.0f) { fLoper = 0.0f; }
      AdjustRoller(fLoper);
      if (fLoper == 0.0f)
      {
        break;
      }

      yield return null;
    }

    ShowValue(m_nValue);
    m_trRoller.rotation = m_quatStart;

    DeactivateHandImages();
    m_bPrevFrameAlmostSelect = false;
  }

  private void AdjustRoller(float fLoper)
  {
    if (fLoper >= 1.0f) { fLoper = 1.0f; }
    m_trRoller.rotation = Quaternion.Slerp(m_quatStart, m_quatEnd, fLoper);
  }


  private void Show()
  {
  }

  private void Hide()
  {
  }

/// <summary>
/// Judges whether gaze is on the selection side of the roller
/// </summary>
  public bool IsGazeOnSelectionSide()
  {
    // With regard to this cartesian axis, which has x-axis in the left-right direction, y-axis in the up-down and
    // z-axis in front-back, and the current heading, the roller needs a plane that cuts across the roller.
    Vector3 vecPlaneEdge = Vector3.zero;
    switch (m_mvGvrRollerType)
    {
    case MvGvrRollerType.Top:
    case MvGvrRollerType.Bottom:
      // Even though the roller is moving upward and downward, I use right vector not up
      // because I use the mathematical heading of the roller, not the one of the roller logo.
      vecPlaneEdge = transform.right;
      break;
    case MvGvrRollerType.Left:
    case MvGvrRollerType.Right:
    default:
      // Even though the roller is moving leftward and right, I use up vector not right
      // because I use the mathematical heading of the roller, not the one of the roller logo.
      vecPlaneEdge = transform.up;
      break;
    }

    // The plane contains the camera, the roller centre and the roller's axis direction; which side
    // the gaze point lies on tells whether the gaze has crossed the roller.
    Plane planeRollerHeading = new Plane(Camera.main.transform.position, transform.position,
      transform.position + vecPlaneEdge);
    bool bOutcome = false;
    Vector3 vecPointCamFwd = Camera.main.transform.position + Camera.main.transform.forward;
    // GetSide does the work of judgement
    // I use !GetSide as although there is no reason in math, the heading is inverted because I use the mathematican heading
    // which is inconsistent With the event of OnMouseEnter / OnMouseExit
    switch (m_mvGvrRollerType)
    {
    case MvGvrRollerType.Top:
      bOutcome = !planeRollerHeading.GetSide(vecPointCamFwd);
      break;
    case MvGvrRollerType.Bottom:
      bOutcome = planeRollerHeading.GetSide(vecPointCamFwd);
      break;
    case MvGvrRollerType.Left:
      bOutcome = planeRollerHeading.GetSide(vecPointCamFwd);
      break;
    case MvGvrRollerType.Right:
    default:
      bOutcome = !planeRollerHeading.GetSide(vecPointCamFwd);
      break;
    }

    Debug.Log("GazeOnSelectionSide=" + bOutcome);
    return bOutcome;
  }

  public void OnLeadInExit()
  {
    m_fTimeLeadInExit = Time.time;
  }

  public void OnLeadOutEnter()
  {
    m_fTimeLeadOutEnter = Time.time;
  }

  public void LateUpdate()
  {
    // Both lead events stamped in the same frame count as a sweep across the roller and select the
    // next value.
    if (IsLeadInExitLeadOutEnterComboDetected())
    {
      OnButtonFocus();
      OnSelect();
    }
  }

  public bool IsLeadInExitLeadOutEnterComboDetected()
  {
    // Both events must have been stamped in this same frame. The -10000 initial times keep the
    // check from matching before either has happened.
    return m_fTimeLeadOutEnter == Time.time && m_fTimeLeadInExit == Time.time;
  }

  public void Recenter()
  {
    GvrCardboardHelpers.Recenter();
  }


}
