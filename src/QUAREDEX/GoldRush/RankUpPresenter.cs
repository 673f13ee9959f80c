/*
 * Plays the rank-up screen. On start it fires the Animator trigger named by the player's current
 * rank, plays a sound and sends an analytics event carrying that rank. Its close button plays a
 * sound and raises OnClose.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace QUAREDEX.GoldRush
{
	public class RankUpPresenter : AbstractPresenter
	{
		public static event Action OnClose;

		#region Exposed fields
		[SerializeField]
		private Text _fullName;
		[SerializeField]
		private Text _contactNumber;
		[SerializeField]
		private Text _email;
		[SerializeField]
		private Button _sendButton;
		#endregion

		#region Unity methods
		private void Start()
		{
			// The rank string is used directly as the trigger name, so each rank needs a matching
			// trigger in the Animator.
			GetComponent<Animator>().SetTrigger(SingletonMonoBehaviour<GameModel>.Instance.Progress.Rank);
			SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.RankedUp);
			SingletonMonoBehaviour<GAv4Wrapper>.Instance.SendGAEvent(GABaseEvent.EventType.RankUp, 0, SingletonMonoBehaviour<GameModel>.Instance.Progress.Rank);
		}
		#endregion

		#region Callbacks
		public void CloseButtonClicked()
		{
			SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.ButtonClosing);
			if (OnClose != null)
			{
				OnClose();
			}
		}
		#endregion
	}
}
