/// <summary>
/// What the reticle is over, which decides whether a press or a release selects.
/// </summary>
public enum MvGvrReticleState
{
	Idle,
	ButtonReleaseSelectable,
	ButtonSelectable,
	WaitSelect,
}
