using UnityEngine;

/// <summary>
/// Base of list rows.
/// </summary>
public class BaseUIItem : MonoBehaviour
{
    public GameObject SelfGO { get { return gameObject; } }
    public Transform SelfTF { get { return transform; } }

    public virtual void Awake() { }

    public virtual void Start() { }
}
