/*
 * Welcome tutorial screen. Start reports the screen to analytics; PassTutorial sets
 * Tutorial.WelcomePassed, raises OnClose and hides the panel.
 */
using UnityEngine;
using System;

namespace QUAREDEX.GoldRush
{
    public class WelcomeTutorialPresenter: AbstractPresenter {

        #region Public methods

        /// <summary>
        /// Has no default handler, so it is null-checked before it is raised.
        /// </summary>
        public static event Action OnClose;

        #region MonoBehaviour

        void Start()
        {
            GAv4Wrapper.Instance.SendGAScreen(EventScreen.Walkthrough_1);
        }

        #endregion MonoBehaviour

        public void PassTutorial()
        {
            Tutorial.WelcomePassed = true;
            if (OnClose != null)
            {
                OnClose();
            }
            gameObject.SetActive(false);
        }

        #endregion Public methods
    }
}
