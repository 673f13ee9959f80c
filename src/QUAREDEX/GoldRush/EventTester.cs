/*
 * Lets a developer fire AR camera events from the inspector at runtime: each flag, once ticked, is
 * cleared and its action runs once on the next Update. Three flags raise events on the gyroscope
 * shake handler, and one turns the camera's parent toward the scene's mound searching view.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    public class EventTester : MonoBehaviour
    {
        [SerializeField] private bool _raiseShakeEvent;
        [SerializeField] private bool _raiseCameraLookAtMound;

        [SerializeField] private bool _raiseReadyForShake;
        [SerializeField] private bool _raiseNotReadyForShake;

        private void Update()
        {
            if (_raiseShakeEvent)
            {
                // Clearing the flag first makes it one-shot; otherwise the event would fire every
                // frame.
                _raiseShakeEvent = false;
                AR_CameraController.Instance.GetHandler<AR_GyroScopeShakeHandler>().RaiseOnShakeEvent();
            }

            if (_raiseCameraLookAtMound)
            {
                _raiseCameraLookAtMound = false;
                // Rotates the camera's parent transform rather than the camera itself.
                AR_CameraController.Instance.transform.parent.LookAt(FindObjectOfType<MoundSearchingView>().transform);
            }

            if (_raiseReadyForShake)
            {
                _raiseReadyForShake = false;
                AR_CameraController.Instance.GetHandler<AR_GyroScopeShakeHandler>().RaiseReadyForShakeEvent();
            }

            if (_raiseNotReadyForShake)
            {
                _raiseNotReadyForShake = false;
                AR_CameraController.Instance.GetHandler<AR_GyroScopeShakeHandler>().RaiseNotReadyForShakeEvent();
            }
        }
    }
}
