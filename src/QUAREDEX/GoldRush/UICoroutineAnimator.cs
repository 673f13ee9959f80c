/*
 * Coroutines that step UI values toward a target at a fixed interval. A text counter moves by one
 * per step and an image fill amount moves by a fixed step, both waiting _countersAnimationSpeed
 * seconds between steps. Callers run them with StartCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace QUAREDEX.GoldRush
{
	public class UICoroutineAnimator : MonoBehaviour
	{
		private const int IMAGE_FILL_AMOUNT_ROUND_DIGITS = 2;

		#region Exposed fields
		[SerializeField]
		private float _countersAnimationSpeed = 0.0f;
		[SerializeField]
		private float _imageFillAmountStep = 0.0f;
		#endregion

		#region Public methods
		public IEnumerator AnimateTextViewCounterCoroutine(Text textView, int newGoldCount, string formatString)
		{
			int currentCount;
			// Text that does not parse leaves currentCount at 0, so counting starts from zero.
			int.TryParse(textView.text, out currentCount);

			// Takes one step per unit of difference: going from 10 to 13 updates the text three
			// times.
			while (currentCount != newGoldCount)
			{
				if (currentCount < newGoldCount)
				{
					currentCount++;
				}
				else if (currentCount > newGoldCount)
				{
					currentCount--;
				}

				textView.text = string.Format(formatString, currentCount);
				yield return new WaitForSeconds(_countersAnimationSpeed);
			}
		}

		public IEnumerator AnimateImageFillAmountCoroutine(Image imageView, int progress, int maxProgress)
		{
			// Both values are rounded to two digits so they can be compared exactly; 3 of 7
			// becomes 0.43.
			float progressValue = (float)Math.Round((double)progress / maxProgress, IMAGE_FILL_AMOUNT_ROUND_DIGITS);
			float currentAmount = (float)Math.Round(imageView.fillAmount, IMAGE_FILL_AMOUNT_ROUND_DIGITS);

			while (currentAmount != progressValue)
			{
				// Snaps to the target once it is within one step, so it does not overshoot: 0.5
				// toward 0.67 with step 0.1 goes to 0.6, then to 0.67.
				if (Mathf.Abs(currentAmount - progressValue) <= _imageFillAmountStep)
				{
					currentAmount = progressValue;
				}
				else if (currentAmount > progressValue)
				{
					currentAmount -= _imageFillAmountStep;
				}
				else if (currentAmount < progressValue)
				{
					currentAmount += _imageFillAmountStep;
				}

				imageView.fillAmount = currentAmount;
				yield return new WaitForSeconds(_countersAnimationSpeed);
			}
		}
		#endregion
	}
}
