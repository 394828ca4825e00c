/*
 * Singleton that owns three input-mode objects (gaze-only, controller and mouse) and switches
 * between them. Start picks a mode from the platform's VR type: None gives mouse mode, VIVE gives
 * controller mode, and any other type gives gaze-only. Each switch method first finds that mode's
 * pointer among its children, then turns the other two mode objects off and the chosen one on. The
 * pointer it finds is what GetActiveReticle hands to other scripts, so that value stays null until
 * a switch has run. Instance() returns null until this Awake has assigned _instance.
 */
using UnityEngine;

public class MvGvrPlayer : MonoBehaviour
{
	private static MvGvrPlayer _instance = null;
	Vector3 m_vecInitialPosition = Vector3.zero;

	public GameObject m_goGazeOnlyMode;
	public GameObject m_goControllerMode;
	public GameObject m_goMouseMode;

	IMvGvrReticle m_activeReticle;
	GvrBasePointer m_activeGvrBasePointer;

	/// <summary>
	/// Inspector toggle that works once per set. Update clears it, then goes to gaze-only if
	/// controller mode is active and to controller mode otherwise, which includes when mouse mode
	/// is active.
	/// </summary>
	public bool m_bTogleMode = false;

	public IMvGvrReticle GetActiveReticle()
	{
		return m_activeReticle;
	}
	public static MvGvrPlayer Instance()
	{
		return _instance;
	}
	void Awake()
	{
		if( m_goGazeOnlyMode == null )
		{
			Debug.LogError( "m_goGazeOnlyMode==null" );
		}
		if( m_goControllerMode == null )
		{
			Debug.LogError( "m_goControllerMode==null" );
		}
		if( m_goMouseMode == null )
		{
			Debug.LogError( "m_goMouseMode==null" );
		}

		// GetInitialPosition returns this value unchanged; nothing in this class moves it
		// afterwards.
		m_vecInitialPosition = new Vector3( 6.732f, -0.0609f, 11.86f );
		_instance = this;
	}
	// Use this for initialization
	void Start()
	{
		MvPlatform.VRType nVRType = MvPlatform.Instance().GetVRType();
		switch( nVRType )
		{
		case MvPlatform.VRType.None:
			SwitchToMouseMode();
			break;
		case MvPlatform.VRType.VIVE:
			SwitchToControllerMode();
			break;
		default:
			SwitchToGazeOnlyMode();
			break;
		}
	}
	IMvGvrReticle GetReticleFromModeObject( GameObject goMode )
	{
		// The search includes inactive children, because the mode object is usually still inactive
		// when its pointer is looked up. The pointer must also implement IMvGvrReticle, or the
		// cast below yields null.
		m_activeGvrBasePointer =  goMode.transform.GetComponentInChildren<GvrBasePointer>( true );
		if( m_activeGvrBasePointer == null )
		{
			Debug.LogError( "m_activeGvrBasePointer==null" );
		}
		return m_activeGvrBasePointer as IMvGvrReticle;
	}

	public bool IsGazeOnlyMode()
	{
		return m_goGazeOnlyMode.activeSelf;
	}

	public void SwitchToMouseMode()
	{
		m_activeReticle = GetReticleFromModeObject( m_goMouseMode );

		m_goControllerMode.SetActive( false );
		m_goGazeOnlyMode.SetActive( false );
		m_goMouseMode.SetActive( true );
	}
	public void SwitchToGazeOnlyMode()
	{
		m_activeReticle = GetReticleFromModeObject( m_goGazeOnlyMode );

		m_goControllerMode.SetActive( false );
		m_goMouseMode.SetActive( false );
		m_goGazeOnlyMode.SetActive( true );
	}

	public void SwitchToControllerMode()
	{
		m_activeReticle = GetReticleFromModeObject( m_goControllerMode );

		m_goGazeOnlyMode.SetActive( false );
		m_goMouseMode.SetActive( false );
		m_goControllerMode.SetActive( true );

		MvPlatform.Instance().SetControllerType( MvPreferredControllerPreference.Instance().GetPreferredControllerType() );
	}

	public Vector3 GetInitialPosition()
	{
		return m_vecInitialPosition;
	}
	// Update is called once per frame
	void Update()
	{
		if( m_bTogleMode )
		{
			m_bTogleMode = false;
			if( m_goControllerMode.activeSelf )
			{
				SwitchToGazeOnlyMode();
			}
			else
			{
				SwitchToControllerMode();
			}
		}
	}
}
