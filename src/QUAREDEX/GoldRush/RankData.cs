/*
 * Editor-created asset for one rank: its name, the experience needed to rank up, the price to skip
 * winter, loot multipliers and its own loot drop table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    /// <summary>
    /// Class containing data about a rank
    /// </summary>
    [CreateAssetMenuAttribute(fileName = "SO_RankData_00", menuName = "Data/RankData")]
    public class RankData : ScriptableObject
    {
        [SerializeField] private string _name;
        public float LootExperienceFactor;
        [SerializeField] private int _rankUpExperience;
        public int PriceToSkipWinter;
        public float LootCountMultiplier;
        public float LootChanceMultiplier;

        [SerializeField] private LootDropChanceData[] _lootDrop;

        #region Properties
        public string Name
        {
            get { return _name; }
        }

        public int RankUpExperience
        {
            get { return _rankUpExperience; }
        }

        public IEnumerable<LootDropChanceData> LootDrop
        {
            get { return _lootDrop; }
        }

        #endregion

        [SerializeField]
        private Dictionary<LootData, float> LootDataProbability;

        /// <summary>
        /// Matches entries by LootData reference and returns the last match, so a later duplicate
        /// entry overrides an earlier one. With no match it returns null.
        /// </summary>
        public LootDropChanceData GetLootDropData(LootData ld)
        {
            return Array.FindLast<LootDropChanceData>(_lootDrop, (l) => l.Data == ld);
        }
    }
}
