using System.Collections;
using UnityEngine;

/// <summary>
/// Shows its object for a while and then hides it again.
/// </summary>
public class MvLightup : MonoBehaviour
{
  public void FlashContent(float fTime)
  {
    gameObject.SetActive(true);
    StopAllCoroutines();
    StartCoroutine(CoFlash(fTime));
  }

  IEnumerator CoFlash(float fTime)
  {
    float fTStart = Time.time;
    while (Time.time - fTStart < fTime)
    {
      yield return null;
    }

    gameObject.SetActive(false);
  }
}
