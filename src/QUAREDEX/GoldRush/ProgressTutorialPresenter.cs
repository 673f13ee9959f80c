/*
 * Tutorial panel that switches between rank and gold bar views, by swipe or by SlideUp and
 * SlideDown. Each of those sets two Animator bools to opposite values. Pointer down stores the
 * press position, and pointer up compares against it to measure the swipe. PassTutorial marks the
 * tutorial done and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace QUAREDEX.GoldRush
{
    public class ProgressTutorialPresenter: AbstractPresenter, 
        IPointerDownHandler, IPointerUpHandler
    {
        #region Private fields

        private Animator _animator;
        private float _swipeThreshold;
        private Vector2 _downPosition = Vector2.zero;

        #endregion Private fields

        #region Monobehaviour

        private void Start()
        {
            _animator = GetComponent<Animator>();
            // A tenth of the screen height, e.g. 192 pixels on a screen 1920 pixels high.
            _swipeThreshold = Screen.height / 10.0f;
        }

        #endregion Monobehaviour

        #region Public methods
        public void PassTutorial()
        {
            SoundProvider.Instance.PlaySound(ClipType.ButtonClosing);

            Tutorial.ProgressPassed = true;
            gameObject.SetActive(false);
        }

        public void OnPointerDown(PointerEventData e)
        {
            _downPosition = e.position;
        }

        public void SlideDown()
        {
            SoundProvider.Instance.PlaySound(ClipType.ButtonClick);

            _animator.SetBool("ToGoldBars", false);
            _animator.SetBool("ToRank", true);
        }

        public void SlideUp()
        {
            SoundProvider.Instance.PlaySound(ClipType.ButtonClick);

            _animator.SetBool("ToGoldBars", true);
            _animator.SetBool("ToRank", false);
        }

        public void OnPointerUp(PointerEventData e)
        {
            Debug.Log("End slide");

            // Vector2.zero means no press is recorded. It is reset after use, so each press is
            // handled once, and a press exactly at (0,0) is ignored.
            if (_downPosition != Vector2.zero)
            {
                Vector2 diff = e.position - _downPosition;
                _downPosition = Vector2.zero;
                // Short vertical moves are ignored. With a 192 threshold, a press at y 300
                // released at y 600 gives +300. Screen y grows upward, so that positive value
                // calls SlideUp.
                if (Mathf.Abs(diff.y) < _swipeThreshold)
                {
                    return;
                }

                if (diff.y > 0f)
                {
                    SlideUp();
                }
                else
                {
                    SlideDown();
                }
            }
        }
        #endregion Public methods
    }
}
