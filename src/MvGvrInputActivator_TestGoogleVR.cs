using UnityEngine;

/// <summary>
/// Keeps gaze input and the pointer off except while a menu shows or teleporting is allowed.
/// </summary>
// Starts after the player, so the no-headset switch to controller mode is not undone by the
// player's own choice of mouse mode.
[DefaultExecutionOrder( 100 )]
public class MvGvrInputActivator_TestGoogleVR : MonoBehaviour
{
	public GameObject m_goGvrEventSystem;
	public MvGvrReticlePointer	m_mvGvrReticlePointer;
	public MvGvrTeleport		m_mvGvrTeleport;
	public GameObject	m_mvGvrMenus;

	public bool m_demoForMakingMovieInUnityEditor = false;

	float m_fTimeLatestVisible;

	void Awake()
	{
		if( m_goGvrEventSystem == null )
		{
			Debug.LogError( "m_goGvrEventSystem==null" );
		}
		if( m_mvGvrReticlePointer == null )
		{
			Debug.LogError( "m_mvGvrReticlePointer==null" );
		}
		if( m_mvGvrTeleport == null )
		{
			Debug.LogError( "m_mvGvrTeleport==null" );
		}
		if( m_mvGvrMenus == null )
		{
			Debug.LogError( "m_mvGvrMenus==null" );
		}
		if( m_mvGvrMenus.GetComponent<IMvGvrMenus>() == null )
		{
			Debug.LogError( "m_mvGvrMenus reuires IMvGvrMenus" );
		}


		if( m_demoForMakingMovieInUnityEditor )
		{
			Debug.LogError( "m_demoForMakingMovieInUnityEditor==true" ); //	make sure false at released version
		}

		m_mvGvrReticlePointer.SetShowThisIsYourCursorInfo( true );
	}
	// Use this for initialization
	void Start()
	{
		SwitchToControllerModeIfNeeded();
	}
	void SwitchToControllerModeIfNeeded()
	{
		MvPlatform.VRType nVRType = MvPlatform.Instance().GetVRType();
		// Any headset type returns here, so only the no-headset case is forced into controller
		// mode with the preferred controller type.
		if( nVRType != MvPlatform.VRType.None )
		{
			return;
		}

		MvPlatform.Instance().SetControllerType( MvPreferredControllerPreference.Instance().GetPreferredControllerType() );
		MvGvrPlayer.Instance().SwitchToControllerMode();
	}
	void OnEnable()
	{
		m_mvGvrMenus.SetActive( true );
		// Each enable starts with teleport disallowed, so the pointer stays hidden until a menu
		// becomes visible.
		m_mvGvrTeleport.DisAllowTeleport();
	}
	void OnDisable()
	{
		m_mvGvrMenus.SetActive( false );
	}
	// Update is called once per frame
	void Update()
	{
		bool bIsAnyMenuContentVisible = m_mvGvrMenus.GetComponent<IMvGvrMenus>().IsAnyMenuContentVisible();
		if( bIsAnyMenuContentVisible )
		{
			m_fTimeLatestVisible = Time.time;
		}

		bool bIsTeleportAllowed = m_mvGvrTeleport.IsTeleportAllowed();
		bool bIsGazeModeAllowed = bIsTeleportAllowed || bIsAnyMenuContentVisible;

		// The event system and the active reticle follow the same flag, so gaze input and the
		// visible ring switch on and off together. The cast expects the active reticle to be a
		// GvrBasePointer.
		m_goGvrEventSystem.SetActive( bIsGazeModeAllowed );
		( MvGvrPlayer.Instance().GetActiveReticle() as GvrBasePointer ).gameObject.SetActive( bIsGazeModeAllowed );
	}

	void LateUpdate()
	{
		// In this mode Escape toggles between a locked, hidden cursor and a free, visible one.
		if( m_demoForMakingMovieInUnityEditor )
		{
			if( Input.GetKeyDown( KeyCode.Escape ) )
			{
				if( Cursor.visible )
				{
					Screen.lockCursor = true;
					Cursor.visible = false;
				}
				else
				{
					Screen.lockCursor = false;
					Cursor.visible = true;
				}
			}
		}
	}
}
