/*
 * How-to-dig tutorial with the same pattern: an analytics screen on Start, OnClose raised before
 * deactivation, and the passed flag set in OnDisable.
 */
using System;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
public class HowToDigTutorialPresenter : AbstractPresenter
{
	public static event Action OnClose;

    public void OnDisable()
    {
        Tutorial.HowToDigPassed = true;
    }

	void Start ()
	{
        SingletonMonoBehaviour<GAv4Wrapper>.Instance.SendGAScreen(EventScreen.Walkthrough_2);
	}

	public void PassTutorial()
	{
		if (HowToDigTutorialPresenter.OnClose != null) HowToDigTutorialPresenter.OnClose();
		gameObject.SetActive(false);
	}
}
}
