/*
 * Sealed presenter that adds no members to AbstractPresenter.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    public sealed class LevelsPresenter : AbstractPresenter
    {
    }
}
