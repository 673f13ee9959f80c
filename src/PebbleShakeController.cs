/*
 * Feeds device motion into the sibling PebbleLayersController: each frame, the change in
 * accelerometer reading since the last frame is scaled and added to its texture target.
 */
using UnityEngine;

public class PebbleShakeController : MonoBehaviour
{
	#region Exposed fields
	[SerializeField]
	private float _accelerationFactor;
	#endregion

	#region Private fields
	private PebbleLayersController _factory;
	private Vector3 _prevAcceleration;
	#endregion

	#region Unity methods
	private void Awake()
	{
		_factory = GetComponent<PebbleLayersController>();
		_prevAcceleration = Input.acceleration;
	}

	private void Update()
	{
		Vector3 accel = Input.acceleration;
		Vector3 difference = accel - _prevAcceleration;
		// The Vector2 parameter drops the z component of the difference.
		_factory.SetPosition(difference * _accelerationFactor);

		_prevAcceleration = accel;
	}
	#endregion
}
