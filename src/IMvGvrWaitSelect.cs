/// <summary>
/// A target that is selected when the button is released over it.
/// </summary>
public interface IMvGvrWaitSelect
{
	bool IsWaitSelectEnabled();
	void OnGainWaitFocus();
	void OnSelect();
	void OnWaitSelectCancelled();
}
