/*
 * Serializable pairing of one LootData asset with its drop chance, gold amount range and drop
 * count multiplier. Arrays of it sit on LevelData and RankData. The gold range stays as public
 * fields.
 */
using System;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
	[System.Serializable]
	public class LootDropChanceData
	{
	    [SerializeField] private LootData _lootData;
        [SerializeField] private float _dropChance;
		public float MinGoldAmount;
		public float MaxGoldAmount;
        [SerializeField] private float _dropCountMultiplier;

		#region Properties
		public LootData Data
		{
			get { return _lootData; }
		}

		public float DropChance
		{
			get { return _dropChance; }
		}

		public float DropCountMultiplier
		{
			get { return _dropCountMultiplier; }
		}
		#endregion
	}
	
}
