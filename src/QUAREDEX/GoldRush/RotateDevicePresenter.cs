/*
 * Panel type with no behaviour, picked by PanningPresenter for repeat rotate prompts.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
public class RotateDevicePresenter : AbstractPresenter {}
}
