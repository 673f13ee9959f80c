/*
 * Game state whose Prepare, Execute and Finish hooks are all empty, so entering it triggers
 * nothing.
 */
namespace QUAREDEX.GoldRush
{
    public class InGameMenuState : AbstractGameState
    {
        public override void Prepare()
        {
            
        }

        public override void Execute()
        {
            
        }

        public override void Finish()
        {
            
        }
    }
}
