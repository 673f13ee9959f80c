/*
 * Reports camera permission as always granted; requesting does nothing.
 */
using UnityEngine;

public class iOSPermissionProvider : IPermissionProvider
{
	public bool CheckCameraPermission ()
	{
		return true;
	}

	public void RequestCameraPermission ()
	{
	}
}
