/*
 * Component that carries the Loot it shows, assigned from outside.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    public class LootPanningView : MonoBehaviour
    {
        public Loot TargetLoot { get; set; }
    }
}
