using UnityEngine;

/// <summary>
/// The reticle position that selection and teleporting read.
/// </summary>
public interface IMvGvrReticle
{
	Vector3 GetReticlePos();
	void SetReticlePos( Vector3 vecReticlePos );
}
