/*
 * Each frame, turns this object's up axis smoothly toward the reverse of the AR camera's forward
 * direction. It only picks a new aim while the camera looks almost straight against the dish's up
 * axis.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
	public class CameraStabilizationController : MonoBehaviour
	{
		#region Exposed fields
		[SerializeField]
		private Transform _dishTransform;
		[SerializeField]
		private float _callbackTime = 1.0f;
		[SerializeField]
		private float _dotThreshold = -0.998f;
		#endregion

		#region Non-exposed fields
		private Vector3 _wishedRotation;
		#endregion

		#region Unity methods
		private void Update()
		{
			Vector3 cameraVector = SingletonMonoBehaviour<AR_CameraController>.Instance.transform.forward;
			// A dot product below -0.998 means the two vectors are within about 3.6 degrees of
			// exactly opposite. Otherwise the previous wished direction is kept.
			if (Vector3.Dot(cameraVector, _dishTransform.up) < _dotThreshold)
			{
				_wishedRotation = cameraVector * -1;
			}

			transform.up = Vector3.Slerp(transform.up, _wishedRotation, Time.deltaTime * _callbackTime);
		}

		private void OnDrawGizmos()
		{
			Gizmos.color = Color.gray;
			Gizmos.DrawRay(transform.position, transform.up);
		}
		#endregion
	}
}
