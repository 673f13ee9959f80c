/*
 * Eases a world-space image fill toward the selected mound's pan progress on each frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QUAREDEX.GoldRush
{
	public class PanningProgressWorldCanvas : MonoBehaviour
	{
		[SerializeField]
		private Image _imagePanProgress;
		[SerializeField]
		private float _progressFillSpeed = 3f;
		private GameProgress _progress;

		private void Start()
		{
			_progress = GameModel.Instance.Progress;
			_imagePanProgress.fillAmount = 0f;
		}

		public void Reset()
		{
			_imagePanProgress.fillAmount = 0f;
		}

		private void Update()
		{
            int currentPanCount =_progress.SelectedMound.CurrentPanCount;
		    // Divides by PanCount minus one because Mound resets the current count on reaching
		    // PanCount. With PanCount 4, the fill targets 0, 1/3, 2/3 and then 1.
		    int panCount =_progress.SelectedMound.PanCount-1;
			_imagePanProgress.fillAmount = Mathf.Lerp(_imagePanProgress.fillAmount, currentPanCount/ ((float)panCount), Time.deltaTime*_progressFillSpeed);
		}
	}
}
