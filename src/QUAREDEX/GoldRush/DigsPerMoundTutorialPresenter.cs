/*
 * Digs-per-mound tutorial that logs its analytics screen on Start. PassTutorial raises OnClose and
 * then deactivates the panel, and OnDisable sets the passed flag, so destroying the panel also
 * counts as passing.
 */
using System;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
public class DigsPerMoundTutorialPresenter : AbstractPresenter
{
    public static event Action OnClose;

    public void OnDisable()
    {
        Tutorial.DigsPerMoundPassed = true;
    }

    void Start()
    {
        SingletonMonoBehaviour<GAv4Wrapper>.Instance.SendGAScreen(EventScreen.Tutorial_Digs_Per_Mound);
    }

    public void PassTutorial()
    {
        if (DigsPerMoundTutorialPresenter.OnClose != null) DigsPerMoundTutorialPresenter.OnClose();
        gameObject.SetActive(false);
    }
}
}
