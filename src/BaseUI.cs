using UnityEngine;

/// <summary>
/// Base of the panels UICenter opens and closes (T is the panel's type id): Open shows the panel,
/// Close hides it, and the Get/Add helpers are BaseItemUI's.
/// </summary>
public class BaseUI<T> : MonoBehaviour
{
    private static readonly BaseItemUI ui = new BaseItemUI();
    public T curPanel;

    public virtual void Awake() { }

    public virtual void Start() { }

    public virtual void Update() { }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }

    public Transform Get(string path)
    {
        return transform.Find(path);
    }

    public Transform Get(Transform trans, string path)
    {
        return ui.Get(trans, path);
    }

    public C Get<C>(Transform trans) where C : Component
    {
        return ui.Get<C>(trans);
    }

    public C Get<C>(GameObject obj) where C : Component
    {
        return ui.Get<C>(obj);
    }

    public C Add<C>(Transform trans) where C : Component
    {
        return ui.Add<C>(trans);
    }

    public C Add<C>(GameObject obj) where C : Component
    {
        return ui.Add<C>(obj);
    }
}
