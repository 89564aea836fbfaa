using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The objects of a prefab that its script reads, in the slot order that script gives.
/// </summary>
public class UIReference : MonoBehaviour
{
    public List<GameObject> ObjectList = new List<GameObject>();

    public T Get<T>(int index) where T : Component
    {
        return ObjectList[index].GetComponent<T>();
    }
}
