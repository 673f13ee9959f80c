/*
 * Each time it is enabled, sets three tutorial indicators from the Tutorial flags: the dug
 * indicator after HowToDig, the mound pointer before Welcome, and the dug pointer between HowToDig
 * and DigsPerMound.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
	public class IndicatorSwitcher : MonoBehaviour
	{
		#region Exposed fields
		[SerializeField]
		private GameObject _moundDugIndicator;
		[SerializeField]
		private GameObject _moundPointer;
		[SerializeField]
		private GameObject _dugIndicatorPointer;
		#endregion

		#region Unity methods
		private void OnEnable()
		{
			_moundDugIndicator.SetActive(Tutorial.HowToDigPassed);
			_moundPointer.SetActive(!Tutorial.WelcomePassed);
			_dugIndicatorPointer.SetActive(Tutorial.HowToDigPassed && !Tutorial.DigsPerMoundPassed);
		}
		#endregion
	}
}
