using UnityEngine;

/// <summary>
/// MobileVR Project
///
/// Marks the root of one level of the stacked worlds
/// </summary>

public class MvGvrVrWorld : MonoBehaviour
{
}
