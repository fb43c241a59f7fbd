/*
 * Holds the sign-in page, the guide page and its accessor, and the free toy page. Signing writes
 * today's date and saves, and closing the guide marks it finished and saves; each page changes the
 * player data directly.
 */
using System;
using UnityEngine;

public class CMSignPanel : UIBoxBase
{
    private Action<bool> mHideAction;

    protected override void OnCreate()
    {
        base.OnCreate();
        GetElement<UIButton>("BtnSign").OnBindEventClick(OnButtonClick);
    }

    public void SetHideAction(Action<bool> action)
    {
        mHideAction = action;
    }

    protected override void OnButtonClick(GameObject go)
    {
        // Stored in the same yyyy-MM-dd form that IsCanSign compares, so signing stays closed for
        // the rest of the day.
        RCPlayerData.Instance.pSignDate = TimeManager.Instance.pNewDate.ToString("yyyy-MM-dd");
        RCPlayerData.Instance.Save();
        Hide();
    }

    protected override void OnHide()
    {
        base.OnHide();
        Action<bool> action = mHideAction;
        // Cleared before the call, so the action runs once per SetHideAction.
        mHideAction = null;
        if (action != null)
        {
            action(true);
        }
    }
}

public class CMGuidePanel : UIBoxBase
{
    public void Main()
    {
        GetElement<UIText>("Text").SetText("Main");
    }

    protected override void OnHide()
    {
        base.OnHide();
        RCPlayerData.Instance.pIsFinishGuide = true;
        RCPlayerData.Instance.Save();
    }
}

public class CMGuideMamager : SingletonNoMono<CMGuideMamager>
{
    public CMGuidePanel GetGuidePanel()
    {
        return GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMGuidePanel>();
    }
}

public class CMFreeToyPanel : UIBoxBase
{
    public void SetItem(int id, EToyType type, bool isDaily = true)
    {
        GetElement<UIText>("Text").SetText(id + " " + type + " " + isDaily);
    }
}
