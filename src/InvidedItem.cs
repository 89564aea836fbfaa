/*
 * Renders one row of a team invite list and lets the local player rename themselves from their own
 * row. SetInfo styles the row by index parity and highlights the local player's row, showing the
 * name input only there. OnSubmit validates the input and requests the name change. Random fills
 * in a generated name and submits it.
 */
using System;
using UnityEngine;

public class InvidedItem : BaseUIItem
{
    public UITexture Icon;
    public UISprite Sex;
    public UILabel Account;
    public UILabel Name;
    public UILabel NameTitle;
    public UISprite Back;
    public UIInput NameInput;

    public static Color selfRowColor = new Color(0.5176471f, 0.60784316f, 0.44705883f);
    public static Color otherRowColor = new Color(0.7490196f, 0.8901961f, 0.6313726f);
    public static Color color3 = new Color(0.7490196f, 0.8901961f, 0.6313726f);

    public override void Awake()
    {
        base.Awake();
        UIReference reference = base.GetComponent<UIReference>();
        Icon = reference.ObjectList[3].GetComponent<UITexture>();
        Sex = reference.ObjectList[1].GetComponent<UISprite>();
        Account = reference.ObjectList[2].GetComponent<UILabel>();
        Name = reference.ObjectList[4].GetComponent<UILabel>();
        NameTitle = reference.ObjectList[5].GetComponent<UILabel>();
        Back = reference.ObjectList[0].GetComponent<UISprite>();
        NameInput = reference.ObjectList[6].GetComponent<UIInput>();
        // Clearing first leaves OnSubmit as the only submit handler, dropping any set on the
        // prefab.
        NameInput.onSubmit.Clear();
        NameInput.onSubmit.Add(new EventDelegate(OnSubmit));
        reference.ObjectList[7].GetComponent<UIEventListener>().onClick = Random;
    }

    public void SetInfo(int index, usercmd.RetTeamInviteList.MemberData data)
    {
        // Background, colours and input visibility are reset before the local-player check, so a
        // row that previously showed the local player does not keep that styling. The local
        // player's row then overrides them.
        Back.spriteName = index % 2 == 0 ? "liebiao3" : "liebiao2";
        Account.color = Color.white;
        NameTitle.color = Name.color = otherRowColor;
        NameInput.gameObject.SetActive(false);
        if (data.Id == LocalDataManager.ID)
        {
            Back.spriteName = "duiwudi";
            Account.color = selfRowColor;
            Name.color = Color.white;
            NameTitle.color = selfRowColor;
            NameInput.gameObject.SetActive(true);
        }
        // A non-empty PassIcon is used; otherwise the numeric Icon is converted to a string and
        // downloaded.
        DXLoad.instance.DownLoadTexture(string.IsNullOrEmpty(data.PassIcon) ? data.Icon.ToString() : data.PassIcon, (tex) =>
        {
            Icon.mainTexture = tex;
        });
        Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
        Account.text = data.Account;
        Name.text = data.Name;
    }

    public void OnSubmit()
    {
        Debuger.Log("OnSubmit");
        string Name = NameInput.value;
        // CheckName takes the name by ref and may adjust it. The request is sent only when it
        // returns true, and the stored player name updates in the callback.
        if (UICenter.CheckName(ref Name))
        {
            NetworkUpdater.instance.ReqChangeName(Name, () =>
            {
                LocalDataManager.PlayerName = Name;
            });
        }
    }

    private float time = 0;
    public void Random(GameObject go)
    {
        // Limits generation to once per second of game time. Because time starts at 0, a click
        // during the first second after start is ignored.
        if (Time.time - time > 1)
        {
            NameInput.value = BaseGameNameUIPanel.GetName();
            OnSubmit();
            time = Time.time;
        }
    }
}
