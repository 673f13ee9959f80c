/*
 * Terms screen whose close button plays a click and destroys its own GameObject.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
	public class TermsAndConditionsPresenter : AbstractPresenter
	{
		public void CloseButton()
		{
			SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.ButtonClick);
			Destroy(gameObject);
		}
	}
}
