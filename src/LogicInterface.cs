/*
 * Lazily created singleton holding UI helpers; its one helper shows a single named child of an
 * object and hides the rest.
 */
using UnityEngine;
using usercmd;

public class LogicInterface
{
    private static LogicInterface m_instance = null;
    public static LogicInterface Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new LogicInterface();
            }

            return m_instance;
        }
    }

    /// <summary>
    /// 显示指定名称的子物体，隐藏其余子物体
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="childName"></param>
    public void OnChildShowOneHideAll(GameObject obj, string childName)
    {
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            Transform target = obj.transform.GetChild(i);
            if (childName == target.name)
            {
                target.gameObject.SetActive(true);
            }
            else
            {
                target.gameObject.SetActive(false);
            }
        }
    }

}
