/*
 * Each frame, maps the remaining mining time to camera frost and snowfall. With progress = time
 * left / duration, frost is 0 at progress 1 and 0.4 at progress 0. Snow starts at progress 0.5 and
 * rises linearly: 0.25 gives 25 and 0 gives 50.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QUAREDEX.GoldRush
{
    public class FrostPresenter : AbstractPresenter
    {
        #region Inspecter linked fields

        [SerializeField]
        private Image _frost;
        [SerializeField]
        private Color _frostColor;

        #endregion Inspecter linked fields

        #region Monobehaviour

        void Update()
        {
            UpdateWinterProgress();
        }

        #endregion Monobehaviour

        #region Tools

        void UpdateWinterProgress()
        {
            float progress = Winter.Instance.MiningTimeLeft / Winter.Instance.MiningDuration;
            
            Winter.Instance.FrostOnCamera.FrostAmount = 0.4f - (progress * 0.4f);

            if (progress < 0.5f)
                Winter.Instance.SnowGenerator.emissionRate = 50 - (100 * progress);
            else
                Winter.Instance.SnowGenerator.emissionRate = 0f;
        }
        #endregion Tools
    }
}
