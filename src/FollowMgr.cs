/*
 * Lazily created singleton that works out the follow relation between two players from their two
 * follow lists, and whether that relation allows unfollowing.
 */
using UnityEngine;
using usercmd;
using MessagePb;

public class FollowMgr
{
    public FollowMgr()
    {
    }

    private static FollowMgr m_instance = null;
    public static FollowMgr Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new FollowMgr();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// 获取两个玩家之间的关注关系
    /// </summary>
    /// <param name="myID"></param>
    /// <param name="youID"></param>
    /// <param name="myList"></param>
    /// <param name="youList"></param>
    /// <returns></returns>
    public FollowType GetFollowType(ulong myID, ulong youID, RetFollowList myList, RetFollowList youList)
    {
        // Both lists are scanned completely. For example, if myList contains youID but youList
        // lacks myID, the result is MeFollowYou.
        bool meFollowYou = false;
        for (int i = 0; i < myList.players.Count; i++)
        {
            RetFollowList.FollowUser user = myList.players[i];
            if (user.Id == youID)
            {
                meFollowYou = true;
            }
        }

        bool youFollowMe = false;
        for (int i = 0; i < youList.players.Count; i++)
        {
            RetFollowList.FollowUser user = youList.players[i];
            if (user.Id == myID)
            {
                youFollowMe = true;
            }
        }

        // The four checks cover all combinations of the two flags.
        if (meFollowYou && !youFollowMe)
        {
            return FollowType.MeFollowYou;
        }
        if (!meFollowYou && youFollowMe)
        {
            return FollowType.YoFollowMe;
        }
        if (meFollowYou && youFollowMe)
        {
            return FollowType.MeAndYou;
        }
        if (!meFollowYou && !youFollowMe)
        {
            return FollowType.NotFollow;
        }
        return FollowType.None;
    }

    /// <summary>
    /// 是否可以取消关注
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool OnCheckCancelFollow(FollowType type)
    {
        if (type == FollowType.MeAndYou || type == FollowType.MeFollowYou)
        {
            return true;
        }
        return false;
    }
}
