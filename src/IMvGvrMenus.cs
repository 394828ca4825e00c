/// <summary>
/// Tells whether any menu content is showing.
/// </summary>
public interface IMvGvrMenus
{
	bool IsAnyMenuContentVisible();
}
