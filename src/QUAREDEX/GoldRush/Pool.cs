/*
 * Keeps inactive, pre-built copies of prototype objects under this singleton and hands them out on
 * request. Awake creates count copies for each unit. Get takes the most recently added instance
 * whose name matches, or else makes a new one. Retrieve re-parents, resets and deactivates an
 * instance before putting it back in the list. Matching is by name only, and CreateInstance keeps
 * that name equal to the prototype's by replacing the "(Clone)" name Unity gives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
	public class Pool : SingletonMonoBehaviour<Pool>
	{
		[Serializable]
		private class PoolUnit
		{
			public GameObject prototype;
			public int count;
		}

		[SerializeField]
		private PoolUnit[] units;

		private List<GameObject> instances;

		protected override void Awake()
		{
			base.Awake();
			CreateInstances();
		}

		private void CreateInstances()
		{
			instances = new List<GameObject>();

			foreach (PoolUnit unit in units)
			{
				for (var i = 0; i < unit.count; i++)
				{
					instances.Add(CreateInstance(unit.prototype));
				}
			}
		}

		private GameObject CreateInstance(GameObject prototype)
		{
			GameObject instance = Instantiate(prototype);
			instance.name = prototype.name;
			return ResetInstance(instance);
		}

		private GameObject ResetInstance(GameObject instance)
		{
			instance.transform.SetParent(transform);
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localRotation = Quaternion.identity;
			instance.SetActive(false);

			return instance;
		}

		public GameObject Get(GameObject prototype)
		{
			GameObject instance = instances.FindLast(i => i.name == prototype.name);

			if (instance != null)
			{
				// The instance is handed out still inactive, so the caller must activate it.
				instances.Remove(instance);
				return instance;
			}

			return CreateInstance(prototype);
		}

		public GameObject Get(string id)
		{
			GameObject instance = instances.FindLast(i => i.name == id);

			if (instance != null)
			{
				instances.Remove(instance);
				return instance;
			}

			PoolUnit unit = Array.FindLast(units, u => u.prototype.name == id);

			if (unit != null)
			{
				return CreateInstance(unit.prototype);
			}

			// An unknown id with no matching unit returns a new cylinder primitive instead of
			// null.
			return GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		}

		public void Retrieve(GameObject instance)
		{
			instances.Add(ResetInstance(instance));
		}
	}
}
