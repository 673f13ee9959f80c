/*
 * Shows and flips the music and sound settings held in the shared game progress. Awake reports the
 * screen to analytics, caches the progress object and writes the ON/OFF labels. Each toggle
 * inverts its flag and relabels it, and close raises OnCloseClickedEvent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace QUAREDEX.GoldRush
{
	public class SettingsPresenter : AbstractPresenter
	{
		#region Events
		/// <summary>
		/// Starts with an empty handler so OnCloseClicked can invoke it without a null check.
		/// </summary>
		public static event Action OnCloseClickedEvent = () => { };
		#endregion

		#region Exposed fields
		[SerializeField]
		private Text _musicToggleText;
		[SerializeField]
		private Text _soundsToggleText;
		#endregion

		#region Non-exposed fields
		private GameProgress _progress;
		#endregion

		#region Unity methods
		protected override void Awake()
		{
			base.Awake();

			// Sent from Awake, so the screen and event are reported once each time the presenter
			// is created.
			SingletonMonoBehaviour<GAv4Wrapper>.Instance.SendGAScreen(EventScreen.Settings);
			SingletonMonoBehaviour<GAv4Wrapper>.Instance.SendGAEvent(GABaseEvent.EventType.Settings, 0, string.Empty);

			_progress = SingletonMonoBehaviour<GameModel>.Instance.Progress;

			ConfigureToggles();
		}
		#endregion

		#region Methods
		private void ConfigureToggles()
		{
			_musicToggleText.text = (_progress.MusicState) ? "ON" : "OFF";
			_soundsToggleText.text = (_progress.SoundsState) ? "ON" : "OFF";
		}
		#endregion

		#region Callbacks
		public void OnMusicToggleClicked()
		{
			SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.ButtonToogleSettings);
			_progress.MusicState = !_progress.MusicState;
			_musicToggleText.text = (_progress.MusicState) ? "ON" : "OFF";
		}

		public void OnSoundsToggleClicked()
		{
			_progress.SoundsState = !_progress.SoundsState;
			_soundsToggleText.text = (_progress.SoundsState) ? "ON" : "OFF";
			SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.ButtonToogleSettings);
		}

		public void OnCloseClicked()
		{
			SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.ButtonClosing);
			OnCloseClickedEvent();
		}
		#endregion
	}
}
