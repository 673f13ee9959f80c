/*
 * Central singleton that owns the saved GameProgress, the balance data and the factories, and runs
 * the active game state. Awake loads progress through LocalDataStoreProvider. Progress is written
 * back on destroy, on pause and on loss of focus. Each frame Update calls Execute on the active
 * state. SwitchState finishes the old state, prepares the new one and then raises the static event
 * that matches the new state's type, which views such as GameView subscribe to. PlayerRank and
 * IsGoldBarFound derive their values from Progress and Balance.
 */
using System;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    /// <summary> Main game model </summary>
    public sealed class GameModel : SingletonMonoBehaviour<GameModel>
    {

        #region Events

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public static event Action OnStateChangedToSearchingEvent = () => { };
        public static event Action OnStateChangedToPanningEvent = () => { };
        public static event Action OnStateChangedToLootEvent = () => { };
        public static event Action OnStateChangedToWinterHereEvent = () => { };
        public static event Action OnStateChangedToMainMenuEvent = () => { };
        public static event Action OnStateChangedToSplashEvent = () => { };
        public static event Action OnStateChangedToCameraPermissionEvent = () => { };
        public static event Action OnStateChangedToGoldBarFound = () => { };
        public static event Action OnStateChangedToMoundCleared = () => { };
        public static event Action OnStateChangedToMineCleared = () => { };
        #endregion

        #region Fields

        /// <summary> Universal game progress data object </summary>
        [SerializeField]
        private GameBalanceData _balance;

        /// <summary> Store all active levels </summary>
        [SerializeField]
        private LevelsFactory _levelsFactory;

        /// <summary> Spawn and destroy mounds according to level's data </summary>
        [SerializeField]
        private MoundsFactory _moundsFactory;

        /// <summary> Spawn panning level based on previously selected mound's data </summary>
        [SerializeField]
        private PanningFactory _panningFactory;

        /// <summary> Currently active game state </summary>
        private AbstractGameState _activeState;
        
        /// <summary> Current level </summary>
        private LevelData _activeLevel;
        
        /// <summary> Game progress data object </summary>
        private GameProgress _gameProgress;
        /// <summary>
        /// Created in Awake, it must exist before OnDestroy, OnApplicationPause or
        /// OnApplicationFocus save through it.
        /// </summary>
        private AbstractDataStoreProvider _dataStoreProvider;

        /// <summary>
        /// These static flags are shared across instances and are not part of the GameProgress that
        /// gets saved.
        /// </summary>
        public static bool IsPaused = false;
        public static bool HasCameraPermissions = false;
        #endregion

        #region Unity Methods
        protected override void Awake()
        {
            base.Awake();
            _dataStoreProvider = new LocalDataStoreProvider();
            // Load yields a new GameProgress when no saved text exists.
            _gameProgress = _dataStoreProvider.Load();


            //  bypass multiple configs issue
            if (_gameProgress.CurrentLevelName == null || _gameProgress.CurrentLevelName == string.Empty)
                _gameProgress.ResetProgress();

            // Sound settings are applied only after the progress, and any reset of it, are in
            // place.
            SingletonMonoBehaviour<SoundProvider>.Instance.ToggleMusic(_gameProgress.MusicState);
            SingletonMonoBehaviour<SoundProvider>.Instance.ToggleFX(_gameProgress.SoundsState);
        }

        private void Start()
        {
        }

        private void Update()
        {
            // There is no state to run until the first SwitchState, so frames before it do no
            // work.
            if (_activeState != null)
                _activeState.Execute();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Progress is also written when the app pauses or loses focus, so more than one save
            // can happen on exit.
            _dataStoreProvider.Save(_gameProgress);
        }
        private void OnApplicationPause(bool pause)
        {
            if (pause)
                _dataStoreProvider.Save(_gameProgress);
        }
        private void OnApplicationFocus(bool focus)
        {
            if (!focus)
                _dataStoreProvider.Save(_gameProgress);
        }
        #endregion

        #region State Machine

        /// <summary> Switch state (State Machine) </summary>
        public void SwitchState(AbstractGameState state)
        {
            // Finish on the old state runs before Prepare on the new one, and Prepare runs before
            // any event, so handlers see the new state as ActiveState and already prepared.
            if (_activeState != null)
                    _activeState.Finish();

            _activeState = state;
            _activeState.Prepare();

            Debug.Log("Active State Changed To : " + ActiveState.ToString());


            // The type checks are separate ifs, so a state whose type passes more than one check
            // raises each matching event, and a state that passes none raises no event.
            if (ActiveState is PanningGameState)
                OnStateChangedToPanningEvent();


            if (ActiveState is SearchingGameState)
                OnStateChangedToSearchingEvent();



            if (ActiveState is LootGameState)
                OnStateChangedToLootEvent();


            if (ActiveState is WinterHereGameState)
                OnStateChangedToWinterHereEvent();


            if (ActiveState is MainMenuState)
                OnStateChangedToMainMenuEvent();


            if (ActiveState is SplashGameState)
                OnStateChangedToSplashEvent();

            if (ActiveState is CameraPermissionState)
                OnStateChangedToCameraPermissionEvent();


            if (ActiveState is GoldBarGameState)
                OnStateChangedToGoldBarFound();


            if (ActiveState is MoundClearedState)
                OnStateChangedToMoundCleared();


            if (ActiveState is MineClearedState)
                OnStateChangedToMineCleared();
        }
        #endregion

        #region Utils

        /// <summary> Clear All GameModel Stored Settings </summary>
        public void ClearSettings()
        {
            // Resets the progress object in place, and the next save writes it to disk.
            GameModel.Instance.Progress.ResetProgress();
            SingletonMonoBehaviour<Winter>.Instance.Clear();
            SingletonMonoBehaviour<Bonus>.Instance.Clear();
            Tutorial.ClearPrefs();
        }
        #endregion

        #region Properties
        /// <summary> Get universal game progress reference </summary>
        public GameProgress Progress { get { return _gameProgress; } }

        /// <summary> Get universal game balance data </summary>
        public GameBalanceData Balance { get { return _balance; } }

        /// <summary> Get mounds factory reference </summary>
        public MoundsFactory MoundFactory { get { return _moundsFactory; } }

        /// <summary> Get panning factory </summary>
        public PanningFactory PanningFactory { get { return _panningFactory; } }

        /// <summary> Get level factory </summary>
        public LevelsFactory LevelsFactory { get { return _levelsFactory; } }

        /// <summary> Returns active game state </summary>
        public AbstractGameState ActiveState { get { return _activeState; } }

        /// <summary> Returns active player ranking data </summary>
        public RankData PlayerRank
        {
            get
            {
                // The ranks are copied into a List so FindLast can return the last rank whose Name
                // equals Progress.Rank. For example, if entries 1 and 3 share the player's rank
                // name, entry 3 is returned. The fallback to ranks[0] needs Balance.Ranks to hold
                // at least one entry.
                var ranks = new System.Collections.Generic.List<RankData>(Balance.Ranks);
                RankData foundRank = ranks.FindLast(r => r.Name == Progress.Rank);

                #region Fail-safe
                // Return First Rank As Default Value
                if (foundRank == null)
                    foundRank = ranks[0];
                #endregion

                return foundRank;
            }
        }

        public bool IsGoldBarFound
        {
            get
            {
                bool isFound = false;

                // The scan goes on after a match and returns true if any collected loot has the Id
                // "Gold Bar". An empty list gives false.
                foreach(Loot l in Progress.MoundCollectedLoot)
                    if (l.Id == "Gold Bar")
                        isFound = true;

                return isFound;
            }
        }
        #endregion
    }
}
