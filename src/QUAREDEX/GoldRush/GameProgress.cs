/*
 * Holds a player's saved progress for a gold-digging game: rank, experience, gold, gold bars,
 * mounds dug, winter timers, audio and camera settings, and the loot of the current mound and
 * level. Most property setters store the value and then raise a matching change event. Some
 * setters also push the value to singletons, such as the sound provider or the leaderboard.
 * ResetProgress sets whole-game defaults, and ResetLevelProgress starts each level by moving the
 * current level and gold into the "previous" fields. Rank is derived from experience against the
 * balance rank list only when CalculateRankByExperience is called.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
	[Serializable]
    public class GameProgress
    {
        /// <summary>
        /// Each event starts with an empty delegate, so the setters invoke it without a null check.
        /// </summary>
        public event Action OnRankChangedEvent = delegate {};

		public event Action OnExperienceChangedEvent = delegate {};

		public event Action OnGoldChangedEvent = delegate {};
		
		public event Action OnGoldBarsChangedEvent = delegate {};

		public event Action OnMoundsDugChangedEvent = delegate {};

        public event Action OnWinterIsComingTimeChangedEvent = delegate {};
		
        public event Action OnMusicStateChangedEvent = delegate {}; 

		public event Action OnSoundsStateChangedEvent = delegate {}; 

		public event Action OnCameraPermissionsStateChangedEvent = delegate {};

        public event Action OnSelectedMoundChangedEvent = delegate {};

		public event Action OnCollectedLootChangedEvent = delegate {}; 

		
		[SerializeField] private string _rank;
		[SerializeField] private float _experience;
		
		[SerializeField] public bool IsLevelActivated;
		[SerializeField] public string CurrentLevelName;
		[SerializeField] public string PreviousLevelName;
        [SerializeField] public int CurrentMineGoldGained;
        [SerializeField] public int PreviousMineGoldGained;
		[SerializeField] private int _gold;
		[SerializeField] private int _goldBars;
		[SerializeField] private int _moundsDug;
        [SerializeField] private int _winterIsComingTime;
        [SerializeField] private int _winterHereTime;

		[SerializeField] private bool _musicState;
		[SerializeField] private bool _soundsState;
		[SerializeField] private bool _cameraPermissionsState;
		[SerializeField] private bool _isActiveLevelBonus;

		[SerializeField] private Mound _selectedMound;
		/// <summary>
		/// IsMoundLootEmpty casts this to List&lt;Loot&gt;, so any non-null value assigned must be
		/// a List&lt;Loot&gt; or that property throws.
		/// </summary>
		[SerializeField] private IEnumerable<Loot> _moundCollectedLoot;
		[SerializeField] private List<Loot> _levelCollectedLoot;

		[SerializeField] public List<string> UsedBonusCodes;

		/// <summary>
		/// Set per level by ResetLevelProgress and compared against MoundsDug in IsMineComplete.
		/// </summary>
		public int MoundsDugMax;


        public GameProgress()
        {
        }

        ~GameProgress()
        {
		}

		/// <summary>
		/// Writes fields directly, so no change events fire and the sound provider is not toggled.
		/// Level names, mine gold, mound loot and IsLevelActivated are left as they were.
		/// </summary>
		public void ResetProgress()
		{
			_rank = "GREENHORN";
			_experience = 0;
			_gold = 0;
			_goldBars = 0;
			_moundsDug = 0;
			_winterHereTime = 0;
            _winterIsComingTime = 0;
			_selectedMound = null;
			_cameraPermissionsState = false;
			_musicState = true;
			_soundsState = true;
            _levelCollectedLoot = new List<Loot>();
            UsedBonusCodes = new List<string>();
		}

		/// <summary>
		/// The previous values are copied before the current ones are overwritten. MoundsDug and
		/// MoundCollectedLoot go through their setters, so their events fire. The selected mound is
		/// cleared on the field, so no extra mound is counted and no selection event fires.
		/// </summary>
		public void ResetLevelProgress(string newLevelName, bool isBonus, int moundsDugMax)
		{
			PreviousLevelName = CurrentLevelName;
            CurrentLevelName = newLevelName;
            PreviousMineGoldGained = CurrentMineGoldGained;
            CurrentMineGoldGained = 0;
            _levelCollectedLoot = new List<Loot>();
            MoundsDug = 0;
            MoundCollectedLoot = null;
			MoundsDugMax = moundsDugMax;
			_selectedMound = null;
			_isActiveLevelBonus = isBonus;
			IsLevelActivated = false;
		}

		public string Rank 
		{
			get 
			{ 
				return _rank; 
			} 
			private set 
			{ 
				_rank = value;
				OnRankChangedEvent();
			}
		}

		public float Experience 
		{
			get 
			{ 
				return _experience; 
			} 
			private set 
			{ 
				_experience = value;
				OnExperienceChangedEvent();
			}
		}

		/// <summary>
		/// With no rank stored, this first falls back to the first rank in the balance list, which
		/// raises OnRankChangedEvent. It returns null if no rank has the stored name.
		/// </summary>
		public RankData CurrentRankData
		{
			get
			{
				if(Rank == null)
				{
					Rank = SingletonMonoBehaviour<GameModel>.Instance.Balance.Ranks.First().Name;
				}
				return SingletonMonoBehaviour<GameModel>.Instance.Balance.Ranks.SingleOrDefault(x => x.Name == Rank);
			}
		}

		/// <summary>
		/// Experience earned within the current rank. Example: experience 150 with a rank threshold
		/// of 100 gives 50.
		/// </summary>
		public float CurrentXPForRank
		{
			get
			{
				return _experience - CurrentRankData.RankUpExperience;
			}
		}

		/// <summary>
		/// Returns the threshold of the first rank in list order that sits above the current one.
		/// At the top rank it returns the current threshold. Example: thresholds 0, 100, 250 and
		/// current 100 give 250.
		/// </summary>
		public int MaxXPForRank
		{
			get
			{
				var rank_balance = CurrentRankData;
				var ranks = new List<RankData>(SingletonMonoBehaviour<GameModel>.Instance.Balance.Ranks);
				for(int i = 0; i < ranks.Count; i++)
				{
					if(ranks[i].RankUpExperience > rank_balance.RankUpExperience)
					{
						rank_balance = ranks[i];
						break;
					}
				}
				return rank_balance.RankUpExperience;
			}
		}

		public int Gold 
		{
			get 
			{ 
				return _gold; 
			} 
			set 
			{ 
                // The difference is negative when gold is spent, which lowers
                // CurrentMineGoldGained and experience too. Example: 40 to 55 adds 15 to the
                // mine's gain and 15 times the rank factor to experience. Experience is written to
                // the field, so its event is not raised and rank is not recalculated here.
                int difference = value - _gold;
                CurrentMineGoldGained += difference;
				_experience += difference * SingletonMonoBehaviour<GameModel>.Instance.PlayerRank.LootExperienceFactor;
				_gold = value;
                // The leaderboard receives the new total, not the difference.
                SingletonMonoBehaviour<LeaderboardProvider>.Instance.ReportScore(_gold);
				OnGoldChangedEvent();
			}
		}

		public int GoldBars 
		{
			get 
			{ 
				return _goldBars; 
			} 
			set 
			{ 
				_goldBars = value;
				OnGoldBarsChangedEvent();
			}
		}

		public int MoundsDug 
		{
			get 
			{ 
				return _moundsDug; 
			} 
			set 
			{ 
				_moundsDug = value;
				OnMoundsDugChangedEvent();
			}
		}

        public int WinterIsComingTime
        {
            get
            {
                return _winterIsComingTime;
            }
            set
            {
                _winterIsComingTime = value;
                OnWinterIsComingTimeChangedEvent();
            }
        }

        public int WinterHereTime
        {
            get
            {
                return _winterHereTime;
            }
            set
            {
                // Unlike the other timer, this setter raises no event.
                _winterHereTime = value;
            }
        }

		public bool MusicState
		{
			get
			{
				return _musicState;
			}
			set
			{
				_musicState = value;
				SingletonMonoBehaviour<SoundProvider>.Instance.ToggleMusic(value);
				OnMusicStateChangedEvent();
			}
		}

		public bool SoundsState
		{
			get
			{
				return _soundsState;
			}
			set
			{
				_soundsState = value;
				SingletonMonoBehaviour<SoundProvider>.Instance.ToggleFX(value);
				OnSoundsStateChangedEvent();
			}
		}
		
		public bool CameraPermissionsState
		{
			get
			{
				return _cameraPermissionsState;
			}
			set
			{
				_cameraPermissionsState = value;
				OnCameraPermissionsStateChangedEvent();
			}
		}

		public bool IsActiveLevelBonus
		{
			get
			{
				return _isActiveLevelBonus;
			}
			set
			{
				_isActiveLevelBonus = value;
			}
		}

		public bool IsActiveLevelTutorial
		{
			get
			{
				// Case-sensitive substring test; it needs CurrentLevelName to be set, for example
				// by ResetLevelProgress.
				return CurrentLevelName.Contains("TUTORIAL");
			}
		}

		public Mound SelectedMound
		{
			get
			{
				return _selectedMound;
			}
			set
			{
				// Replacing a selected mound counts it as dug, including when it is replaced with
				// null. Selecting from nothing counts nothing.
				if(_selectedMound != null)
				{
					MoundsDug++;
				}
				_selectedMound = value;
				OnSelectedMoundChangedEvent();
			}
		}

		public IEnumerable<Loot> MoundCollectedLoot
		{
			get
			{
				return _moundCollectedLoot;
			}
			set
			{
				_moundCollectedLoot = value;
				OnCollectedLootChangedEvent();
			}
		}

		public bool IsMoundLootEmpty
		{
			get
			{
				if(_moundCollectedLoot == null || ((List<Loot>)_moundCollectedLoot).Count == 0)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Example: with MoundsDugMax 5, this is true only while MoundsDug is exactly 4.
		/// </summary>
		public bool IsMineComplete
		{
			get
			{
				// NOTE: Since we do this calculation before progressing the _moundsDug value (inside catching or buy setters), we need to +1
				if(MoundsDug + 1 == MoundsDugMax)
				{
					return true;
				}
				return false;
			}
		}

		public IEnumerable<Loot> LevelCollectedLoot
		{
			get
			{
				return _levelCollectedLoot;
			}
		}

		public void MoveMoundLootToLevelLoot()
		{
			// Appends without clearing the mound loot. It needs MoundCollectedLoot to be non-null,
			// and the level list to have been created by one of the reset methods.
			_levelCollectedLoot.AddRange(MoundCollectedLoot);
		}

		/// <summary>
		/// Each of these helpers adds the active level's configured amount through the private
		/// setter, so OnExperienceChangedEvent fires.
		/// </summary>
		private void GainExperienceForGold()
		{
			Experience += SingletonMonoBehaviour<GameModel>.Instance.LevelsFactory.ActiveLevel.Experience.Gold;
		}

		private void GainExperienceForGoldBar()
		{
			Experience += SingletonMonoBehaviour<GameModel>.Instance.LevelsFactory.ActiveLevel.Experience.GoldBar;
		}

		private void GainExperienceForMoundDug()
		{
			Experience += SingletonMonoBehaviour<GameModel>.Instance.LevelsFactory.ActiveLevel.Experience.MoundDug;
		}

		/// <summary>
		/// Returns true only when the rank changed. A missing rank is set to the first one and
		/// returns false without checking experience. The stored rank must match a listed name for
		/// the threshold comparison below.
		/// </summary>
		public bool CalculateRankByExperience()
		{
			GameBalanceData _balance = SingletonMonoBehaviour<GameModel>.Instance.Balance;

			if(Rank == null)
			{
				Rank = SingletonMonoBehaviour<GameModel>.Instance.Balance.Ranks.First().Name;
				return false;
			}
			
			RankData currentRankData = _balance.Ranks.SingleOrDefault(r => r.Name == Rank);
			// Strict less-than, so experience equal to a threshold does not rank up. Example: the
			// next rank at 100 is reached at 101, not 100. Past several thresholds, the highest wins.
			RankData rankData = _balance.Ranks.Where(r => r.RankUpExperience < Experience && r.RankUpExperience > currentRankData.RankUpExperience).OrderBy(r => r.RankUpExperience).LastOrDefault();

			// Candidates all lie above the current threshold, so rank only ever moves up here.
			if(rankData != null && currentRankData != rankData)
			{
				Rank = rankData.Name;
				return true;
			}
			return false;
		}
        
	}
}
