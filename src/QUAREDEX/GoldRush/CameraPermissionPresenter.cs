/*
 * The OK handler plays the closing sound and hides the message and the button while the panel
 * object itself stays active. It then raises the static OnOKButtonClicked if anyone subscribed.
 */
using System;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
public class CameraPermissionPresenter : AbstractPresenter {

    [SerializeField] GameObject _message;
    [SerializeField] GameObject _button;

    public static event Action OnOKButtonClicked;

    public void OKButtonClick()
    {
        SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.ButtonClosing);
        _message.SetActive(false);
        _button.SetActive(false);
        if (OnOKButtonClicked != null)
            OnOKButtonClicked();
    }
}
}
