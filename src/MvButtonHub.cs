using UnityEngine;

/// <summary>
/// Singleton for the action button: the Cardboard trigger, a controller's click and the mouse
/// all arrive as mouse button 0.
/// </summary>
public class MvButtonHub
{
	private static MvButtonHub _instance = null;

	public static MvButtonHub Instance()
	{
		if( _instance == null )
		{
			_instance = new MvButtonHub();
		}
		return _instance;
	}

	public bool GetButtonDown_Action()
	{
		return Input.GetMouseButtonDown( 0 );
	}

	public bool GetButtonUp_Action()
	{
		return Input.GetMouseButtonUp( 0 );
	}
}
