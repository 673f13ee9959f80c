/*
 * Turns a press and release on this UI element into a left or right swipe event when the
 * horizontal travel is at least a fifth of the screen width.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace QUAREDEX.GoldRush
{
	public class MainMenuSwiper : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public static event Action<bool> OnSwipeLeft;
		public static event Action<bool> OnSwipeRight;

		private Vector2 _downPosition = Vector2.zero;
		private float _swipeThreshold = 0.0f;

		private void Start()
		{
			_swipeThreshold = Screen.width / 5.0f;
		}

		public void OnPointerDown(PointerEventData e)
		{
			_downPosition = e.position;
		}

		public void OnPointerUp(PointerEventData e)
		{
			// A zero down position means no press is pending, and it is reset after each release
			// so one press fires at most once. A press exactly at the screen origin is therefore
			// ignored.
			if (_downPosition != Vector2.zero)
			{
				Vector2 swipeDelta = e.position - _downPosition;
				_downPosition = Vector2.zero;

				// On a 1080-pixel-wide screen the threshold is 216, so a 200-pixel drag does
				// nothing.
				if (Mathf.Abs(swipeDelta.x) < _swipeThreshold)
				{
					return;
				}

				if (swipeDelta.x > 0.0f)
				{
					if (OnSwipeRight != null)
					{
						OnSwipeRight(true);
					}
				}
				else if (OnSwipeLeft != null)
				{
					OnSwipeLeft(true);
				}
			}
		}
	}
}
