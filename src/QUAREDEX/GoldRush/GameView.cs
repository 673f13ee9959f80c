using UnityEngine;

namespace QUAREDEX.GoldRush
{
    /// <summary> Responsible for switching correct UI panels & dialogs & push it's reference to presenter </summary>
    public sealed class GameView : AbstractPresenter
    {
        #region UI Panels

        /// <summary> Container for active panels, where only one panel always instantiated </summary>
        [SerializeField]
        private Transform _activePresenterContainer;

        /// <summary> Container for dialogs, where active is only one dialog at each moment </summary>
        [SerializeField]
        private Transform _popupPresenterContainer;

        /// <summary> Container for tutorial dialogs </summary>
        [SerializeField]
        private Transform _tutorialPresenterContainer;
        #endregion

        #region MonoBehaviour
        /// <summary>
        /// Subscribes to the static events, so the unsubscribe in OnDestroy is needed to avoid
        /// calling a destroyed view.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            GameModel.OnStateChangedToMainMenuEvent += ShowMainMenuPanel;
            GameModel.OnStateChangedToSplashEvent += ShowSplashPanel;
            GameModel.OnStateChangedToSearchingEvent += ShowGameplayPanel;
            GameModel.OnStateChangedToCameraPermissionEvent += ShowCameraPermisions;
        }

        private void OnDestroy()
        {
            GameModel.OnStateChangedToMainMenuEvent -= ShowMainMenuPanel;
            GameModel.OnStateChangedToSplashEvent -= ShowSplashPanel;
            GameModel.OnStateChangedToSearchingEvent -= ShowGameplayPanel;
            GameModel.OnStateChangedToCameraPermissionEvent -= ShowCameraPermisions;
        }
        #endregion

        #region Show UI

        public void ShowGameplayPanel()
        {
            // Searching can be entered again; this check keeps the gameplay panel from being
            // rebuilt each time.
            if (_activePresenterContainer.GetComponentInChildren<GameplayPresenter>() == null)
                ShowPresenter<GameplayPresenter>();
        }
        public void ShowMainMenuPanel() { ShowPresenter<MainMenuPresenter>(); }
        public void ShowSplashPanel() { ShowPresenter<SplashPresenter>(); }
        public void ShowCameraPermisions() { ShowPresenter<CameraPermissionPresenter>(); }
        #endregion

        #region Show Presenters
        /// <summary> Show main panel on any screen </summary>
        public override void ShowPresenter<T>()
        {
            // Destroy is deferred, so for one frame the old panel and the new one exist together.
            CloseChildPresenters();
            GameObject createdObject = CreatePresenter<T>(_activePresenterContainer, Vector3.zero);
            createdObject.SetActive(true);
        }
        #endregion

        #region Screen Utils

        /// <summary> Remove All Showen Screen's Presenters </summary>
        protected override void CloseChildPresenters()
        {
            foreach (Transform activePresenterTransform in _activePresenterContainer)
                Destroy(activePresenterTransform.gameObject);
        }
        #endregion
    }
}
