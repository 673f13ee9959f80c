/*
 * Editor-created asset describing one level: name lists, the bonus flag, winter timing, the mound
 * count range, mound spawn settings, loot drop chances and experience rewards. Most values sit
 * behind read-only properties. The nested MoundData and ExperienceData are plain serializable
 * groups edited inline on the asset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    /// <summary>
    /// Object holding information about level
    /// </summary>
	[CreateAssetMenuAttribute(fileName = "SO_LevelData_00", menuName = "Data/LevelData")]
	public class LevelData : ScriptableObject
	{
		[SerializeField]
		private string[] _namesPool;

		[SerializeField]
		private string[] _nameList1;
		[SerializeField]
		private string[] _nameList2;
		[SerializeField]
		private string[] _nameList3;

		[SerializeField] private bool _isBonus;
		[SerializeField] private int _winterIsComingTime;
		[SerializeField] private int _winterDurationInSeconds;

		public int MinMoundsAmount;
		public int MaxMoundsAMount;

		[SerializeField] private MoundData _mound;
		[SerializeField] private LootDropChanceData[] _lootDrop;
		[SerializeField] private ExperienceData _experience;

		#region Properties

		/// <summary>
		/// Builds a name by drawing one entry at random from each of the three lists and joining
		/// them with single spaces. Lists of sizes 2, 3 and 4 give 24 possible names. An empty list
		/// makes the indexing throw.
		/// </summary>
		public string RandomName
		{
			get
			{
				// Random.Range with int arguments excludes the upper bound, so every drawn index
				// falls inside the array.
				string n1 = _nameList1[Random.Range(0, _nameList1.Length)];
				string n2 = _nameList2[Random.Range(0, _nameList2.Length)];
				string n3 = _nameList3[Random.Range(0, _nameList3.Length)];

				return string.Format("{0} {1} {2}", n1, n2, n3);
			}
		}

		/// <summary>
		/// Exposes the serialized array itself, so edits through it change the asset's data.
		/// RandomName does not draw from this pool.
		/// </summary>
		public string[] NamesPool
		{
			get { return _namesPool; }
		}


        /// <summary>
        /// Is this level a bonus level.
        /// </summary>
        public bool IsBonus
	    {
	        get { return _isBonus; }
	    }

	    public int WinterIsComingTime
	    {
	        get { return _winterIsComingTime; }
	    }

	    public int WinterDurationInSeconds
	    {
	        get { return _winterDurationInSeconds; }
	    }

	    public MoundData Mound
	    {
	        get { return _mound; }
	    }

        /// <summary>
        /// Tells about chances to drop some sort of loot
        /// </summary>
        public IEnumerable<LootDropChanceData> LootDrop
		{
			get { return _lootDrop; }
		}

		public ExperienceData Experience
		{
			get { return _experience; }
		}
        #endregion

        /// <summary>
        /// Per-level mound tuning: the prototype to spawn, the dig and pan counts, and the spawn
        /// height, threshold, player offset and maximum distance.
        /// </summary>
        [System.Serializable]
        public class MoundData
	    {
	        [SerializeField] private GameObject _prototype;
	        [SerializeField] private int _dugCount;
	        [SerializeField] private int _panCount;
	        [SerializeField] private float _spawnHeight;
	        [SerializeField] private float _spawnHeightThresthold;
	        [SerializeField] private float _spawnPlayerOffset;
	        [SerializeField] private float _spawnMaxDistance;

	        public GameObject Prototype
	        {
	            get { return _prototype; }
	        }
            
            public int DugCount
	        {
	            get { return _dugCount; }
	        }
            
            public int PanCount
	        {
	            get { return _panCount; }
	        }
            
            public float SpawnHeight
	        {
	            get { return _spawnHeight; }
	        }
            
            public float SpawnHeightThrethold
	        {
	            get { return _spawnHeightThresthold; }
	        }
            
            public float SpawnPlayerOffset
	        {
	            get { return _spawnPlayerOffset; }
	        }
            
            public float SpawnMaxDistance
	        {
	            get { return _spawnMaxDistance; }
	        }
	    }

	    /// <summary>
	    /// Experience amounts grouped under gold, gold bar and dug mound.
	    /// </summary>
	    [System.Serializable]
		public class ExperienceData
		{
			[SerializeField]
			private int _gold;
			[SerializeField]
			private int _goldBar;
			[SerializeField]
			private int _moundDug;

			public int Gold
			{
				get { return _gold; }
			}

			public int GoldBar
			{
				get { return _goldBar; }
			}

			public int MoundDug
			{
				get { return _moundDug; }
			}
    
        }
	}
}
