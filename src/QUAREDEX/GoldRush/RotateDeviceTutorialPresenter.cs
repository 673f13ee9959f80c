/*
 * Panel type with no behaviour, shown by PanningPresenter for the first rotate prompt.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
public class RotateDeviceTutorialPresenter : AbstractPresenter
{

}
}
