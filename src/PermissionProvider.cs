/*
 * Drives a camera permission request and reports the outcome through a callback. If permission is
 * already granted, the callback runs at once. Otherwise it asks the provider and checks again half
 * a second later.
 */
using UnityEngine;
using System.Collections;
using QUAREDEX.GoldRush;

public class PermissionProvider : SingletonMonoBehaviour<PermissionProvider>
{
	private IPermissionProvider provider;
	private Coroutine coroutine;
	void Start ()
	{
        provider = new AndroidPermissionProvider ();
	}

	public void RequestPermission (System.Action<bool> onComplete)
	{
		if (CheckPermission () && onComplete != null)
		{
			onComplete.Invoke (true);
			return;
		}

		provider.RequestCameraPermission ();

        // Only one pending result check is kept, so a newer request cancels the older request's
        // callback.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }

		coroutine = StartCoroutine (RequestResult (onComplete));
	}

	public bool CheckPermission ()
	{
		return provider.CheckCameraPermission ();
	}

	private IEnumerator RequestResult (System.Action<bool> onComplete)
	{
		yield return new WaitForSeconds (0.5f);

		onComplete?.Invoke (CheckPermission ());
	}
}
