/*
 * Three hooks every game state overrides: Prepare, Execute and Finish.
 */
namespace QUAREDEX.GoldRush
{
    public abstract class AbstractGameState
    {
        public abstract void Execute();
        public abstract void Prepare();
        public abstract void Finish();
    }
}
