/*
 * Entry point that on Start gives the game model its first state, the splash state, so
 * GameModel.Instance must already exist then.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    /// <summary> Main game class (singleton) </summary>
    public sealed class GameController : SingletonMonoBehaviour<GameController>
    {
        protected override void Awake()
        {
            base.Awake();
        }

        private void Start()
        {
            GameModel.Instance.SwitchState(new SplashGameState());
        }
    }
}
