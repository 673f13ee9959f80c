/*
 * Shows a row of progress images for the assigned mound and repaints them every frame. AssignMound
 * destroys the old images and builds one per DugCount from a prototype. While the component is
 * enabled, a coroutine shows images as active up to the mound's CurrentDugCount and as inactive
 * after that.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace QUAREDEX.GoldRush
{
	public class MoundIndicator : MonoBehaviour
	{
		#region Exposed fields
		[SerializeField]
		private GameObject _progressItemPrototype;
		[SerializeField]
		private Sprite _activeValue;
		[SerializeField]
		private Sprite _inactiveValue;
		[SerializeField]
		private Transform _layoutRoot;
		#endregion

		#region Private fields
		private Image[] _layoutValues = null;
		private Coroutine _animateProgressCoroutine;
		#endregion

		#region Non-exposed fields
		private Mound _assignedMound = null;
		private LevelData _level;
		#endregion

		#region Unity methods
		private void OnEnable()
		{
			_level = SingletonMonoBehaviour<GameModel>.Instance.LevelsFactory.ActiveLevel;

			_animateProgressCoroutine = StartCoroutine(AnimateProgressCoroutine());
		}

		private void OnDisable()
		{
			StopCoroutine(_animateProgressCoroutine);
		}
		#endregion

		#region Public methods
		public void AssignMound(Mound mound)
		{
			_assignedMound = mound;
			// Destroy takes effect at the end of the frame, so the old children still exist while
			// the new ones are added. _layoutValues holds only the new images.
			ClearValuesLayout();

			CreateValuesLayout(_assignedMound.DugCount);
		}
		#endregion

		#region Private methods
		private void ClearValuesLayout()
		{
			foreach (Transform child in _layoutRoot)
			{
				Destroy(child.gameObject);
			}
		}

		private void CreateValuesLayout(int valuesCount)
		{
			List<Image> images = new List<Image>();
			for (int i = 0; i < valuesCount; i++)
			{
				GameObject progressItem = Instantiate(_progressItemPrototype);
				progressItem.transform.SetParent(_layoutRoot, false);
				images.Add(progressItem.GetComponent<Image>());
			}

			// Reversed so index 0 is the last child created. With DugCount 4 and CurrentDugCount
			// 1, only the last image in layout order shows as active.
			images.Reverse();
			_layoutValues = images.ToArray();
		}

		private IEnumerator AnimateProgressCoroutine()
		{
			while (true)
			{
				if (_assignedMound != null)
				{
					for (int i = 0; i < _layoutValues.Length; i++)
					{
						_layoutValues[i].sprite = (i >= _assignedMound.CurrentDugCount) ? _inactiveValue : _activeValue;
					}
				}

				yield return new WaitForEndOfFrame();
			}
		}
		#endregion
	}
}
