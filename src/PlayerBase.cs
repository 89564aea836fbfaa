/*
 * Holds one player's display and cosmetic state, built from a MsgPlayer message or from an id,
 * name and packed location. Both constructors split the location into Contry and City, then call
 * handleName, which sets IconID, prefixes any team tag to Name and, for other players in Flash
 * rooms, blanks the name and cosmetic IDs. Rename refreshes labels added with AddLable.
 */
using System.Collections.Generic;
using UnityEngine;
using usercmd;

public class PlayerBase
{
    public string Name = string.Empty;
    public string TName = string.Empty;

    public uint TeamNameID = 0;

    public List<TargetNameScale> NameLables = new List<TargetNameScale>();
    public ulong ID;
    public int IconID;//本身的
    public int FoodIconID;//食物的
    public int BallEffectID;
    public uint Contry;
    public uint City;

    public int BallShengYiID;//生翼
    public int BallTouWeiID;//投喂
    public int BallFenLieID;//分裂
    public int LifeNum;

    public float SuperEndTime;

    private Vector3 _pos = Vector3.zero;
    public Vector3 DeltaPos = Vector3.zero;

    public PlayerBase()
    {
    }

    public PlayerBase(MsgPlayer player)
    {
        ID = player.id;
        
        if (player.name != null)
        {
            Name = player.name;
        }

        TeamNameID = player.tname;
        // Example: local 0x00030007 gives Contry 3 and City 7.
        Contry = player.local >> 16;
        City = player.local & 0xffff;
        // Equipment IDs are filled before handleName, so its Flash-room reset can clear them
        // afterwards.
        HandleObjectlist(player.Objects);
        LifeNum = (int)player.LifeNum;


        handleName();

        Debuger.Log("PlayerBase----" + ID + "--" + Name + "--" + player.local + "--" + TeamNameID);
    }

    public PlayerBase(ulong id, string pname, uint local = 0, uint tname = 0)
    {
        Debuger.Log("PlayerBase----" + id + "--" + pname + "--" + local + "--" + tname);

        ID = id;
        if (pname != null)
        {
            Name = pname;
        }
        TeamNameID = tname;
        Contry = local >> 16;
        City = local & 0xffff;

        handleName();
    }

    public Vector3 Pos
    {
        get
        {
            // Every read advances the position by the last set step times frame time, so two reads
            // in one frame move it twice. Example: set (2,0,0) from the origin, then a read at
            // deltaTime 0.5 returns (3,0,0).
            _pos += DeltaPos * Time.deltaTime;
            return _pos;
        }

        set
        {
            // The difference between consecutive set values is the velocity the getter applies.
            DeltaPos = value - _pos;
            _pos = value;
        }
    }

    public void Rename(string newname)
    {
        Name = newname;
        // The team tag is prefixed to the new name and IconID recomputed before labels are
        // refreshed.
        handleName();
        foreach (TargetNameScale lab in NameLables)
        {
            if(lab != null)
            {
                lab.setInfo(Name, LifeNum);
            }
        }
    }

    private void handleName()
    {
        if (TeamNameID == 0)
        {
            IconID = CheckIcon.Instance.CheckIconWithName(Name);
        }
        else
        {
            TName = "[" + LanguageManager.GetLanguage(TeamNameID.ToString()) + "]";
            IconID = CheckIcon.Instance.CheckIconWithName(TName);

            // The player's own team tag is colored with TeamColor, and other teams get the plain
            // tag.
            if (PlayerManager.instance.TeamID == TeamNameID)
            {
                Name = NGUIText.EncodeColor(TName, PlayerManager.TeamColor) + Name;
            }
            else
            {
                Name = TName + Name;
            }
        }

        if (PlayerManager.instance.curRoomType == RoomType.Flash 
            && PlayerManager.instance.SelfPlayerID != ID)
        {
            if (Config.ConfigObj.GameConfig.Get("FlashShowName") != null)
            {
                if (Config.ConfigObj.GameConfig.Get("FlashShowName").Config.Equals("0"))
                {
                    // About half the time the icon is 0, otherwise an int from 1 to 80, because
                    // Unity's integer Random.Range excludes the upper bound.
                    IconID = Random.Range(0, 1f) > 0.5f ? 0 : Random.Range(1, 81);
                    Name = string.Empty;
                    Contry = 0;
                    City = 0;
                    BallEffectID = 0;
                    FoodIconID = 0;
                    BallShengYiID = 0;
                    BallTouWeiID = 0;
                    BallFenLieID = 0;
                }
            }
        }
        

    }

    public void AddLable(TargetNameScale lable)
    {
        // A new label shows the current name and life count at once.
        lable.setInfo(Name, LifeNum);
        NameLables.Add(lable);
    }

    public void RemoveLabel(TargetNameScale lable)
    {
        NameLables.Remove(lable);
    }

    public void HandleObjectlist(List<uint> Objectlist)
    {
        
        foreach (var item in Objectlist)
        {
            // Items of unmatched types are ignored, and a later item of the same type overwrites
            // an earlier one.
            switch (Config.ConfigObj.ShopConfig.getEquip((int) item).EquipType)
            {
                case (int)EquipmentType.Effect:
                    BallEffectID = (int)item;
                    break;
                case 3:
                    FoodIconID = (int)item;
                    break;
                case (int)EquipmentType.TouWei:
                    BallTouWeiID = (int)item;
                    break;
                case 5:
                    BallFenLieID = (int)item;
                    break;
                case 6:
                    BallShengYiID = (int)item;
                    break;

            }
        }
        // Team rooms clear BallShengYiID whatever the list held.
        if (PlayerManager.instance.curRoomType == RoomType.Team)
        {
            BallShengYiID = 0;
        }
    }
}
