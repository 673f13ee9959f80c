/*
 * Contract for components that show a mass being panned: its fill level against a maximum, a
 * shake, and starting or stopping gravity control.
 */
using DataModel;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    public abstract class AbstractMassPanningController : MonoBehaviour
    {
        public abstract void SetLevel(float currentLevel, float maxLevel);
        
        public abstract void Shake();

        public abstract void StartControlGravity();
        
        public abstract void StopControlGravity();
    }
}
