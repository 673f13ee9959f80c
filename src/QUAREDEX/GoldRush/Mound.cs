/*
 * Tracks one mound's pan and dig progress and raises shared static events as passes complete.
 */
using System;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
	[System.Serializable]
	public class Mound
	{
        #region Properties
	    /// <summary>
	    /// These are static, so every mound shares the same subscribers. The no-op default lets
	    /// invocation run without subscribers.
	    /// </summary>
	    public static event Action OnPanCompleteEvent = () => { };
	    public static event Action OnDugCompleteEvent = () => { };

	    [SerializeField] private int _currentPanCount;
	    [SerializeField] private int _currentDugCount;
	    [SerializeField] private int _panCount;
	    [SerializeField] private int _dugCount;

	    public Vector3 Position;
		#endregion

		public Mound(int panCount, int dugCount, Vector3 position)
		{
			_panCount = panCount;
			_dugCount = dugCount;

		    _currentDugCount = 0;
		    _currentPanCount = 0;

		    Position = position;
		}

        /// <summary>
        /// Despite its name, this counts a pan upward. On reaching PanCount it resets to zero and
        /// counts one dig, raising the dig event before the pan event once digs are complete. With
        /// panCount 3 and dugCount 2, call three raises only the pan event, and call six raises dig
        /// then pan. Later calls keep counting digs past the limit.
        /// </summary>
        public void ReducePanCount()
		{
			_currentPanCount++;
			if (IsPanComplete)
			{
				_currentPanCount = 0;
				_currentDugCount++;
				if (IsDugComplete)
				{
					OnDugCompleteEvent();
				}

                OnPanCompleteEvent();
			}
		}

        #region Finally properties
		public int PanCount
		{
			get { return _panCount; }
		}

		public int CurrentPanCount
		{
			get { return _currentPanCount; }
		}

		public int DugCount
		{
			get { return _dugCount; }
		}

		public int CurrentDugCount
		{
			get { return _currentDugCount; }
		}

		public bool IsPanComplete
		{
			get { return CurrentPanCount >= PanCount; }
		}

		public bool IsDugComplete
		{
			get { return CurrentDugCount >= DugCount; }
		}
		#endregion
	}
}
