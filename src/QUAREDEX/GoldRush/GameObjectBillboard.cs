/*
 * Keeps this object facing the camera by re-aiming it every 0.1 seconds from a coroutine that runs
 * only while the component is enabled. If no camera transform is assigned, the AR camera
 * singleton's transform is looked up and cached the first time it is found.
 */
using System.Collections;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
	public class GameObjectBillboard : MonoBehaviour
	{
		#region Private constants
		private const float LOOK_AT_CAMERA_UPDATE_INTERVAL = 0.1f;
		#endregion

		#region Exposed fields
		[SerializeField]
		private Transform _cameraTransform;
		#endregion

		#region Private fields
		private Coroutine _lookAtCameraCoroutine;
		#endregion

		#region Private properties
		private Transform ActiveCamera
		{
			get
			{
				// The lookup is retried on every tick until the singleton exists, so a camera that
				// appears later is still picked up.
				if (_cameraTransform == null && SingletonMonoBehaviour<AR_CameraController>.Instance != null)
				{
					_cameraTransform = SingletonMonoBehaviour<AR_CameraController>.Instance.transform;
				}

				return _cameraTransform;
			}
		}
		#endregion

		#region Unity methods
		private void OnEnable()
		{
			_lookAtCameraCoroutine = StartCoroutine(LookAtCameraCoroutine());
		}

		private void OnDisable()
		{
			StopCoroutine(_lookAtCameraCoroutine);
		}
		#endregion

		#region Coroutines
		private IEnumerator LookAtCameraCoroutine()
		{
			while (true)
			{
				if (ActiveCamera != null)
				{
					transform.LookAt(ActiveCamera.transform);
				}

				yield return new WaitForSeconds(LOOK_AT_CAMERA_UPDATE_INTERVAL);
			}
		}
		#endregion
	}
}
