/*
 * Race HUD pieces of CMGamePanel. Each info element writes an integer from its subclass (fruit
 * count, player rank or distance) into its Text every Update. It reads these through the panel
 * given by SetGamePanel, which it needs before it updates. The rank element clones its hidden
 * HeadItem once per rival on show and sets every clone to Destroy on hide. The pause popup hides
 * on either button, and Quit also returns to the main state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A race info of CMGamePanel: its Text shows the mode's figure every frame while shown.
/// </summary>
public abstract class CMUIInfoBase : UIElement
{
    protected CMGamePanel mPanel;
    private Text mText;

    protected abstract int pFigure { get; }

    protected override void OnCreate()
    {
        mText = GetComponent<Text>();
    }

    public void SetGamePanel(CMGamePanel panel)
    {
        mPanel = panel;
    }

    protected void Update()
    {
        mText.text = pFigure.ToString();
    }
}

public class CMUIFruitInfo : CMUIInfoBase
{
    protected override int pFigure
    {
        get { return mPanel.pFruit; }
    }
}

/// <summary>
/// Shows the player's rank, and one portrait per rival cloned from the hidden child HeadItem.
/// </summary>
public class CMUIRaceInfo : CMUIInfoBase
{
    CMRaceHeadItem mHeadItem;
    List<CMRaceHeadItem> mHeadItems = new List<CMRaceHeadItem>();

    protected override int pFigure
    {
        get { return mPanel.pCharacter.pCurRanking; }
    }

    protected override void OnCreate()
    {
        base.OnCreate();
        mHeadItem = transform.FindChild("HeadItem").GetComponent<CMRaceHeadItem>();
        // The template is hidden so that only its clones show.
        mHeadItem.gameObject.SetActive(false);
    }

    protected override void OnShow()
    {
        base.OnShow();
        foreach (SEHAIPlayer tempAI in SEHCharacterManager.Instance.pAIPlayers)
        {
            CMRaceHeadItem tempItem = Instantiate(mHeadItem, transform);
            tempItem.Create(mPanel.pCharacter, tempAI);
            tempItem.gameObject.SetActive(true);
            mHeadItems.Add(tempItem);
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        foreach (CMRaceHeadItem tempItem in mHeadItems)
        {
            // Each clone is handed the Destroy status, and the list is emptied so the next OnShow
            // builds a fresh set instead of adding to old ones.
            tempItem.SetHeadStatue(ERaceHeadStatue.Destroy);
        }
        mHeadItems.Clear();
    }
}

public class CMUIEndlessInfo : CMUIInfoBase
{
    protected override int pFigure
    {
        // Truncated, so 12.9 shows 12.
        get { return (int)mPanel.pDistance; }
    }

    protected override void OnCreate()
    {
        base.OnCreate();
        DisplayUITaskDone(false);
    }

    public void DisplayUITaskDone(bool isShow)
    {
        transform.FindChild("TaskDone").gameObject.SetActive(isShow);
    }
}

/// <summary>
/// Pauses the race while shown (CMPopupPanel).
/// </summary>
public class CMPausePanel : CMPopupPanel
{
    private UIButton mBtnQuit;

    protected override void OnCreate()
    {
        base.OnCreate();
        GetElement<UIButton>("BtnResume").OnBindEventClick(OnButtonClick);
        mBtnQuit = GetElement<UIButton>("BtnQuit");
        mBtnQuit.OnBindEventClick(OnButtonClick);
    }

    protected override void OnButtonClick(GameObject go)
    {
        // Both buttons close the popup first; only Quit also changes state.
        Hide();
        if (go == mBtnQuit.gameObject)
        {
            GameStateManager.Instance.ChangeGS<GSMain>();
        }
    }
}
