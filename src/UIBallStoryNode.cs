using UnityEngine;

public class UIBallStoryNode : MonoBehaviour
{
    private UIReference m_uiR;
    private UITexture m_tex;
    private UILabel m_lb;

    void Awake()
    {
        m_uiR = transform.GetComponent<UIReference>();
        m_tex = m_uiR.ObjectList[0].GetComponent<UITexture>();
        m_lb = m_uiR.ObjectList[1].GetComponent<UILabel>();
    }

    /// <summary>
    /// Sets the picture and the caption text and moves the label to des_pos in local x and y, keeping its z.
    /// </summary>
    public void Set(string tex_name,string description,Vector2 des_pos)
    {
        m_tex.mainTexture = ResManager.GetResouse<Texture2D>(tex_name);
        m_lb.text = description;

        Vector3 lb_pos = m_lb.transform.localPosition;
        lb_pos.x = des_pos.x;
        lb_pos.y = des_pos.y;
        Debug.Log(lb_pos);
        m_lb.transform.localPosition = lb_pos;

    }
}
