/*
 * Editor-created asset identifying one kind of loot by Id, with a float range for the drop count.
 * LootDropChanceData refers to these assets by reference, and RankData looks its entries up by
 * them.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    /// <summary>
    /// Contains information about rewards and their rarity
    /// </summary>
	[CreateAssetMenuAttribute(fileName = "SO_LootData_01", menuName = "Data/LootData")]
	public class LootData : ScriptableObject
	{
		[SerializeField] private string _id;
		[SerializeField] private float _dropCountMin;
		[SerializeField] private float _dropCountMax;

		#region Properties

		public string Id
		{
			get { return _id; }
		}

		public float DropCountMin
		{
			get { return _dropCountMin; }
		}

		public float DropCountMax
		{
			get { return _dropCountMax; }
		}

		#endregion
	}
}
