/*
 * Eases child renderers' diffuse texture offsets and child transform heights toward target values
 * every frame. Awake caches every renderer material and every transform under this object,
 * inactive ones included; reading Renderer.material gives each renderer its own material instance.
 * Update moves each one part of the way toward its target with Lerp. SetPosition shifts the shared
 * texture target from outside, and SetPebbleHeight changes the vertical spacing.
 */
using System.Linq;
using UnityEngine;

public class PebbleLayersController : MonoBehaviour
{
	#region Exposed fields
	[SerializeField]
	private float _offsetMultiplier;
	[SerializeField]
	private float _cutoffMultiplier;
	[SerializeField]
	private float _transformMultiplier;
	[SerializeField]
	private float _transformRepositionSpeed;
	#endregion

	#region Private fields
	private Material[] _materials;
	private Transform[] _transforms;
	private Vector2 _targetPosition = Vector2.zero;
	#endregion

	#region Unity methods
	private void Awake()
	{
		_materials = GetComponentsInChildren<Renderer>(true).Select(r => r.material).ToArray();
		_transforms = GetComponentsInChildren<Transform>(true);
	}

	private void Update()
	{
		for (int i = 0; i < _materials.Length; i++)
		{
			// Layer i aims at _targetPosition plus (i, i), and deeper layers ease faster: with
			// _offsetMultiplier 2 and a 0.016 s frame, layer 0 closes 3.2% of its gap and layer 2
			// closes 9.6%.
			_materials[i].SetTextureOffset("_Diffuse",
				Vector2.Lerp(_materials[i].GetTextureOffset("_Diffuse"), _targetPosition + new Vector2(i, i), Time.deltaTime * (i + 1) * _offsetMultiplier));
		}

		for (int i = 0; i < _transforms.Length; i++)
		{
			// GetComponentsInChildren also returns this object's own transform, so it is skipped
			// to keep the root where it is.
			if (_transforms[i] != this.transform)
			{
				// Child i settles at height i * _transformMultiplier, so changing SetPebbleHeight
				// respaces the stack smoothly rather than snapping it.
				_transforms[i].localPosition = Vector3.Lerp(
				_transforms[i].localPosition,
				Vector3.zero + new Vector3(0.0f, i * _transformMultiplier, 0.0f),
				Time.deltaTime * _transformRepositionSpeed);
			}
		}
	}
	#endregion

	#region Public methods
	public void SetPosition(Vector2 position)
	{
		// Adds to the target instead of replacing it, so repeated calls build up.
		_targetPosition += position;
	}

	public void SetPebbleHeight(float height)
	{
		_transformMultiplier = height;
	}
	#endregion
}
