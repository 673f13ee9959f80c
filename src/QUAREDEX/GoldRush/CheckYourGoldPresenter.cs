/*
 * Panel type with no behaviour of its own, created by PanningPresenter after a pan completes.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
public class CheckYourGoldPresenter : AbstractPresenter
{
}
}
