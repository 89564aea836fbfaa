/*
 * Sets up a vertical scroll view with momentum and spring on this object and a CustomGrid on its
 * Grid child. It then passes adding, removing and clearing of items to that grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollViewTool : MonoBehaviour {
    protected CustomGrid _customGrid;
    private void Awake()
    {
        var csw = gameObject.AddComponent<CustomScrollView>();
        csw.movement = CustomScrollView.Movement.Vertical;
        csw.dragEffect = CustomScrollView.DragEffect.MomentumAndSpring;
        csw.disableDragIfFits = false;
        _customGrid = NGUITools.AddMissingComponent<CustomGrid>(transform.Find("Grid").gameObject);
        // Subclasses build their row template here, so it exists before InitScript runs from
        // Start.
        AddItemScript();
    }
	public virtual void AddItemScript() {
		
	}
    private void Start()
    {
        InitScript();
    }
    public virtual void InitScript() {}

    public void AddItems(List<BaseItemData> items) {
		_customGrid.AddItems(items);
    }
    public void Clear() {
		_customGrid.Clear();
	}
	public virtual void AddItem(BaseItemData itemData) {
		_customGrid.AddItem(itemData);
	}
	public virtual void RemoveItem(BaseItemData itemData) {
		_customGrid.RemoveItem(itemData);
	}
}
