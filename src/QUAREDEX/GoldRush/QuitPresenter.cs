using System;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    /// <summary>
    /// Quit dialog shown on Escape from the main menu: cancel lets the menu close it, quit ends the
    /// game.
    /// </summary>
    public class QuitPresenter : AbstractPresenter
    {
        public static event Action OnCancelClickedEvent = () => { };

        public void OnCancelClicked()
        {
            OnCancelClickedEvent();
        }

        public void OnQuitClicked()
        {
            Application.Quit();
        }
    }
}
