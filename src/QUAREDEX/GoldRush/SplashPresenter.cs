/*
 * Presenter with no behaviour beyond what AbstractPresenter gives it.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
	public class SplashPresenter : AbstractPresenter
	{

	}
}
