/*
 * Chooses which LevelData is active and switches between the searching and panning location
 * objects. Start picks the level from saved progress. The Build methods reset level progress and
 * must run after Start, because they use the progress it stores.
 */
using QUAREDEX.GoldRush;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    public class LevelsFactory : MonoBehaviour
    {
        public LevelData ActiveLevel { get; private set; }

        [SerializeField]
        private LevelData _levelData;
        [SerializeField]
        private LevelData _bonusLevelData;
        [SerializeField]
        private LevelData _tutorialLevelData;

        [SerializeField] private GameObject _searchingLocation;
        [SerializeField] private GameObject _panningLocation;

        private GameProgress _progress;

        private AbstractCameraHandler _gyroNavigationHandler;
        private AbstractCameraHandler _gyroShakeHandler;

        /// <summary>
        /// Both locations are hidden before any frame, until one of the switch methods shows one.
        /// </summary>
        private void Awake()
        {
            HideAllLocations();
        }

        private void Start()
        {
            _progress = GameModel.Instance.Progress;

            if (_progress.IsActiveLevelBonus)
            {
                ActiveLevel = _bonusLevelData;
            }
            else
            {
                ActiveLevel = _levelData;

                // With no saved level name, or a name containing "TUTORIAL", the tutorial level is
                // chosen.
                if (_progress.CurrentLevelName == null
                    || _progress.CurrentLevelName.Contains("TUTORIAL"))
                {
                    ActiveLevel = _tutorialLevelData;
                }
            }
        }

        public void BuildTutorial()
        {
            ActiveLevel = _tutorialLevelData;
            // Resets progress with one of the level's random names, the bonus flag, and a random
            // mound count from the level's min–max range.
            _progress.ResetLevelProgress(ActiveLevel.RandomName, false, UnityEngine.Random.Range(ActiveLevel.MinMoundsAmount, ActiveLevel.MaxMoundsAMount));
        }

        public void BuildLevel()
        {
            ActiveLevel = _levelData;
            _progress.ResetLevelProgress(ActiveLevel.RandomName, false, UnityEngine.Random.Range(ActiveLevel.MinMoundsAmount, ActiveLevel.MaxMoundsAMount));
            // Only a regular level starts the Winter mining counter.
            Winter.Instance.StartMiningCounter();
        }

        public void BuildBonusLevel()
        {
            ActiveLevel = _bonusLevelData;
            _progress.ResetLevelProgress(ActiveLevel.RandomName, true, UnityEngine.Random.Range(ActiveLevel.MinMoundsAmount, ActiveLevel.MaxMoundsAMount));
        }

        /// <summary>
        /// Changes the active level and the bonus flag without resetting level progress.
        /// </summary>
        public void SwitchLevel(bool isBonus)
        {
            ActiveLevel = isBonus ? _bonusLevelData : _levelData;
            GameModel.Instance.Progress.IsActiveLevelBonus = isBonus;
        }

        public void SwitchToSearchingLocation()
        {
            // One location is hidden before the other is shown, so the two are never both active
            // here.
            _panningLocation.SetActive(false);
            _searchingLocation.SetActive(true);
        }

        public void SwitchToPanningLocation()
        {
            _searchingLocation.SetActive(false);
            _panningLocation.SetActive(true);
        }

        public void HideAllLocations()
        {
            _searchingLocation.SetActive(false);
            _panningLocation.SetActive(false);
        }
    }
}
