/*
 * Turns screen taps into raycasts from the AR camera against the mound layer; each hit on a
 * MoundSearchingView counts as a tap. Once the count reaches the balance value
 * TapsMoundToPanCount, OnMoundFoundEvent is raised instead of animating the mound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

using Random = UnityEngine.Random;

namespace QUAREDEX.GoldRush
{
    public class SearchingPresenter: AbstractPresenter,
        IPointerClickHandler
    {
        #region Events

        public static event Action OnMoundFoundEvent = () => { };

        #endregion Events

        #region Private fields

        #region Inspector linked

        [SerializeField]
        private LayerMask _moundsLayer;
        [SerializeField]
        private int _raycastMaxDistance;
        
        #endregion Inspector linked

        /// <summary>
        /// Starts at 1 in Awake. With TapsMoundToPanCount 3, the first two taps animate the mound
        /// and the third raises the event. The count does not advance after that, so later taps
        /// raise it again.
        /// </summary>
        private int _clicksCount;

        #endregion Private fields

        #region Private methods

        #region Monobehaviour

        protected override void Awake()
        {
            base.Awake();
           
            _clicksCount = 1;
        }

        #endregion Monobehaviour

        #region Tools

        private void CalculateRaycastMounds(Vector2 position)
        {
            Ray r = AR_CameraController.Instance.ARCamera.ScreenPointToRay(position);
          
            RaycastHit hit;
            if (Physics.Raycast(r, out hit, _raycastMaxDistance, _moundsLayer))
            {
                MoundSearchingView mound = hit.collider.GetComponent<MoundSearchingView>();
                // Hits on colliders without a MoundSearchingView are ignored and not counted.
                if (mound == null)
                {
                    return;
                }

                if (_clicksCount >= GameModel.Instance.Balance.TapsMoundToPanCount)
                {
                    OnMoundFoundEvent();
                }
                else
                {
                    SoundProvider.Instance.PlayMoundSound();

                    mound.Tapped(hit.point);
                    ++_clicksCount;

                }
            }
        }

        #endregion Tools

        #endregion Private methods

        #region EventSystems.IPointerClickHandler implementation

        public void OnPointerClick(PointerEventData e)
        {
            CalculateRaycastMounds(e.position);
        }

        #endregion EventSystems.IPointerClickHandler implementation
    }
}
