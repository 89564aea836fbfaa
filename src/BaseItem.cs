/*
 * Abstract list cell: subclasses implement Init and their cell size, and Data swaps the record the
 * cell shows.
 */
using UnityEngine;

public abstract class BaseItem : MonoBehaviour {

    protected BaseItemData data;

    public abstract void Init();
    public abstract int GetCellWidth();
    public abstract int GetCellHeight();

    public virtual BaseItemData Data
    {
        get
        {
            return data;
        }
        set
        {
            data = value;
        }
    }
}
