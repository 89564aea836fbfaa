using UnityEngine;

public class LinkOnClick : MonoBehaviour
{
    private ulong m_userID;

    public ulong UserID
    {
        set { m_userID = value; }
    }

    /// <summary>
    /// NGUI sends OnClick; only a click that lands on a url tag in the label opens the profile,
    /// elsewhere on the label does nothing.
    /// </summary>
    private void OnClick()
    {
        UILabel lblTemp = GetComponent<UILabel>();
        //The ugly code that gets the link under the mouse
        if (lblTemp != null)
        {
            string url = lblTemp.GetUrlAtPosition(UICamera.lastWorldPosition);

            //If the URL returned is valid
            if (!string.IsNullOrEmpty(url))
            {
                // The player id goes into statics that the popup reads when opened, so they must
                // be set before OpenPopPanel.
                WatchAccoutPopPanel.curWatchPalyer = m_userID;
                WatchAccoutPopPanel.WatchAccout = WatchAccoutPopPanel.PopType.Non;
                PersonalHomePage.m_playerID = m_userID;
                UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
            }
        }
    }
}
