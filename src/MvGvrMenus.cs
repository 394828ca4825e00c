using UnityEngine;

/// <summary>
/// Holds the menu contents as children; a content is visible while its child is active.
/// </summary>
public class MvGvrMenus : MonoBehaviour, IMvGvrMenus
{
	public bool IsAnyMenuContentVisible()
	{
		for( int i = 0; i < transform.childCount; i++ )
		{
			if( transform.GetChild( i ).gameObject.activeInHierarchy )
			{
				return true;
			}
		}
		return false;
	}
}
