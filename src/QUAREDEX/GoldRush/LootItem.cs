/*
 * One animated loot entry that counts its gold up on screen and credits that gold to the player
 * when destroyed. Show stores the amount, and OnStartGoldCounterCallback animates the text from
 * it. Hide sets the animator flag, and OnHideItemCallback destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QUAREDEX.GoldRush
{
[RequireComponent(typeof(UICoroutineAnimator))]
public class LootItem : MonoBehaviour 
{
    [SerializeField] private Text _textGoldCount = null;

    [SerializeField] private string _animationHideTrigger = null;

    private Animator _animator;
    private UICoroutineAnimator _coroutineAnimator;
    private int _goldToDispatch;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _coroutineAnimator = GetComponent<UICoroutineAnimator>();
    }

    private void OnDestroy()
    {
        SingletonMonoBehaviour<SoundProvider>.Instance.PlaySound(ClipType.TallyingUpHaul);
        // Gold is credited on destruction, whatever triggers it, so an item destroyed early still
        // pays out once.
        SingletonMonoBehaviour<GameModel>.Instance.Progress.Gold += _goldToDispatch;
    }

    public void OnStartGoldCounterCallback()
    {
        string format = "{0} oz";
        StartCoroutine(_coroutineAnimator.AnimateTextViewCounterCoroutine(_textGoldCount, _goldToDispatch, format));
    }

    public void OnHideItemCallback()
    {
        Destroy(gameObject);
    }

    public void Show(int goldToDispatch)
    {
        _goldToDispatch = goldToDispatch;
    }

    public void Hide()
    {
        // The serialized name is used as a bool parameter, not a trigger, so it stays set.
        _animator.SetBool(_animationHideTrigger, true);
    }

}
}
