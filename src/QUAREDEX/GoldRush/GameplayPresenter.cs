/*
 * Runs the gameplay screen by swapping panel sets as the game model changes state. Awake
 * subscribes to static GameModel and panel events, and OnDestroy removes exactly the same
 * handlers, so both lists must be kept in step. Every panel shown goes onto _presentersStack. Most
 * state handlers destroy the whole stack before showing their own set, while the winter and pause
 * handlers push panels on top. Tutorial panels are chosen from the Tutorial flags each time
 * searching starts, so the tutorials advance as their flags get set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
public sealed class GameplayPresenter : AbstractPresenter
{
    /// <summary>
    /// Holds the panels shown through ShowPresenter, newest on top; within this class only
    /// ClearPresentersStack and CloseGamePausePanel remove them, so a tutorial that deactivates
    /// itself stays here until the next clear.
    /// </summary>
    private Stack<AbstractPresenter> _presentersStack;

    protected override void Awake()
    {
        base.Awake();

        _presentersStack = new Stack<AbstractPresenter>();
        
        GameModel.OnStateChangedToSearchingEvent += ShowPresentersForSearching;
        GameModel.OnStateChangedToLootEvent += ShowPresentersForLoot;
        GameModel.OnStateChangedToPanningEvent += ShowPresentersToPanning;
        GameModel.OnStateChangedToWinterHereEvent += ShowWinterHerePanel;
        GameModel.OnStateChangedToGoldBarFound += ShowGoldBarPanel;
        GameModel.OnStateChangedToMoundCleared += ShowMoundClearedPanel;
        GameModel.OnStateChangedToMineCleared += ShowMineClearedPanel;

        WelcomeTutorialPresenter.OnClose += ShowHowToDig;
        GameplayProgressPresenter.OnPauseClickedEvent += ShowGamePausePanel;
        PausePresenter.OnCloseClickedEvent += CloseGamePausePanel;
        PauseTutorialPresenter.OnCloseClickedEvent += CloseGamePausePanel;

        // The searching set is shown right away, before any state event arrives.
        ShowPresentersForSearching();

        if (SingletonMonoBehaviour<GameModel>.Instance.Progress.IsActiveLevelBonus) {
            SingletonMonoBehaviour<SoundProvider>.Instance.PlayBonusLevelTheme();
        } else {
            SingletonMonoBehaviour<SoundProvider>.Instance.PlayInAppGameTheme();
        }
    }

    private void OnDestroy()
    {
        // Static events keep their handlers after this object is destroyed, so each += in Awake
        // needs its -= here.
        GameModel.OnStateChangedToSearchingEvent -= ShowPresentersForSearching;
        GameModel.OnStateChangedToLootEvent -= ShowPresentersForLoot;
        GameModel.OnStateChangedToPanningEvent -= ShowPresentersToPanning;
        GameModel.OnStateChangedToWinterHereEvent -= ShowWinterHerePanel;
        GameModel.OnStateChangedToGoldBarFound -= ShowGoldBarPanel;
        GameModel.OnStateChangedToMoundCleared -= ShowMoundClearedPanel;
        GameModel.OnStateChangedToMineCleared -= ShowMineClearedPanel;

        WelcomeTutorialPresenter.OnClose -= ShowHowToDig;
        GameplayProgressPresenter.OnPauseClickedEvent -= ShowGamePausePanel;
        PausePresenter.OnCloseClickedEvent -= CloseGamePausePanel;
        PauseTutorialPresenter.OnCloseClickedEvent -= CloseGamePausePanel;
    }

    private void ShowPresentersForLoot()
    {
        ClearPresentersStack();

        ShowPresenter<SearchingPresenter>();
        ShowPresenter<FrostPresenter>();
        ShowPresenter<GameplayProgressPresenter>();
        ShowPresenter<LootPresenter>();
    }

    private void ShowPresentersForSearching()
    {
        ClearPresentersStack();
        Debug.Log("SHOW PRESENTER FRO SEARCHING");
        ShowPresenter<SearchingPresenter>();
        ShowPresenter<FrostPresenter>();
        ShowPresenter<GameplayProgressPresenter>();
        ShowPresenter<LootPresenter>();

        // Welcome closes through WelcomeTutorialPresenter.OnClose, which leads to the how-to-dig
        // panel; the last three tutorials each wait for the previous flag, e.g. HowToDigPassed
        // true and DigsPerMoundPassed false shows only the digs-per-mound panel of those three.
        if (!Tutorial.WelcomePassed)
        {
            ShowPresenter<WelcomeTutorialPresenter>();
        }

        if (Tutorial.HowToDigPassed && !Tutorial.DigsPerMoundPassed)
        {
            ShowPresenter<DigsPerMoundTutorialPresenter>();
        }

        if (Tutorial.DigsPerMoundPassed && !Tutorial.ClearMinePassed)
        {
            ShowPresenter<ClearMineTutorialPresenter>();
        }

        if (Tutorial.ClearMinePassed && !Tutorial.ProgressPassed)
        {
            SingletonMonoBehaviour<GAv4Wrapper>.Instance.SendGAScreen(EventScreen.Tutorial_Progress_Explanation);
            ShowPresenter<ProgressTutorialPresenter>();
        }
    }

    private void ShowHowToDig()
    {
        // Reached from WelcomeTutorialPresenter.OnClose; the panel is pushed on top of the
        // searching set without clearing it.
        if(!Tutorial.HowToDigPassed)
        {
            ShowPresenter<HowToDigTutorialPresenter>();
        }
    }

    private void ShowGamePausePanel()
    {
        // Levels whose name contains TUTORIAL get PauseTutorialPresenter; PausePresenter makes the
        // same name test to hide its return-to-camp button.
        if(SingletonMonoBehaviour<GameModel>.Instance.Progress.CurrentLevelName.Contains("TUTORIAL"))
        {
            ShowPresenter<PauseTutorialPresenter>();
        }
        else 
        {
            ShowPresenter<PausePresenter>();
        }
    }

    private void CloseGamePausePanel()
    {
        // Only a pause panel on top is removed; if another panel was pushed after it, nothing is
        // popped.
        AbstractPresenter topPresenter = _presentersStack.Peek();
        if(topPresenter is PausePresenter || topPresenter is PauseTutorialPresenter)
        {
            Destroy(_presentersStack.Pop().gameObject);
        }
    }

    private void ShowPresentersToPanning()
    {
        ClearPresentersStack();
        ShowPresenter<PanningPresenter>();
    }

    public void ShowWinterHerePanel()
    {
        // Winter panels are pushed over the current set rather than replacing it.
        ShowPresenter<WinterIsHerePresenter>();
        if (!Tutorial.WinterPassed)
        {
            this.ShowPresenter<WinterTutorialPresenter>();
        }
    }
    
    private void ShowGoldBarPanel()
    {
        ClearPresentersStack();
        ShowPresenter<GoldBarFoundPresenter>();
    }

    private void ShowMoundClearedPanel()
    {
        ClearPresentersStack();
        ShowPresenter<MoundClearedPresenter>();
    }

    private void ShowMineClearedPanel()
    {
        ClearPresentersStack();
        ShowPresenter<MineClearedPresenter>();
    }

    public void ShowPausePanel()
    {
        // Unlike ShowGamePausePanel, this always uses PausePresenter, whatever the level name.
        ShowPresenter<PausePresenter>();
    }

    public override void ProcessEvent (PresenterEvent e)
    {
        // Ends gameplay on a CLOSE bubbled up from a child panel; other events are dropped and not
        // passed further up.
        if (e == PresenterEvent.CLOSE)
        {
            SingletonMonoBehaviour<GameModel>.Instance.SwitchState(new MainMenuState());
        }
    }

    public override void ShowPresenter<T>()
    {
        // Works like the base version plus the push, which makes the panel reachable by
        // ClearPresentersStack and CloseGamePausePanel.
        GameObject presenter = CreatePresenter<T>();
        presenter.SetActive(true);

        AbstractPresenter presenterComponent = presenter.GetComponent<AbstractPresenter>();
        _presentersStack.Push(presenterComponent);
    }

    private void ClearPresentersStack()
    {
        // Pops until empty; Destroy is deferred to the end of the frame, so the old panels still
        // exist while the new set is created.
        while (_presentersStack.Count > 0)
        {
            Destroy(_presentersStack.Pop().gameObject);
        }
    }
}
}
