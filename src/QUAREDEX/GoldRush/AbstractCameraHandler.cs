/*
 * Base for camera behaviours with an inspector-set active flag; Init pushes that flag through the
 * virtual SetActive so subclasses can react, and Process holds each handler's per-step work.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    public abstract class AbstractCameraHandler : MonoBehaviour
    {
        [SerializeField]
        private bool _isActive = true;
        
        public bool IsActive
        {
            get { return _isActive; }
        }

        public virtual void Init()
        {
            SetActive(_isActive);
        }

        public abstract void DeInit();

        public virtual void SetActive(bool state)
        {
            _isActive = state;
        }

        public abstract void Process();
    }
}
