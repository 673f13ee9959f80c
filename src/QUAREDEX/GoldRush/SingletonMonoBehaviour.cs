/*
 * Base class that keeps one live instance per type T. The first instance to run Awake registers
 * itself, later ones destroy their GameObject, and OnDestroy clears the slot only for the
 * registered instance.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					/* in case that singleton is inactive... */
					Debug.Log("Singleton not found !!!");
				}
				return instance;
			}
		}

		protected SingletonMonoBehaviour()
		{
		}

		protected virtual void Awake()
		{
			if (instance != null)
			{
				Destroy(gameObject);
				return;
			}

			instance = this as T;
		}

		protected virtual void OnDestroy()
		{
			if (instance == this as T)
			{
				instance = null;
			}
		}
	}
}
