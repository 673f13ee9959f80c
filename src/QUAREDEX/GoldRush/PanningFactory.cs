using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    /// <summary> Spawn and destroy panning level views </summary>
    public class PanningFactory : MonoBehaviour
    {
        #region Consts

        /// <summary> The amount of time that takes for pebble layer to change it's position </summary>
        private const float PEBBLE_LAYERS_ANIMATE_DELAY = 0.10f;

        /// <summary> Min drop chance factor of loot item (e.g. 0f = 0%, 0.5f = 50%, 1f = 100%) </summary>
        private const float DROP_LOOT_MIN_CHANCE = 0f;

        /// <summary> Max drop chance factor of loot item (e.g. 0f = 0%, 0.5f = 50%, 1f = 100%) </summary>
        private const float DROP_LOOT_MAX_CHANCE = 1f;
        #endregion

        #region Fields
        /// <summary> Link between LootData and Loot Prototype. </summary>
        [SerializeField]
        private LootViewAssignedData[] _assignedLootData;

        /// <summary> Where to spawn gold </summary>
        [SerializeField]
        private Transform _spawnLootRoot;

        /// <summary> Spawn range of loot around spawn anchor </summary>
        [SerializeField]
        private float _lootSpawnRange;

        /// <summary> Reference to panning progress on panning screen </summary>
        [SerializeField]
        private PanningProgressWorldCanvas _panningProgress;

        /// <summary> Panning controllers which can animate themselves based on given level </summary>
        private AbstractMassPanningController[] _massPanningControllers;

        /// <summary> Current game level data </summary>
        private LevelData _level;

        /// <summary> Panning mound data </summary>
        private Mound _assignedMound;

        /// <summary> Spawned loot on mound's surface </summary>
        private List<Loot> _spawnedLoot;
        #endregion

        #region Unity Methods
        /// <summary>
        /// Passing true also collects controllers on inactive children.
        /// </summary>
        private void Awake()
        {
            // Load Dependent Objects
            _massPanningControllers = GetComponentsInChildren<AbstractMassPanningController>(true);
        }

        /// <summary>
        /// Runs every frame once enabled; a null _assignedMound here, before AssignMound or after
        /// UnassignMound, throws in AnimatePebbleLayers.
        /// </summary>
        private void Update()
        {
            AnimatePebbleLayers();
        }
        #endregion

        #region Methods
        /// <summary> Spawn panning level on a given mound data </summary>
        public void AssignMound(Mound mound)
        {
            // The level is read once per assignment, so loot rolls use the level that was active
            // when the mound was assigned.
            _level = GameModel.Instance.LevelsFactory.ActiveLevel;
            _assignedMound = mound;

            // Subscribe For Panning Level End
            Mound.OnPanCompleteEvent += DispatchPlayerLoot;

            // Spawn Loot
            SpawnLoot();

            // Reset Panning Fill
            _panningProgress.Reset();
        }

        /// <summary> Animate mass shake </summary>
        public void ShakeMass()
        {
            foreach (var mpc in _massPanningControllers)
                mpc.Shake();
        }

        /// <summary> Clear assigned mound data and spawned prototypes </summary>
        public void UnassignMound()
        {
            // The handler is removed before the final dispatch, so loot is pushed to progress once
            // here whether or not the pan-complete event fired.
            _assignedMound = null;
            Mound.OnPanCompleteEvent -= DispatchPlayerLoot;
            
            // Writes the current loot list into progress even when panning was left unfinished.
            DispatchPlayerLoot();

            // Remove Loot Objects
            foreach (Transform lootTransform in _spawnLootRoot)
                Destroy(lootTransform.gameObject);
        }

        /// <summary> Spawn loot on the panning surface </summary>
        private void SpawnLoot()
        {
            // A fresh list per assignment, so loot from the previous mound is never carried over.
            _spawnedLoot = new List<Loot>();

            // Spawn Loot For All Assigned Data
            foreach (var lootDropData in _level.LootDrop)
                if(CalculateDropChance(lootDropData))
                {
                    LootPanningView instantiatedView = InstantiateLootView(GetViewPrototypeByLootData(lootDropData.Data));

                    // Randomise Position
                    instantiatedView = RandomizeLootPosition(instantiatedView);

                    // Assign Mound Loot Data
                    instantiatedView.TargetLoot = new Loot(lootDropData.Data.Id, CalculateDropCount(lootDropData));

                    // Append To Loot List
                    _spawnedLoot.Add(instantiatedView.TargetLoot);

                    // Activate Spawned Loot
                    instantiatedView.gameObject.SetActive(true);

                    // Id and Count are joined with no separator, so "Gold" and 3 log as "Gold3".
                    Debug.Log(instantiatedView.TargetLoot.Id + instantiatedView.TargetLoot.Count);
                }
        }

        /// <summary> Instaniate loot view from prototype </summary>
        private LootPanningView InstantiateLootView(GameObject prototype)
        {
            GameObject instantiatedObject = Instantiate(prototype);
            instantiatedObject.transform.SetParent(_spawnLootRoot);

            // Zeroing the local position right after parenting; RandomizeLootPosition then
            // overrides X and Z.
            instantiatedObject.transform.localPosition = Vector3.zero;

            return instantiatedObject.GetComponent<LootPanningView>();
        }

        /// <summary> Spawns view in random place in sqare area based on given range </summary>
        private LootPanningView RandomizeLootPosition(LootPanningView view)
        {
            // Square area on the local XZ plane with side 2 * _lootSpawnRange; Y stays 0.
            view.transform.localPosition = new Vector3(UnityEngine.Random.Range(-_lootSpawnRange, _lootSpawnRange), 0, UnityEngine.Random.Range(-_lootSpawnRange, _lootSpawnRange));
            return view;
        }

        /// <returns> True if loot should be spawned in panning level </returns>
        private bool CalculateDropChance(LootDropChanceData levelLootData)
        {
            // Rank multipliers apply only outside bonus levels. For example, base 0.5 times rank
            // 1.2 times a per-loot 0.5 gives 0.3, a 30% drop.
            float dropChance = levelLootData.DropChance;
            RankData playerRank = GameModel.Instance.PlayerRank;

            // Base Loot Drop Chance Modificators Apply Outside Bonus Levels
            if (!GameModel.Instance.Progress.IsActiveLevelBonus)
                dropChance *= playerRank.LootChanceMultiplier;

            // Try To Find Loot Match In Player Rank
            LootDropChanceData rankData = playerRank.GetLootDropData(levelLootData.Data);
            if (rankData != null && !GameModel.Instance.Progress.IsActiveLevelBonus)
                dropChance *= rankData.DropChance;

            // A chance of 1 or more always drops, and 0 or less never drops.
            return UnityEngine.Random.Range(DROP_LOOT_MIN_CHANCE, DROP_LOOT_MAX_CHANCE) < dropChance;
        }

        /// <summary> Gemstones amount is generated based on level drop chance data </summary>
        private int CalculateDropCount(LootDropChanceData levelLootData)
        {
            // The float overload of Random.Range includes both ends.
            float dropAmount = UnityEngine.Random.Range(levelLootData.MinGoldAmount, levelLootData.MaxGoldAmount);

            #region Modificators
            float lootMultiply = GameModel.Instance.PlayerRank.LootCountMultiplier;
            dropAmount *= lootMultiply;
            #endregion

            // Truncation toward zero, so 2.9 after the multiplier gives 2, and a result below 1
            // gives a count of 0.
            return (int)dropAmount;
        }

        /// <summary> Allows mound model to dispatch its loot to player </summary>
        private void DispatchPlayerLoot()
        {
            // Shares the list instance itself, so later changes to _spawnedLoot show up in
            // progress.
            GameModel.Instance.Progress.MoundCollectedLoot = _spawnedLoot;
        }

        /// <summary>
        /// Find loot prototype reference in bind list
        /// Create temporary loot prototype if didn't found any
        /// </summary>
        private GameObject GetViewPrototypeByLootData(LootData ld)
        {
            // Try To Find Reference In List
            LootViewAssignedData assignedData = Array.FindLast(_assignedLootData, l => l.AssignedLootData == ld);

            // Returns Found Reference
            if (assignedData != null)
                return assignedData.Prototype;

            // Create & Return Temporary Cube
            var fallbackCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            // The fallback cube gets LootPanningView, so the GetComponent call in
            // InstantiateLootView still succeeds.
            fallbackCube.AddComponent<LootPanningView>();
            fallbackCube.AddComponent<Rigidbody>(); // Physics !
            // The cube is created live in the scene and then used as a prototype, so it stays
            // behind as an extra object.
            return fallbackCube;
        }

        /// <summary> Update pebble layer animation </summary>
        private void AnimatePebbleLayers()
        {
            // Every controller gets the same pan progress, the current count out of the total.
            foreach (var mpc in _massPanningControllers)
                mpc.SetLevel(_assignedMound.CurrentPanCount, _assignedMound.PanCount);
        }
        #endregion

        #region Nested Classes

        /// <summary> Link between model & view </summary>
        [Serializable]
        private class LootViewAssignedData
        {
            [SerializeField]
            private GameObject _prototype;

            [SerializeField]
            private LootData _assignedLootData;

            public GameObject Prototype { get { return _prototype; } }
            public LootData AssignedLootData { get { return _assignedLootData; } }
        }
        #endregion
    }
}
