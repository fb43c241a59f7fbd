/*
 * Declares the menu's pages. Most add nothing to the base page, while CMLevelPanel turns a button
 * press into a chosen level and starts the race through the current state's main panel.
 */
using UnityEngine;

public class CMCarPanel : UIBoxBase
{
}

public class CMTaskPanel : UIBoxBase
{
}

public class CMShopPanel : UIBoxBase
{
}

public class CMSettingPanel : UIBoxBase
{
}

public class HolidayPanel : UIBoxBase
{
}

public class CMComplaintPanel : UIBoxBase
{
}

public class CMRebornPanel : UIBoxBase
{
}

/// <summary>
/// Level choice: BtnLevel1..3 start the race of that level; BtnLevel3 (endless) only once open.
/// </summary>
public class CMLevelPanel : UIBoxBase
{
    private UIButton mBtnLevel1;
    private UIButton mBtnLevel2;
    private UIButton mBtnLevel3;

    protected override void OnCreate()
    {
        base.OnCreate();
        mBtnLevel1 = GetElement<UIButton>("BtnLevel1");
        mBtnLevel1.OnBindEventClick(OnButtonClick);
        mBtnLevel2 = GetElement<UIButton>("BtnLevel2");
        mBtnLevel2.OnBindEventClick(OnButtonClick);
        mBtnLevel3 = GetElement<UIButton>("BtnLevel3");
        mBtnLevel3.OnBindEventClick(OnButtonClick);
    }

    protected override void OnShow()
    {
        base.OnShow();
        // The third button is shown only once the player has passed at least two levels, checked
        // each time the page opens.
        mBtnLevel3.gameObject.SetActive(RCPlayerData.Instance.GetEndlessOpen());
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (go == mBtnLevel1.gameObject)
        {
            RCPlayerData.Instance.pCurUniqueLevelID = 1;
        }
        else if (go == mBtnLevel2.gameObject)
        {
            RCPlayerData.Instance.pCurUniqueLevelID = 2;
        }
        else if (go == mBtnLevel3.gameObject)
        {
            RCPlayerData.Instance.pCurUniqueLevelID = 3;
        }
        Hide();
        // Hides first, then starts; the current state must already hold a CMMainPanel, since
        // GetUIPage returns null otherwise.
        GameStateManager.Instance.pCurrentGS.GetUIPage<CMMainPanel>().SimpleStart();
    }
}
