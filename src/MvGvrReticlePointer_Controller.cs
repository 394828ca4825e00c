/*
 * A Google VR pointer that draws a ring-shaped reticle and sends selection to hit objects that
 * carry IMvGvrWaitSelect or IMvGvrStrafeSelect. Enter and hover set the target distance and angles
 * and store the latest raycast. Update then eases the drawn diameters toward those targets every
 * frame and writes them to the reticle's material. Hover also polls the action button through
 * MvButtonHub, on press or on release depending on the reticle state, and a press calls TrySelect.
 * If the hit object has neither interface, TrySelect retries once with a ray cast straight down.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Defines a renderable reticle within the Google VR pointer.
/// </summary>
public class MvGvrReticlePointer_Controller : GvrBasePointer, IMvGvrReticle
{
	/// <summary>
	/// Set by enter and exit. CheckControllerButtons uses it to choose between button-down and
	/// button-up, and UpdateDiameters uses it to decide whether the WaitSelect easing applies.
	/// </summary>
	public MvGvrReticleState m_nMvGvrReticleState = MvGvrReticleState.Idle;

	/// <summary>
	/// The last hit point in world space. TrySelect also writes it, through SetReticlePos on the
	/// player's active reticle.
	/// </summary>
	public Vector3 m_vecReticlePos = Vector3.zero;
	public void SetMvGvrReticleState( MvGvrReticleState nMvGvrReticleState )
	{
		m_nMvGvrReticleState = nMvGvrReticleState;
	}

	public Vector3 GetReticlePos()
	{
		return m_vecReticlePos;
	}
	public void SetReticlePos( Vector3 vecReticlePos )
	{
		m_vecReticlePos = vecReticlePos;
	}

	/// <summary>
	/// Angle constants are in degrees and distance constants in meters. SetPointerTarget and
	/// UpdateDiameters clamp the reticle distance to the 0.4 to 30 range.
	/// </summary>
	public const float RETICLE_MIN_INNER_ANGLE = 0.0f;
	public const float RETICLE_MIN_OUTER_ANGLE = 0.5f;
	public const float RETICLE_GROWTH_ANGLE = 1.5f;
	public const float RETICLE_DISTANCE_MIN = 0.4f;
	public const float RETICLE_DISTANCE_MAX = 30.0f;
	public bool m_bUseController = false;
	public int reticleSegments = 20;
	public float reticleGrowthSpeed = 8.0f;
	public float reticleGrowthSpeedForWaitSelectMode = 1f;

	/// <summary>
	/// Scales the lerp rate in UpdateDiameters. It starts at 1 and is overwritten by each
	/// SetPointerTarget call.
	/// </summary>
	float m_fCurUsedReticleGrowthSpeed = 1f;

	public Material MaterialComp { private get; set; }
	public float ReticleInnerAngle { get; private set; }
	public float ReticleOuterAngle { get; private set; }
	public float ReticleDistanceInMeters { get; private set; }
	public float ReticleInnerDiameter { get; private set; }
	public float ReticleOuterDiameter { get; private set; }

	/// <summary>
	/// The slider limits this to the 16-bit range Unity uses for renderer sorting order. The
	/// default draws the reticle after lower orders in its sorting layer.
	/// </summary>
	[Range( -short.MaxValue, short.MaxValue )]
	public int reticleSortingOrder = short.MaxValue;

	public override float MaxPointerDistance {
		get {
			return RETICLE_DISTANCE_MAX;
		}
	}

	/// <summary>
	/// Stores the entered object so CheckControllerButtons can query it on later hover frames. A
	/// disabled wait-select target returns early, which leaves the state, the target angles and the
	/// stored raycast as they were. When an object carries both interfaces, the strafe check runs
	/// second, so the state ends as ButtonSelectable.
	/// </summary>
	public override void OnPointerEnter( RaycastResult raycastResult, bool isInteractive )
	{
		m_goLatestEntered = raycastResult.gameObject;
		IMvGvrWaitSelect refIMvGvrWaitSelect = m_goLatestEntered.GetComponent<IMvGvrWaitSelect>();
		IMvGvrStrafeSelect refIMvGvrStrafeSelect = m_goLatestEntered.GetComponent<IMvGvrStrafeSelect>();

		if( refIMvGvrWaitSelect != null )
		{
			if( refIMvGvrWaitSelect.IsWaitSelectEnabled() == false )
			{
				return;
			}
			SetMvGvrReticleState( MvGvrReticleState.ButtonReleaseSelectable );
			refIMvGvrWaitSelect.OnGainWaitFocus();
		}
		if( refIMvGvrStrafeSelect != null )
		{
			SetMvGvrReticleState( MvGvrReticleState.ButtonSelectable );
			refIMvGvrStrafeSelect.OnButtonFocus();
		}


		SetPointerTarget( raycastResult.worldPosition, isInteractive );

		m_vecReticlePos = raycastResult.worldPosition;
		m_lastRayCastResult = raycastResult;
	}

	/// <summary>
	/// The buttons are polled before the raycast is stored. A press therefore selects with the
	/// result saved on the previous enter or hover call.
	/// </summary>
	public override void OnPointerHover( RaycastResult raycastResult, bool isInteractive )
	{
		SetPointerTarget( raycastResult.worldPosition, isInteractive );

		CheckControllerButtons();

		m_vecReticlePos = raycastResult.worldPosition;
		m_lastRayCastResult = raycastResult;
	}

	RaycastResult m_lastRayCastResult;
	GameObject m_goLatestEntered;

	/// <summary>
	/// Resetting the targets to the far distance and minimum angles lets Update shrink the drawn
	/// ring back down. Wait-select cancellation takes priority through the else, so an object with
	/// both interfaces never gets the strafe exit call.
	/// </summary>
	public override void OnPointerExit( GameObject previousObject )
	{
		ReticleDistanceInMeters = RETICLE_DISTANCE_MAX;
		ReticleInnerAngle = RETICLE_MIN_INNER_ANGLE;
		ReticleOuterAngle = RETICLE_MIN_OUTER_ANGLE;
		if( previousObject != null )
		{
			IMvGvrWaitSelect refIMvGvrWaitSelect = previousObject.GetComponent<IMvGvrWaitSelect>();
			IMvGvrStrafeSelect refIMvGvrStrafeSelect = previousObject.GetComponent<IMvGvrStrafeSelect>();
			if( refIMvGvrWaitSelect != null )
			{
				refIMvGvrWaitSelect.OnWaitSelectCancelled();
			}
			else
				if( refIMvGvrStrafeSelect != null )
			{
				refIMvGvrStrafeSelect.OnPointerExit();
			}
		}
		SetMvGvrReticleState( MvGvrReticleState.Idle );
	}

	public override void OnPointerClickDown()
	{
		Debug.Log( "PointerClickDown" );
	}

	public override void OnPointerClickUp()
	{
		Debug.Log( "PointerClickUp" );
	}

	/// <summary>
	/// Both radii come from RETICLE_MIN_INNER_ANGLE. At 0 degrees the tangent is 0, so both come
	/// out as 0.
	/// </summary>
	public override void GetPointerRadius( out float enterRadius, out float exitRadius )
	{
		float minInnerAngleRadians = Mathf.Deg2Rad * RETICLE_MIN_INNER_ANGLE;
		enterRadius = 2.0f * Mathf.Tan( minInnerAngleRadians );
		exitRadius = enterRadius;
	}

	/// <summary>
	/// Target diameters are computed at unit distance as 2·tan(angle/2). For example, an
	/// interactive inner angle of 1.5° gives about 0.0262 and an outer angle of 2° about 0.0349.
	/// Each frame the drawn diameters move toward these targets with t = deltaTime·speed/coef. At
	/// 60 fps with a speed of 8, t is about 0.13, so roughly 13% of the remaining gap closes per
	/// frame.
	/// </summary>
	public void UpdateDiameters()
	{
		ReticleDistanceInMeters =
			Mathf.Clamp( ReticleDistanceInMeters, RETICLE_DISTANCE_MIN, RETICLE_DISTANCE_MAX );

		if( ReticleInnerAngle < RETICLE_MIN_INNER_ANGLE )
		{
			ReticleInnerAngle = RETICLE_MIN_INNER_ANGLE;
		}

		if( ReticleOuterAngle < RETICLE_MIN_OUTER_ANGLE )
		{
			ReticleOuterAngle = RETICLE_MIN_OUTER_ANGLE;
		}

		float inner_half_rad = Mathf.Deg2Rad * ReticleInnerAngle * 0.5f;
		float outer_half_rad = Mathf.Deg2Rad * ReticleOuterAngle * 0.5f;
		float _innerDiameter = 2.0f * Mathf.Tan( inner_half_rad );
		float _outerDiameter = 2.0f * Mathf.Tan( outer_half_rad );


		float reticleInnerAngleForSmoothing = RETICLE_GROWTH_ANGLE;
		float inner_half_rad_for_smoothing = Mathf.Deg2Rad * reticleInnerAngleForSmoothing * 0.5f;
		float _innerDiameter_for_smoothing = 2.0f * Mathf.Tan( inner_half_rad_for_smoothing );
		// Only in WaitSelect, the easing rate is divided by the remaining gap measured in units of
		// the 1.5° growth angle's diameter (≈ 0.0262). A small gap speeds up the final approach.
		// The 0.001 floor avoids dividing by zero when the gap closes.
		float expansionSpeedCoefForWaitSelect = Mathf.Abs( ReticleInnerDiameter - _innerDiameter ) / _innerDiameter_for_smoothing;
		if( expansionSpeedCoefForWaitSelect < 0.001f )
		{
			expansionSpeedCoefForWaitSelect = 0.001f;
		}
		// Outside WaitSelect the divisor is 1, so easing depends only on the growth speed and
		// frame time.
		if( m_nMvGvrReticleState != MvGvrReticleState.WaitSelect )
		{
			expansionSpeedCoefForWaitSelect = 1f;
		}
		ReticleInnerDiameter =
			Mathf.Lerp( ReticleInnerDiameter, _innerDiameter, Time.deltaTime * m_fCurUsedReticleGrowthSpeed / expansionSpeedCoefForWaitSelect );
		ReticleOuterDiameter =
			Mathf.Lerp( ReticleOuterDiameter, _outerDiameter, Time.deltaTime * m_fCurUsedReticleGrowthSpeed / expansionSpeedCoefForWaitSelect );

		// Multiplying by distance keeps the ring's angular size the same whether the hit is near
		// or far.
		MaterialComp.SetFloat( "_InnerDiameter", ReticleInnerDiameter * ReticleDistanceInMeters );
		MaterialComp.SetFloat( "_OuterDiameter", ReticleOuterDiameter * ReticleDistanceInMeters );
		MaterialComp.SetFloat( "_DistanceInMeters", ReticleDistanceInMeters );
	}

	/// <summary>
	/// Sets the starting angles before the first UpdateDiameters. The diameters themselves start at
	/// 0 and grow from there.
	/// </summary>
	void Awake()
	{
		ReticleInnerAngle = RETICLE_MIN_INNER_ANGLE;
		ReticleOuterAngle = RETICLE_MIN_OUTER_ANGLE;

		SetMvGvrReticleState( MvGvrReticleState.Idle );
	}

	/// <summary>
	/// UpdateDiameters writes to MaterialComp, which is assigned here. Unity runs Start before the
	/// first Update, so the material exists by then. Reading renderer.material gives this renderer
	/// its own material instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		Renderer renderer = GetComponent<Renderer>();
		renderer.sortingOrder = reticleSortingOrder;
		MaterialComp = renderer.material;

		CreateReticleVertices();
	}

	void Update()
	{
		UpdateDiameters();
	}

	void CheckControllerButtons()
	{
		IMvGvrWaitSelect refIMvGvrWaitSelect = m_goLatestEntered != null ? m_goLatestEntered.GetComponent<IMvGvrWaitSelect>() : null;
		IMvGvrStrafeSelect refIMvGvrStrafeSelect = m_goLatestEntered != null ? m_goLatestEntered.GetComponent<IMvGvrStrafeSelect>() : null;

		bool bPressed = false;
		// ButtonReleaseSelectable selects when the action button is released and ButtonSelectable
		// when it is pressed. Every other state falls back to release.
		switch( m_nMvGvrReticleState )
		{
			case MvGvrReticleState.ButtonReleaseSelectable:
				bPressed = MvButtonHub.Instance().GetButtonUp_Action();
				break;
			case MvGvrReticleState.ButtonSelectable:
				bPressed = MvButtonHub.Instance().GetButtonDown_Action();
				break;
			default:
				bPressed = MvButtonHub.Instance().GetButtonUp_Action();
				break;
		}
		if( bPressed )
		{
			TrySelect( m_lastRayCastResult, true );
		}
	}

	/// <summary>
	/// The public entry point always allows one downward retry.
	/// </summary>
	public void TrySelect( RaycastResult raycastResult, bool isInteractive )
	{
		TrySelect_internal( raycastResult, isInteractive, true );
	}
	public void TrySelect_internal( RaycastResult raycastResult, bool isInteractive, bool bRetryWithRayDown )
	{
		// The check is on the stored result, not on the argument. Every call ends by zeroing that
		// position, so one stored hover result can select at most once until enter or hover stores
		// a new one.
		if( m_lastRayCastResult.worldPosition == Vector3.zero )
		{
			return;
		}

		IMvGvrWaitSelect refIMvGvrWaitSelect = raycastResult.gameObject.GetComponent<IMvGvrWaitSelect>();
		IMvGvrStrafeSelect refIMvGvrStrafeSelect = raycastResult.gameObject.GetComponent<IMvGvrStrafeSelect>();

		if( refIMvGvrWaitSelect != null )
		{
			if( refIMvGvrWaitSelect.IsWaitSelectEnabled() == false )
			{
				return;
			}
			MvGvrPlayer.Instance().GetActiveReticle().SetReticlePos( raycastResult.worldPosition );
			refIMvGvrWaitSelect.OnSelect();
		}
		if( refIMvGvrStrafeSelect != null )
		{
			MvGvrPlayer.Instance().GetActiveReticle().SetReticlePos( raycastResult.worldPosition );
			refIMvGvrStrafeSelect.OnSelect();
		}

		// When the hit object has neither interface, a ray is cast down from 90% of the way
		// between the camera and a point 1 cm above the hit. For example, with the camera at y 1.6
		// and the hit at y 0, the ray starts near y 0.169. The nested call passes false, so the
		// retry happens at most once.
		if( refIMvGvrWaitSelect == null && refIMvGvrStrafeSelect == null && bRetryWithRayDown )
		{
			RaycastHit hit;
			Vector3 vecUpPos = raycastResult.worldPosition;
			vecUpPos.y += 0.01f;
			Vector3 vecEyePos = Vector3.Lerp( Camera.main.transform.position, vecUpPos, 0.9f );
			if( Physics.Raycast( vecEyePos, Vector3.down, out hit ) )
			{
				raycastResult.worldPosition = hit.point;
				raycastResult.worldNormal = hit.normal;
				raycastResult.gameObject = hit.collider.gameObject;
				TrySelect_internal( raycastResult, isInteractive, false );
			}
		}
		m_lastRayCastResult.worldPosition = Vector3.zero;
	}

	public Vector3 m_vecPrevTargetPos = Vector3.zero;
	/// <summary>
	/// The distance is the target's z in the pointer's local space, clamped to 0.4 to 30. An
	/// interactive target widens the reticle to 1.5° inner and 2° outer, and anything else returns
	/// it to the minimum angles. With no PointerTransform it logs a warning, returns false and
	/// changes nothing.
	/// </summary>
	private bool SetPointerTarget( Vector3 target, bool interactive )
	{
		if( PointerTransform == null )
		{
			Debug.LogWarning( "Cannot operate on a null pointer transform" );
			return false;
		}

		m_fCurUsedReticleGrowthSpeed = reticleGrowthSpeed;

		Vector3 targetLocalPosition = PointerTransform.InverseTransformPoint( target );
		ReticleDistanceInMeters =
			Mathf.Clamp( targetLocalPosition.z, RETICLE_DISTANCE_MIN, RETICLE_DISTANCE_MAX );

		if( interactive )
		{
			ReticleInnerAngle = RETICLE_GROWTH_ANGLE;
			ReticleOuterAngle = 2.0f;
		}
		else
		{
			ReticleInnerAngle = RETICLE_MIN_INNER_ANGLE;
			ReticleOuterAngle = RETICLE_MIN_OUTER_ANGLE;
		}

		return true;
	}

	/// <summary>
	/// Like SetPointerTarget, but it always uses the minimum angles. It also sets the inner
	/// diameter directly instead of letting UpdateDiameters ease it, and at 0° that value is 0.
	/// </summary>
	private bool SetPointerTargetForStrafing( Vector3 target )
	{
		if( PointerTransform == null )
		{
			Debug.LogWarning( "Cannot operate on a null pointer transform" );
			return false;
		}

		m_fCurUsedReticleGrowthSpeed = reticleGrowthSpeed;

		Vector3 targetLocalPosition = PointerTransform.InverseTransformPoint( target );
		ReticleDistanceInMeters =
			Mathf.Clamp( targetLocalPosition.z, RETICLE_DISTANCE_MIN, RETICLE_DISTANCE_MAX );

		ReticleInnerAngle = RETICLE_MIN_INNER_ANGLE;
		ReticleOuterAngle = RETICLE_MIN_OUTER_ANGLE;


		float inner_half_rad = Mathf.Deg2Rad * ReticleInnerAngle * 0.5f;
		ReticleInnerDiameter = 2.0f * Mathf.Tan( inner_half_rad );


		return true;
	}

	/// <summary>
	/// Speed is the distance the target moved since the previous call divided by frame time. It is
	/// compared with 0.7 times the clamped distance, so at 2 m the threshold is 1.4 m/s. Slower
	/// movement sets the inner angle to 0 so the ring eases closed at the wait-select growth speed.
	/// Faster movement snaps the inner diameter to the 1.5° value of about 0.0262. The target is
	/// stored at the end for the next call's speed.
	/// </summary>
	private bool SetPointerTargetForWaitSelect( Vector3 target, bool interactive )
	{
		if( PointerTransform == null )
		{
			Debug.LogWarning( "Cannot operate on a null pointer transform" );
			return false;
		}

		float fVelocity = ( target - m_vecPrevTargetPos ).magnitude / Time.deltaTime;

		Vector3 targetLocalPosition = PointerTransform.InverseTransformPoint( target );

		ReticleDistanceInMeters =
			Mathf.Clamp( targetLocalPosition.z, RETICLE_DISTANCE_MIN, RETICLE_DISTANCE_MAX );

		float expectedMoveValueInMetersToCursorCentralize = ReticleDistanceInMeters * 0.7f;
		if( interactive )
		{
			m_fCurUsedReticleGrowthSpeed = reticleGrowthSpeedForWaitSelectMode;

			Debug.Log( fVelocity.ToString() );
			if( fVelocity < expectedMoveValueInMetersToCursorCentralize )
			{
				ReticleInnerAngle = RETICLE_MIN_INNER_ANGLE;
			}
			else
			{
				float reticleAngleForCursorCentralizing = RETICLE_GROWTH_ANGLE;
				float inner_half_rad = Mathf.Deg2Rad * reticleAngleForCursorCentralizing * 0.5f;
				ReticleInnerDiameter = 2.0f * Mathf.Tan( inner_half_rad );
			}
			ReticleOuterDiameter = 2.0f;

			float outer_half_rad = Mathf.Deg2Rad * ReticleOuterAngle * 0.5f;
			ReticleOuterDiameter = 2.0f * Mathf.Tan( outer_half_rad );
			ReticleOuterAngle = 2.0f;
		}
		else
		{
			m_fCurUsedReticleGrowthSpeed = reticleGrowthSpeed;
			ReticleInnerAngle = RETICLE_MIN_INNER_ANGLE;
			ReticleOuterAngle = RETICLE_MIN_OUTER_ANGLE;
		}

		m_vecPrevTargetPos = target;
		return true;
	}

	private Vector3 m_vecForwardPrev = Vector3.zero;

	/// <summary>
	/// Dynamically creates the reticle mesh from two rings of vertices.
	/// </summary>
	private void CreateReticleVertices()
	{
		// Builds reticleSegments+1 vertex pairs around the unit circle, where the first and last
		// pairs meet at angle 0 and 2π to close the ring. Within each pair, z is 0 for one ring
		// and 1 for the other. Each segment adds two triangles across the quad formed by
		// consecutive pairs, so the default of 20 segments gives 42 vertices and 40 triangles.
		Mesh mesh = new Mesh();
		gameObject.AddComponent<MeshFilter>();
		GetComponent<MeshFilter>().mesh = mesh;

		int numVertices = ( reticleSegments + 1 ) * 2;
		Vector3[] vertices = new Vector3[numVertices];

		int vi = 0;
		for( int rs = 0; rs <= reticleSegments; rs++ )
		{
			float angleRad = (float)rs / reticleSegments * Mathf.PI * 2.0f;
			float x = Mathf.Sin( angleRad );
			float y = Mathf.Cos( angleRad );
			vertices[vi++] = new Vector3( x, y, 0.0f );
			vertices[vi++] = new Vector3( x, y, 1.0f );
		}

		int numIndices = ( reticleSegments + 1 ) * 3 * 2;
		int[] indices = new int[numIndices];

		int curDiameter = 0;
		int cri = 0;
		for( int i = 0; i < reticleSegments; ++i )
		{
			indices[cri++] = curDiameter + 1;
			indices[cri++] = curDiameter;
			indices[cri++] = curDiameter + 2;
			indices[cri++] = curDiameter + 1;
			indices[cri++] = curDiameter + 2;
			indices[cri++] = curDiameter + 3;

			curDiameter += 2;
		}

		mesh.vertices = vertices;
		mesh.triangles = indices;
		mesh.RecalculateBounds();
	}
}
