/*
 * Routes camera permission checks and requests to a Java activity class through Unity's JNI
 * wrapper. Each call creates a new Java object and disposes it when the call returns.
 */
using UnityEngine;

public class AndroidPermissionProvider: IPermissionProvider
{
	private const string MAIN_ACTIVITY = "goldrush.discovery.permissionprovider.MainActivity";

	public bool CheckCameraPermission ()
	{
		using (AndroidJavaObject permissionObj = new AndroidJavaObject(MAIN_ACTIVITY))
		{
			return permissionObj.Call<bool>("CheckCameraPermission");
		}
    }

	public void RequestCameraPermission ()
	{
        using (AndroidJavaObject permissionObj = new AndroidJavaObject(MAIN_ACTIVITY))
        {
            permissionObj.Call("RequestCameraPermission");
        }
    }
}
