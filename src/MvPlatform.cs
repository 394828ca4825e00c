/*
 * Singleton that maps the loaded XR device name to a headset type and holds a controller type,
 * which stays None until SetControllerType is called.
 */
using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// Singleton that tells which headset is loaded and holds the controller type in use.
/// </summary>
public class MvPlatform
{
	public enum VRType { None, Cardboard, Daydream, VIVE }
	public enum ControllerType { None, Daydream, VIVE }

	private static MvPlatform _instance = null;
	ControllerType m_nControllerType = ControllerType.None;

	public static MvPlatform Instance()
	{
		if( _instance == null )
		{
			_instance = new MvPlatform();
		}
		return _instance;
	}

	public VRType GetVRType()
	{
		// The match is exact and case-sensitive: "OpenVR" gives VIVE, while "Cardboard" or an
		// empty name gives None.
		switch( XRSettings.loadedDeviceName )
		{
		case "cardboard":
			return VRType.Cardboard;
		case "daydream":
			return VRType.Daydream;
		case "OpenVR":
			return VRType.VIVE;
		default:
			return VRType.None;
		}
	}

	public void SetControllerType( ControllerType nControllerType )
	{
		m_nControllerType = nControllerType;
	}

	public ControllerType GetControllerType()
	{
		return m_nControllerType;
	}
}
