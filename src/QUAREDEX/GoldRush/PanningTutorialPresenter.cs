/*
 * Panning tutorial panel; the passed flag is set only by PanningTutorialPass, not when the panel
 * is disabled or destroyed.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
public class PanningTutorialPresenter : AbstractPresenter
{
    void Start()
	{
		SingletonMonoBehaviour<GAv4Wrapper>.Instance.SendGAScreen(EventScreen.Walkthrough_Panning);
	}

	public void PanningTutorialPass()
	{
        Tutorial.PanningPassed = true;
        gameObject.SetActive(false);
	}
}
}
