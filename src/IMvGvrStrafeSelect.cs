using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A target that is selected when the button is pressed over it, or by sweeping the gaze over it.
/// </summary>
public interface IMvGvrStrafeSelect
{
	void OnButtonFocus();
	void OnPointerExit();
	void OnSelect();
	void OnStrafing( RaycastResult raycastResult );
	void OnStrafingCancelled();
	bool IsStrafeConditionMet( Vector3 vecForwardPrev, Vector3 vecForwardNow );
}
