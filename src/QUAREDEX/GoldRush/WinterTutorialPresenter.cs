/*
 * Reports the winter tutorial screen on Start and sets Tutorial.WinterPassed on every disable, so
 * deactivating the panel in any way marks it passed.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    public class WinterTutorialPresenter : AbstractPresenter {

        #region Monobehaviour

        void Start()
        {
            GAv4Wrapper.Instance.SendGAScreen(EventScreen.Tutorial_Winter);
        }

        public void OnDisable()
        {
            Tutorial.WinterPassed = true;
        }

        #endregion Monobehaviour
    }
}
