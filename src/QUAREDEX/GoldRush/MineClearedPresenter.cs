using System;

namespace QUAREDEX.GoldRush
{
    /// <summary>
    /// Shown when the mine's last mound is cleared; its continue button lets MineClearedState build
    /// the next level.
    /// </summary>
    public class MineClearedPresenter : AbstractPresenter
    {
        public static event Action OnHide = () => { };

        public void OnContinueClicked()
        {
            OnHide();
        }
    }
}
