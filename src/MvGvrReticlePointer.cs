using UnityEngine;

/// <summary>
/// The gaze reticle's "this is your cursor" info.
/// </summary>
public class MvGvrReticlePointer : MonoBehaviour
{
	public GameObject m_goThisIsYourCursorInfo;

	public void SetShowThisIsYourCursorInfo( bool bShow )
	{
		m_goThisIsYourCursorInfo.SetActive( bShow );
	}
}
