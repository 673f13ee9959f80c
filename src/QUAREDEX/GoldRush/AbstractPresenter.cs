/*
 * Base class for UI panels that build child panels from prefabs and pass events up the hierarchy.
 * Awake turns the serialized prototype objects into an array of their presenter components.
 * CreatePresenter picks the entry whose component matches the requested type and instantiates it
 * under a parent. ProcessEvent climbs from parent to parent until a subclass overrides it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace QUAREDEX.GoldRush
{
public abstract class AbstractPresenter : MonoBehaviour
{
    public event Action OnCloseButtonClickedEvent;

    public enum PresenterEvent
    {
        CLOSE,
    }
    
    [SerializeField] private GameObject[] _presenterPrototypes = null;
    private AbstractPresenter[] _presenters;

    protected virtual void Awake()
    {
        // Awake must run before any CreatePresenter call, since _presenters is only filled here.
        _presenters = _presenterPrototypes.Select(p => p.GetComponent<AbstractPresenter>())
            .ToArray();
    }
    protected GameObject CreatePresenter<T>() where  T : AbstractPresenter
    {
        return CreatePresenter<T>(transform, Vector3.zero);
    }

    protected GameObject CreatePresenter<T>(Transform parent, Vector3 position) where  T : AbstractPresenter
    {
        GameObject output = null;

        // SingleOrDefault throws when two prototypes match, and `is` also matches subclasses of T,
        // so at most one prototype may be of T or derive from it.
        AbstractPresenter presenter = _presenters.SingleOrDefault(p => p is T);

        if (presenter != null)
        {
            output = Instantiate(presenter.gameObject, Vector3.zero, Quaternion.identity);
            // With false, the zero position and identity rotation set by Instantiate become local
            // values, so the copy sits at the parent's origin.
            output.transform.SetParent(parent, false);
            output.transform.localScale = Vector3.one; 
            return output;
        }

        return null;
    }

    public virtual void ShowPresenter<T>() where  T : AbstractPresenter
    {
        CreatePresenter<T>().SetActive(true);
    }
    
    public virtual void ClosePresenter<T>(AbstractPresenter presenter = null) where T : AbstractPresenter
    {
        if (presenter != null)
        {
            Destroy(presenter.gameObject);
        }
    }

    protected virtual void CloseChildPresenters()
    {
        foreach (Transform child in transform)
        {
            // Deactivating first hides the child at once, because Destroy only takes effect at the
            // end of the frame.
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
    }

    public virtual void ProcessEvent(PresenterEvent e)
    {
        //Process event by parent presenter
        AbstractPresenter parent = transform.parent.GetComponent<AbstractPresenter>();
        if (parent != null)
        {
            parent.ProcessEvent(e);
        }
    }
}
}
