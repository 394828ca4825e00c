/// <summary>
/// MobileVR Project
///
/// An action of the user that can be taken back
/// </summary>

public abstract class MvGvrAction
{
  public abstract void Unwind();
}
