/*
 * Holds one leaderboard row: the constructor clones the name label into a right-pivoted count
 * label at x 198.3, clamps the name to 150 wide and hides the row. Update sets the trimmed name,
 * the count, or blank for the default -1, and visibility.
 */
using UnityEngine;

public class Rank
{

    public GameObject obj;

    public UILabel userName;

    public UILabel heartCount;

    public Rank(GameObject obj, UILabel userName)
    {
        this.obj = obj;
        this.userName = userName;
        heartCount = ((GameObject)MonoBehaviour.Instantiate(userName.gameObject)).GetComponent<UILabel>();
        heartCount.transform.parent = userName.transform.parent;
        heartCount.transform.localScale = Vector3.one;
        heartCount.pivot = UIWidget.Pivot.Right;
        heartCount.transform.localPosition = new Vector3(198.3f, 0f, 0f);
        heartCount.text = string.Empty;
        userName.overflowMethod = UILabel.Overflow.ClampContent;
        userName.width = 150;
        obj.SetActive(false);
    }

    public void Update(string pname, bool isActive, int count = -1)
    {
        userName.text = UICenter.Trim(pname);
        if (count >= 0)
        {
            heartCount.text = count.ToString();
        }
        else
        {
            heartCount.text = string.Empty;
        }
        obj.SetActive(isActive);
    }
}
