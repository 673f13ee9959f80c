/*
 * Editor-created asset holding game-wide balance values: the splash duration, the tap count for
 * turning a mound into a pan, the list of ranks and the bonus codes. Code can only read these
 * values, except for the public BonusCodes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    /// <summary>
    /// Class containing information about the game balancing (logic)
    /// </summary>
	[CreateAssetMenu(fileName = "SO_GameBalanceData_00", menuName = "Data/GameBalanceData")]
	public class GameBalanceData : ScriptableObject
	{
		[SerializeField] private float _splashDurationInSeconds;
		[SerializeField] private int _tapsMoundToPanCount;
		[SerializeField] private RankData[] _ranks;
		public string[] BonusCodes;

		#region Properties
		public float SplashDurationInSeconds
		{
			get { return _splashDurationInSeconds; }
		}

		public int TapsMoundToPanCount
		{
			get { return _tapsMoundToPanCount; }
		}

		public IEnumerable<RankData> Ranks
		{
			get { return _ranks; }
		}
		#endregion
	}
}
