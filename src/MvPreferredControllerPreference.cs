using UnityEngine;

/// <summary>
/// Singleton that reads the user's preferred controller type from the player preferences.
/// </summary>
public class MvPreferredControllerPreference
{
	private static MvPreferredControllerPreference _instance = null;

	public static MvPreferredControllerPreference Instance()
	{
		if( _instance == null )
		{
			_instance = new MvPreferredControllerPreference();
		}
		return _instance;
	}

	public MvPlatform.ControllerType GetPreferredControllerType()
	{
		return (MvPlatform.ControllerType)PlayerPrefs.GetInt( "PreferredControllerType", (int)MvPlatform.ControllerType.None );
	}
}
