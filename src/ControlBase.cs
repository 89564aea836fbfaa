/*
 * Base behaviour for every ball on the field. It caches its own GameObject, Transform and
 * DrawCircle, and on each enable copies position, owner, size, colour and velocity from BallInfo,
 * which must be assigned before activation because OnDisable clears it. Subclasses that move call
 * NetMoveing from Update to extrapolate the server position and ease the transform toward it.
 * Owner data comes from PlayerManager.instance.PlayerDic by PlayerID. The Show methods create each
 * overhead marker once from ResManager and afterwards only toggle it, and OnDisable hides them
 * all.
 */
using UnityEngine;
using System.Collections;
using System;
/// <summary>
/// Unity adds a DrawCircle automatically, so the GetComponent in Awake always finds one.
/// </summary>
[RequireComponent(typeof(DrawCircle))]
public class ControlBase : MonoBehaviour
{
    //自己的缓存
    public GameObject SelfGO { get; private set; }
    public Transform SelfTF { get; private set; }
    public DrawCircle SelfDC { get; private set; }

    //球的特有属性
    public ControlType curControlType;
	/// <summary>
	/// Copied from BallInfo.id on every enable.
	/// </summary>
	public uint ID = 0;  
    public ulong PlayerID = 0;
    public usercmd.MsgBall BallInfo;



    //减少的内存申请
    private Vector3 pos;
    private float dx;
    private float dy;
    private float gap;
    /// <summary>
    /// Squared gap between the transform and NetPosition as of the last NetMoveing call; it picks
    /// the easing speed.
    /// </summary>
    public float sqrDistance = 0;

    /// <summary>
    /// Set in Awake, which runs once per component, so re-enabling a pooled ball does not reset it.
    /// </summary>
    public float LifeBeginTime { get; private set; }

    //需要同步的信息
    private Vector3 curpos;

    /// <summary>
    /// Target position: x and y come from the server and advance by NetVelocity each frame, while z
    /// always follows the transform.
    /// </summary>
    public Vector3 NetPosition = Vector3.zero;
    /// <summary>
    /// NetMoveing multiplies it by Time.deltaTime, so it is treated as distance per second.
    /// </summary>
    public Vector3 NetVelocity = Vector3.zero;//速度

    public Vector3 Velocity
    {
        get { return NetVelocity; }
    }


    /// <summary>
    /// 通用的代码
    /// </summary>
    #region
    protected virtual void Awake()
    {
        SelfGO = base.gameObject;
        SelfTF = base.transform;
        SelfDC = GetComponent<DrawCircle>();
        LifeBeginTime = Time.time;
    }

    protected virtual void OnEnable()
    {
        ID = BallInfo.id;
        SetPlayer(BallInfo.own, string.Empty);
        SelfTF.position = GameData.ToVec3(BallInfo.x, BallInfo.y);
        // The transform is placed directly and NetPosition is set to the same point, so the first
        // NetMoveing starts with no gap to ease.
        SetNetMovePos(GameData.ToVec3(BallInfo.x, BallInfo.y));
        // Score is divided by 100 and colour by 256 before DrawCircle.Set: a score of 2500 passes
        // 25.
        SelfDC.Set(BallInfo.score / 100f, BallInfo.color / 256f);
        if (BallInfo.nx == 0 && BallInfo.ny == 0)
        {
            SetNetSpeed(Vector3.zero);
        }
        else
        {
            // Velocity is the (nx, ny) point minus the ball's own (x, y), both after
            // GameData.ToVec3; when nx and ny are both zero the ball is treated as still.
            SetNetSpeed(GameData.ToVec3(BallInfo.nx, BallInfo.ny) - GameData.ToVec3(BallInfo.x, BallInfo.y));
        }
    }


    protected virtual void Start()
    {

    }

    protected virtual void OnDisable()
    {
        // Markers are deactivated rather than destroyed, so the next enable reuses them; only the
        // invincibility effect is destroyed, and ShowSuperMan later builds a new one.
        if (TLocal != null) TLocal.gameObject.SetActive(false);
        if (TFriend != null) TFriend.gameObject.SetActive(false);
        if (TMic != null) TMic.ShowHide(false);
        if (TEffect != null) TEffect.gameObject.SetActive(false);
        if (TEquipments != null) TEquipments.gameObject.SetActive(false);
        if (TWScale != null) TWScale.gameObject.SetActive(false);
        if (WudiGO != null) GameObject.Destroy(WudiGO);
        // HideName runs after this and uses only PlayerID, which stays set.
        BallInfo = null;
        HideName();
    }

    protected virtual void OnDestroy()
    {
        HideName();
    }

    public virtual void NetMoveing()
    {
        curpos = SelfTF.position;

        // z is taken from the transform, so the motion below stays in the x-y plane.
        NetPosition.z = curpos.z;

        NetPosition = NetPosition + NetVelocity * Time.deltaTime;
        // The clamp to [-100, 300] is wider than the removal test below, so any point outside
        // [-70, 270] on either axis ends the ball through PlayerManager.DestroyBall and skips the
        // move.
        NetPosition.x = Mathf.Clamp(NetPosition.x, -100f, 300f);
        NetPosition.y = Mathf.Clamp(NetPosition.y, -100f, 300f);
        if (NetPosition.x < -70 || NetPosition.x > 270 || NetPosition.y < -70 || NetPosition.y > 270)
        {
            PlayerManager.instance.DestroyBall(this);
            return;
        }


        sqrDistance = (curpos - NetPosition).sqrMagnitude;
        // Larger gaps close faster. At 60 fps a gap over 10 units moves about 83% of the way per
        // frame, a gap over about 7.07 units about 42%, and a smaller one about 17%. Vector3.Lerp
        // clamps t to 1, so below 50 fps the first band snaps straight to NetPosition. Gaps of
        // 0.01 units or less are left alone.
        if (sqrDistance > 100f)
        {
            SelfTF.position = Vector3.Lerp(curpos, NetPosition, Time.deltaTime * 50f);
        }
        else if (sqrDistance > 50f)
        {
            SelfTF.position = Vector3.Lerp(curpos, NetPosition, Time.deltaTime * 25f);
        }
        else if (sqrDistance > 0.0001f)
        {
            SelfTF.position = Vector3.Lerp(curpos, NetPosition, Time.deltaTime * 10f);
        }
    }

    public virtual void SetNetMovePos(Vector3 pos)
    {
        NetPosition.x = pos.x;
        NetPosition.y = pos.y;
        // z comes from the transform, so callers set only the planar target.
        NetPosition.z = SelfTF.position.z;
    }

    public virtual void SetNetOffsetPos(float offsettime)
    {
        // Shifts the target along the current velocity to cover a delay: velocity (2, 0) and 0.5 s
        // move it 1 unit in x. Zero or negative delays do nothing.
        if (offsettime > 0f)
            NetPosition += NetVelocity * offsettime;
    }

    public void SetNetSpeed(Vector3 Speed)
    {
        NetVelocity = Speed;
    }


    /// <summary>
    /// Coroutine that pulls this ball onto tf, re-reading tf every frame so it follows a moving
    /// target. The blend weight 1 - deathtime rises from 0 toward 1 over about a second. The loop
    /// ends early once the ball is within 0.1 units, and then over runs if given.
    /// </summary>
    public IEnumerator DeathMove(Transform tf, Action over = null)
    {
        float deathtime = 1f;
        while (deathtime > 0f)
        {
            pos = tf.position;
            pos.z = SelfTF.position.z;
            SelfTF.position = Vector3.Lerp(SelfTF.position, pos, 1f - deathtime / 1f);

            deathtime -= Time.deltaTime;
            if ((SelfTF.position - pos).sqrMagnitude < 0.01f)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        if (over != null) over();
    }

    #endregion


    /// <summary>
    /// 头顶装饰
    /// </summary>
    public TargetNameScale TName;
    public TargetFriendsScale TFriend;
    public TargetLocalScale TLocal;

    /// <summary>
    /// 麦克风图标
    /// </summary>
    TargetMicScale TMic;

    /// <summary>
    /// 眉间特效
    /// </summary>
    TargetEffectScale TEffect;
    TargetTWScale TWScale;

    /// <summary>
    /// 胜衣
    /// </summary>
    TargetEquipments TEquipments;


    /// <summary>
    /// 无敌特效对象（跨状态更新）
    /// </summary>
    GameObject WudiGO;

    public void ShowSuperMan()
    {
        // Remaining invincibility is the owner's SuperEndTime minus now; with no owner entry or no
        // time left, nothing is shown. The effect is made once, placed 0.005 units along negative
        // z and scaled by 3.25, then destroyed when the time runs out. Unity then reports the
        // field as null, so the next call builds a fresh one.
        float _resttime = 0;

        if (PlayerManager.instance.PlayerDic.ContainsKey(this.PlayerID))
        {
            _resttime = PlayerManager.instance.PlayerDic[this.PlayerID].SuperEndTime - Time.time;
        }


        if (_resttime <= 0) return;

        if (WudiGO == null)
        {
            WudiGO = ResManager.GetGameObj("wudi");
            if (WudiGO != null)
            {
                WudiGO.transform.parent = SelfTF;
                WudiGO.transform.localPosition = Vector3.zero - Vector3.forward * 0.005f;
                WudiGO.transform.localScale = Vector3.one * 3.25f;
            }
        }

        if (WudiGO != null)
        {
            WudiGO.SetActive(true);
            GameObject.Destroy(WudiGO, _resttime);
        }
    }

    public virtual void ShowName()
    {
        // The label is created once and afterwards only reactivated. Either way it is registered
        // with the owner's PlayerBase through AddLable, which HideName undoes with RemoveLabel.
        if (TName == null)
        {
            GameObject _InfoGO = ResManager.GetGameObj("BallNameTarget");
            TName = _InfoGO.AddComponent<TargetNameScale>();
            _InfoGO.transform.parent = SelfTF;
            _InfoGO.transform.localPosition = new Vector3(0, 0, -0.05f);
            _InfoGO.transform.localScale = Vector3.one * 0.01f;
        }
        else
        {
            TName.gameObject.SetActive(true);
        }
        if (PlayerManager.instance.PlayerDic.ContainsKey(this.PlayerID))
        {
            PlayerManager.instance.PlayerDic[this.PlayerID].AddLable(TName);
        }
    }

    public virtual void HideName()
    {
        if (TName != null)
        {
            TName.NameText.text = string.Empty;
            TName.gameObject.SetActive(false);
            if (PlayerManager.instance.PlayerDic.ContainsKey(this.PlayerID))
            {
                PlayerManager.instance.PlayerDic[this.PlayerID].RemoveLabel(TName);
            }
        }
    }

    public virtual void SetPlayer(ulong playerid, string pname)
    {
        PlayerID = playerid;
        // Adds a placeholder PlayerBase with the given name and zeros when the owner is unknown,
        // so later PlayerDic[playerid] lookups succeed. An existing entry is left untouched, name
        // included.
        if (!PlayerManager.instance.PlayerDic.ContainsKey(playerid))
        {
            PlayerManager.instance.PlayerDic.Add(playerid, new PlayerBase(playerid, pname, 0, 0));
        }
    }

    public virtual void ShowHand()
    {
        // The friend marker shows only for listed friends other than the local player; otherwise
        // an existing marker is hidden.
        if (PlayerManager.instance.FriendList.Contains(PlayerID) && PlayerID != LocalDataManager.ID)
        {
            if (TFriend == null)
            {
                GameObject _GO = ResManager.GetGameObj("TargetFriendScale");
                _GO.transform.parent = transform;
                TFriend = _GO.AddComponent<TargetFriendsScale>();
            }
            TFriend.gameObject.SetActive(true);
        } else if (TFriend != null)
        {
            TFriend.gameObject.SetActive(false);
        }
    }

    public virtual void ShowLocal()
    {
        PlayerBase _p = null;
        PlayerManager.instance.PlayerDic.TryGetValue(PlayerID, out _p);
        if (_p != null)
        {
            ShowLocal(_p.Contry, _p.City);
        }
    }

    public virtual void ShowLocal(uint contry, uint city)
    {
        // Either code being non-zero is enough to show the marker.
        if (contry > 0 || city > 0)
        {
            if (TLocal == null)
            {
                GameObject _GO = ResManager.GetGameObj("TargetLocalScale");
                _GO.transform.parent = transform;
                TLocal = _GO.AddComponent<TargetLocalScale>();
            }
            TLocal.gameObject.SetActive(true);
            TLocal.set(contry, city);
        }
        else if (TLocal != null)
        {
            TLocal.gameObject.SetActive(false);
        }
    }


    public virtual void ShowMic(bool show)
    {
        // The mic marker is created even when show is false, so every ball that runs ShowMic gets
        // one.
        if (TMic == null)
        {
            GameObject _GO = ResManager.GetGameObj("TargetMic");
            _GO.transform.parent = transform;
            TMic = _GO.AddComponent<TargetMicScale>();
        }
        TMic.ShowHide(show);
    }

    public void ShowEffect()
    {
        PlayerBase _p = null;
        PlayerManager.instance.PlayerDic.TryGetValue(PlayerID, out _p);
        SelfDC.DrawEvent = null; //清除装备类型覆盖的事件
        // Shown only when the shop table has entries of the Effect type and the owner has a
        // positive BallEffectID.
        if (_p != null && Config.ConfigObj.ShopConfig.getDicByType((int)EquipmentType.Effect).Count > 0 && _p.BallEffectID > 0)
        {
            if (TEffect == null)
            {
                TEffect = TargetEffectScale.Create(SelfTF, SelfDC);
            }
            TEffect.gameObject.SetActive(true);
            TEffect.SetEffect(_p.BallEffectID);
        }
        else if (TEffect != null)
        {
            TEffect.gameObject.SetActive(false);
        }
    }
    public void ShowTW()
    {
        PlayerBase _p = null;
        PlayerManager.instance.PlayerDic.TryGetValue(PlayerID, out _p);
        SelfDC.DrawEvent = null; //清除装备类型覆盖的事件
        // Shown only when the shop table has TouWei entries and the owner has a positive
        // BallTouWeiID.
        if (_p != null && Config.ConfigObj.ShopConfig.getDicByType((int)EquipmentType.TouWei).Count > 0 && _p.BallTouWeiID > 0)
        {
            if (TWScale == null )
            {
                TWScale = TargetTWScale.Create( this);
            }
            TWScale.gameObject.SetActive(true);
            TWScale.SetEffect(_p.BallTouWeiID);
        }
        else if (TWScale != null)
        {
            TWScale.gameObject.SetActive(false);
        }
    }

    public void ShowEquip()
    {
        PlayerBase _p = null;
        PlayerManager.instance.PlayerDic.TryGetValue(PlayerID, out _p);
        // Resets the circle and the label layout first: name at the centre, location 0.5 below and
        // friend marker 0.5 above, all 0.05 toward negative z. If the owner's BallShengYiID is in
        // the shop table, the circle mesh is hidden and the equipment is drawn instead.
        SelfDC.meshRenderer.enabled = true;
        if (TName != null)
        {
            TName.transform.localPosition = new Vector3(0, 0, -0.05f);
        }
        if (TLocal != null)
        {
            TLocal.transform.localPosition = new Vector3(0, -0.5f, -0.05f);
        }
        if (TFriend != null)
        {
            TFriend.transform.localPosition = new Vector3(0, 0.5f, -0.05f);
        }
        if (_p != null && Config.ConfigObj.ShopConfig.EquipmentDictionary.Count > 0 && _p.BallShengYiID > 0 &&
            Config.ConfigObj.ShopConfig.EquipmentDictionary.ContainsKey(_p.BallShengYiID))
        {
            if (TEquipments == null)
            {
                TEquipments = TargetEquipments.Create(SelfTF, this);
            }
            SelfDC.meshRenderer.enabled = false;
            TEquipments.gameObject.SetActive(true);
            TEquipments.Set(_p.BallShengYiID);
        }
        else if (TEquipments != null)
        {
            TEquipments.gameObject.SetActive(false);
        }
    }

    public void OnFeed()
    {
        // Feed and break only animate the equipment shell; without equipment they do nothing.
        if (TEquipments != null && TEquipments.shellControll != null)
            TEquipments.shellControll.toOut();
    }

    public void OnBreak()
    {
        if (TEquipments != null && TEquipments.shellControll != null)
            TEquipments.shellControll.toSplit();
    }
}
