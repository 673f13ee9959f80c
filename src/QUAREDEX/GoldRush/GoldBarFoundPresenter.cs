/*
 * Runs the contact form shown when a gold bar is found. On start it adds the bar to progress,
 * plays a sound and disables sending. Each field validator sets its flag, shows the matching error
 * message and recomputes the send button, which needs all four flags including the age toggle.
 * Submitting logs an analytics event and raises OnFormSubmit with name, phone and email; closing
 * raises OnClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace QUAREDEX.GoldRush
{
	/// <summary>
	/// Pairs an error type with the message object shown for it, filled in through the inspector
	/// list _messages.
	/// </summary>
	[Serializable]
	class ErrorData
	{
		public ErrorType type;
		public GameObject message;
	}

	public class GoldBarFoundPresenter : AbstractPresenter
	{
		public static event Action<string, string, string> OnFormSubmit;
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
		[SerializeField]
		private Toggle _ageToggle;
		[SerializeField]
		private List<ErrorData> _messages;
		#endregion

		#region Non/exposed fields
		/// <summary>
		/// All flags start false, so the button stays disabled until every field has passed
		/// validation and the age box is ticked.
		/// </summary>
		private bool _isAgeValid = false;
		private bool _isNameValid = false;
		private bool _isPhoneValid = false;
		private bool _isEmailValid = false;
		#endregion

		#region Unity methods
		private void Start()
		{
			_sendButton.interactable = false;

			SingletonMonoBehaviour<GameModel>.Instance.Progress.GoldBars++;
			SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.FoundGoldBar);
		}
		#endregion

		#region Callbacks
		public void SubmitForm()
		{
			SingletonMonoBehaviour<GAv4Wrapper>.Instance.SendGAEvent(GABaseEvent.EventType.Competition, 0, string.Empty);

			SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.ButtonClick);
			if (OnFormSubmit != null)
			{
				OnFormSubmit(_fullName.text, _contactNumber.text, _email.text);
			}
		}

		public void CloseButtonClicked()
		{
			SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.ButtonClosing);
			if (OnClose != null)
			{
				OnClose();
			}
		}

		/// <summary>
		/// ShowError hides every other message, so after this run only the last failing check's
		/// message stays visible. Checks run as email, phone, name, so a name error wins over a
		/// phone error, which wins over an email error.
		/// </summary>
		public void ValidateAll()
		{
			ClearErrorCodes();

			ValidateEmail();
			ValidatePhone();
			ValidateName();
		}

		public void ValidateName()
		{
			// The trimmed length must be more than 2: "Al" fails and "Ann" passes.
			_isNameValid = _fullName.text.Trim().Length > 2 ? true : false;
			if (!_isNameValid)
			{
				ShowError(ErrorType.WRONG_NAME);
			}

			UpdateButton();
		}

		public void ValidatePhone()
		{
			// Valid only when every character is a digit and there are at least 9 of them:
			// "123456789" passes, while "+12345678" fails on the plus sign.
			_isPhoneValid = _contactNumber.text.Any(ch => ch < '0' || ch > '9') || _contactNumber.text.Length < 9 ? false : true;
			if (!_isPhoneValid)
			{
				ShowError(ErrorType.WRONG_PHONE);
			}

			UpdateButton();
		}

		public void ValidateEmail()
		{
			// The only check is that an '@' appears somewhere.
			_isEmailValid = _email.text.Contains("@") ? true : false;
			if (!_isEmailValid)
			{
				ShowError(ErrorType.WRONG_EMAIL);
			}

			UpdateButton();
		}

		public void ToggleAge(bool value)
		{
			SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.ButtonToogleSettings);

			_isAgeValid = value;
			UpdateButton();
		}
		#endregion

		#region Private
		/// <summary>
		/// Turns on the message for e and turns off all the others, so one error shows at a time.
		/// </summary>
		private void ShowError(ErrorType e)
		{
			for (int i = 0; i < _messages.Count; i++)
			{
				if (_messages[i].type == e)
				{
					_messages[i].message.SetActive(true);
				}
				else
				{
					_messages[i].message.SetActive(false);
				}
			}
		}

		private void ClearErrorCodes()
		{
			for (int i = 0; i < _messages.Count; i++)
			{
				_messages[i].message.SetActive(false);
			}
		}
		#endregion

		#region Private
		private void UpdateButton()
		{
			_sendButton.interactable = (_isAgeValid && _isEmailValid && _isNameValid && _isPhoneValid);
		}

		public void ShowTerms()
		{
			SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.ButtonClick);
			ShowPresenter<TermsAndConditionsPresenter>();
		}
		#endregion
	}
}
