using System;

namespace QUAREDEX.GoldRush
{
    /// <summary>
    /// Shown when a mound is fully dug; its continue button lets MoundClearedState move on.
    /// </summary>
    public class MoundClearedPresenter : AbstractPresenter
    {
        public static event Action OnHide = () => { };

        public void OnContinueClicked()
        {
            OnHide();
        }
    }
}
