/*
 * Clear-a-mine tutorial panel that logs an analytics screen on Start and marks the tutorial passed
 * whenever it is disabled, including by destruction.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
public class ClearMineTutorialPresenter : AbstractPresenter
{
    void Start ()
    {
        SingletonMonoBehaviour<GAv4Wrapper>.Instance.SendGAScreen(EventScreen.Tutorial_Clearing_a_Mine);
    }

    public void OnDisable()
    {
        Tutorial.ClearMinePassed = true;
    }

    public void PassTutorial()
    {
        gameObject.SetActive(false);
    }
}
}
