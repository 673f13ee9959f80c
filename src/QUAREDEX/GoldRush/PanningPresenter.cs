/*
 * Panning screen that places helper panels under childRoot depending on how the device is held.
 * Awake subscribes to the gyroscope shake handler and shows a rotate-device panel if the device is
 * not ready yet. Readiness clears the children and may show the panning tutorial. A finished pan
 * adds the check-your-gold panel, and pause opens a pause panel whose close event removes it along
 * with every other child.
 */
using System;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
public class PanningPresenter : AbstractPresenter
{
    public static event Action OnPauseClickedEvent = () => { };

    private GameProgress _progress;
    private LevelData _level;

    private GameObject _rotateDevicePanel;

    [SerializeField]
    private Transform childRoot;

    protected override void Awake()
    {
        base.Awake();

        _progress = SingletonMonoBehaviour<GameModel>.Instance.Progress;
        _level = SingletonMonoBehaviour<GameModel>.Instance.LevelsFactory.ActiveLevel;
        // Subscribed for the object's lifetime and removed in OnDestroy, unlike the Mound and
        // PausePresenter handlers, which follow OnEnable and OnDisable.
        SingletonMonoBehaviour<AR_CameraController>.Instance.GetHandler<AR_GyroScopeShakeHandler>().OnDeviceReadyForShake += DisableRotateDevicePanel;
        if(!SingletonMonoBehaviour<AR_CameraController>.Instance.GetHandler<AR_GyroScopeShakeHandler>().IsReadyForShake())
            EnableRotateDevicePanel();
    }

    protected void OnDestroy()
    {
        // The unsubscribe is skipped when no controller instance exists at that point.
        if (SingletonMonoBehaviour<AR_CameraController>.Instance != null)
            SingletonMonoBehaviour<AR_CameraController>.Instance.GetHandler<AR_GyroScopeShakeHandler>().OnDeviceReadyForShake -= DisableRotateDevicePanel;
    }

    private void OnEnable()
    {
        Mound.OnPanCompleteEvent += EnableRotateDeviceBackPanel;
        PausePresenter.OnCloseClickedEvent += ClosePausePanel;
    }

    private void OnDisable()
    {
        Mound.OnPanCompleteEvent -= EnableRotateDeviceBackPanel;
        PausePresenter.OnCloseClickedEvent -= ClosePausePanel;
    }

    private void DisableRotateDevicePanel()
    {
        CloseChildPresenters();
        if(!Tutorial.PanningPassed)
            ShowPresenter<PanningTutorialPresenter>();
        
    }

    private void EnableRotateDevicePanel()
    {
        // The tutorial variant appears only the first time; its flag is set as soon as it is
        // shown, not when it is dismissed.
        if(Tutorial.RotateDevicePassed)
            ShowPresenter<RotateDevicePresenter>();
        else
        {
            ShowPresenter<RotateDeviceTutorialPresenter>();
            Tutorial.RotateDevicePassed = true;
        }
        
    }

    private void EnableRotateDeviceBackPanel()
    {
        SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.CheckYourHaul);
        ShowPresenter<CheckYourGoldPresenter>();
    }

    public void OnPauseClicked()
    {
        OnPauseClickedEvent();
        ShowPresenter<PausePresenter>();
    }

    private void ClosePausePanel()
    {
        // Removes every child under childRoot, not just the pause panel.
        CloseChildPresenters();
    }

    public override void ShowPresenter<T>()
    {
        GameObject presenter = CreatePresenter<T>();
        presenter.SetActive(true);
        // CreatePresenter first parents the panel to this transform; reparenting with false keeps
        // its local pose under childRoot.
        presenter.transform.SetParent(childRoot,false);
    }

    protected override void CloseChildPresenters()
    {
        // Unlike the base version, children are not deactivated first, so they stay visible until
        // the end of the frame.
        foreach (Transform child in childRoot)
        {
            Destroy(child.gameObject);
        }
    }

}
}
