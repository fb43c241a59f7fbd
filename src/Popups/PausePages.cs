/*
 * Holds the popups used during a race. CMPopupPanel pauses the game clock on show and resumes it
 * on hide, while a race is flagged as running. The gift page charges through the payment caller,
 * grants the gift's items or roles, stamps pack times, saves and notifies listeners, then passes
 * the paid flag to its close callback. The tip page runs its confirm action after hiding, and
 * ShowGetPanel lists item counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A page that pauses the race while it is open.
/// </summary>
public class CMPopupPanel : UIBoxBase
{
    protected override void OnShow()
    {
        base.OnShow();
        if (MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame)
        {
            TimeManager.Instance.GamePauseSpecial();
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        if (MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame)
        {
            TimeManager.Instance.GameResumeSpecial();
        }
    }
}

public class CMGiftPanel : CMPopupPanel
{
    private int mGiftId;
    private bool mIsPaid;
    private Action<bool> mOnClose;

    protected override void OnCreate()
    {
        base.OnCreate();
        GetElement<UIButton>("BtnBuy").OnBindEventClick(OnButtonClick);
    }

    public void Setdata(int giftId, Action<bool> onClose)
    {
        mGiftId = giftId;
        mOnClose = onClose;
        // Reset on each setup, so a page reused for the next gift reports unpaid unless that gift
        // is bought.
        mIsPaid = false;
        GetElement<UIText>("Text").SetText(giftId);
    }

    protected override void OnButtonClick(GameObject go)
    {
        SingletonNoMono<SystemCaller>.Instance.Pay(mGiftId, paid =>
        {
            if (!paid)
            {
                // An unpaid result leaves the page open and grants nothing.
                return;
            }
            RCPlayerData pd = RCPlayerData.Instance;
            CMGiftData row = ConfigDataT<CMGiftData>.dataMap[mGiftId];
            for (int i = 0; i < row.pItemId.Length; i++)
            {
                // The two arrays are read in parallel. pItemId {7, 1101} with pItemNum {5, 1} adds
                // 5 of item 7 and, if 1101 is a role row, unlocks that role.
                pd.AddAll(row.pItemId[i], row.pItemNum[i]);
            }
            string now = TimeManager.Instance.pNewDate.ToString();
            // Only these three gift ids record a purchase time; other gifts only grant their
            // contents.
            if (mGiftId == 230)
            {
                pd.WOPackTime = now;
            }
            else if (mGiftId == 240)
            {
                pd.MMPackTime = now;
            }
            else if (mGiftId == 250)
            {
                pd.EGPackTime = now;
            }
            // Saves and refreshes the listeners (the main panel's start button of an unlocked role).
            SingletonNoMono<RCUILogic>.Instance.SetPlayerData(pd);
            // Set before Hide so OnHide passes true to the close callback.
            mIsPaid = true;
            Hide();
        });
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Cleared before the call, so the callback may open the page again.
        Action<bool> onClose = mOnClose;
        mOnClose = null;
        if (onClose != null)
        {
            onClose(mIsPaid);
        }
    }
}

public class CMTipPanel : CMPopupPanel
{
    private Action<bool> mOk;

    protected override void OnCreate()
    {
        base.OnCreate();
        GetElement<UIButton>("BtnOk").OnBindEventClick(OnButtonClick);
    }

    public void SetData(Action<bool> ok, Action<bool> cancel, EnumDataDef.TipType type, string text)
    {
        mOk = ok;
        GetElement<UIText>("Text").SetText(text);
    }

    protected override void OnButtonClick(GameObject go)
    {
        // Hidden before the action runs, so the action may show another tip on the same page.
        Hide();
        if (mOk != null)
        {
            mOk(true);
        }
    }
}

public class CMGetPanel : CMPopupPanel
{
    public void SetData(string text)
    {
        GetElement<UIText>("Text").SetText(text);
    }
}

public class ShowGetPanel
{
    public void Init(Dictionary<int, int> items, string desc, string title)
    {
        CMGetPanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMGetPanel>();
        // Each entry becomes a line of the form id x count, so {7: 2, 9: 1} shows two lines.
        panel.SetData(string.Join("\n", items.Select(item => item.Key + " x " + item.Value)));
        panel.Show();
    }
}
