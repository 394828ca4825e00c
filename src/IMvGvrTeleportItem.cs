/// <summary>
/// A teleport target that the teleport manager shows while teleporting is allowed.
/// </summary>
public interface IMvGvrTeleportItem
{
  void Show();
  void Hide();
}
