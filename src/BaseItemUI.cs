// ui管理类

using UnityEngine;
/// <summary>
/// Base for the list-item wrappers that look up widgets by child name. Each helper returns null
/// when given a missing object instead of touching it, so a chain such as
/// Get&lt;UILabel&gt;(Get(Info, "UserName")) yields null when any step is missing.
/// </summary>
public class BaseItemUI
{
    #region method

    /// <summary>
    /// 给指定物体添加组件
    /// @param:obj 指定物体
    /// </summary>
    public virtual T Add<T>(GameObject obj) where T : Component
    {
        if (obj == null) return null;
        return obj.AddComponent<T>();
    }

    public virtual T Add<T>(Transform trans) where T : Component
    {
        if (trans == null) return null;
        return trans.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// 获取指定物体的组件
    /// @param:obj 指定物体
    /// </summary>
    public virtual T Get<T>(GameObject obj) where T : Component
    {
        if (obj == null) return null;
        return obj.GetComponent<T>();
    }

    public virtual T Get<T>(Transform trans) where T : Component
    {
        if (trans == null) return null;
        return trans.GetComponent<T>();
    }

    /// <summary>
    /// 查找子物体Transform
    /// @param:trans 父级Transform
    /// @param:name 子级名字
    /// </summary>
    public Transform Get(Transform trans, string name)
    {
        if (trans == null) return null;

        // Find takes a path relative to trans, so a name with slashes such as "Item_3/Info"
        // reaches a grandchild. It returns null when nothing matches.
        return trans.Find(name);
    }
    #endregion
}
