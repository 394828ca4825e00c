/// <summary>
/// The side of the roller that the gaze sweeps over to roll it.
/// </summary>
public enum MvGvrRollerType
{
  Top,
  Bottom,
  Left,
  Right,
}
