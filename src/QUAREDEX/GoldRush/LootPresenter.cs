/*
 * Shows the loot collected from a mound as a short rolling list and raises OnDispatchDoneEvent
 * when done. Awake copies the model's collected loot into _lootToDispatch and starts a coroutine.
 * Once per _lootDispatchSpeed seconds it adds the next item, hides the oldest shown one, or ends.
 * The coroutine and OnDisable share _queueItems and _lootToDispatch, and a null _lootToDispatch
 * means the dispatch is over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
public class LootPresenter : AbstractPresenter
{
    public static event Action OnDispatchDoneEvent = () => { };

    [Serializable]
    private class LootViewAssignData
    {
        [SerializeField] private GameObject _prototype = null;
        [SerializeField] private LootData _assignedLootData = null;

        public GameObject Prototype { get { return _prototype; } }
        public LootData AssignedLootData { get { return _assignedLootData; } }
    }

    /// <summary>
    /// Maps loot data to the prefab used for it; when several entries share an Id, the last one
    /// wins.
    /// </summary>
    [SerializeField] private LootViewAssignData[] _lootAssignedData = null;
    [SerializeField] private Transform _queueContainer = null;
    /// <summary>
    /// Most items kept in the list before the oldest starts hiding; with 0, each item is hidden as
    /// soon as it is added.
    /// </summary>
    [SerializeField] private int _queueSize = 0;

    private Queue<LootItem> _queueItems;
    private GameProgress _progress;

    private Queue<Loot> _lootToDispatch;

    [SerializeField]
    private float _lootDispatchSpeed = 1f;

    protected override void Awake()
    {
        base.Awake();

        _queueItems = new Queue<LootItem>();

        DispatchLootByGold();
    }

    private void OnDisable()
    {
        // Finishes the dispatch at once instead of waiting for ticks: the remaining loot gets its
        // items, and items still queued are destroyed directly, which credits their gold through
        // LootItem.OnDestroy; the final null also ends the coroutine's loop.
        while (_lootToDispatch != null)
        {
            if (_lootToDispatch.Count > 0)
            {
                Loot loot = _lootToDispatch.Dequeue();
                AddItem(GetPrototypeByAssignedLootData(loot), loot.Count);
            }
            else if (_queueItems.Count > 0)
            {
                _queueItems.Dequeue().OnHideItemCallback();
            }
            else
            {
                _lootToDispatch = null;
            }
        }
    }

    private void OnDestroy()
    {
    }

    private void DispatchLootByGold()
    {
        if (SingletonMonoBehaviour<GameModel>.Instance.Progress.MoundCollectedLoot == null)
        {
            // With no collected loot, the coroutine skips its loop and raises OnDispatchDoneEvent
            // during this Awake.
            _lootToDispatch = null;
        }
        else
        {
            // Dequeuing works on this new queue, so the model's collection itself is not
            // shortened.
            _lootToDispatch = new Queue<Loot>(SingletonMonoBehaviour<GameModel>.Instance.Progress.MoundCollectedLoot);
        }

        StartCoroutine(AnimateLootDispatchCoroutine());
    }

    private void AddItem(GameObject prototype, int count)
    {
        GameObject go = Instantiate(prototype);
        go.transform.SetParent(_queueContainer);
        go.transform.localScale = Vector3.one;

        LootItem item = go.GetComponent<LootItem>();
        _queueItems.Enqueue(item);
        item.Show(count);

        // With size 2 and loot A, B, C, adding C dequeues and hides A; the hidden item leaves the
        // queue but stays until its hide callback destroys it.
        if (_queueItems.Count > _queueSize)
        {
            _queueItems.Dequeue().Hide();
        }

    }

    private GameObject GetPrototypeByAssignedLootData(Loot loot)
    {
        LootViewAssignData viewData = Array.FindLast(_lootAssignedData, l => l.AssignedLootData.Id == loot.Id);

        if (viewData != null)
        {
            return viewData.Prototype;
        }
        //Fallback: a capsule that is still a loot item, so showing and hiding it work and its gold
        //is credited. The capsule itself goes at the end of the frame, once AddItem has copied it.
        GameObject fallback = GameObject.CreatePrimitive(PrimitiveType.Capsule);
        fallback.AddComponent<Animator>();
        fallback.AddComponent<LootItem>();
        Destroy(fallback);
        return fallback;
    }

    private IEnumerator AnimateLootDispatchCoroutine()
    {
        // With _queueSize 2 and loot A, B, C, the ticks add A, add B, add C and hide A, hide B,
        // hide C, then set null; after one more wait the loop exits and the done event fires.
        while (_lootToDispatch != null)
        {
            if (_lootToDispatch.Count > 0)
            {
                Loot loot = _lootToDispatch.Dequeue();
                AddItem(GetPrototypeByAssignedLootData(loot), loot.Count);
            }
            else if (_queueItems.Count > 0)
            {
                // Once no loot is left, the remaining items are hidden oldest first, one per tick.
                _queueItems.Dequeue().Hide();
            }
            else
            {
                _lootToDispatch = null;
            }

            yield return new WaitForSeconds(_lootDispatchSpeed);
        }

        OnDispatchDoneEvent();
    }

}
}
