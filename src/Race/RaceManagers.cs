/*
 * Starts and ends a race. SEHGameBeginManage moves through Intro, Count3, Count2, Count1 and Go by
 * chained Invoke calls, and each SetStatus cancels the pending step and updates CMGamePanel; cars
 * move only under Go. After Init and SetActionStart(true), SceneSectionManager flags the player
 * near road points each frame. Once the player passes the level length, it sets Over, records and
 * saves the pass, and returns to the main state 3 s later.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Watches the player along the level: road points, and the end of the level.
/// </summary>
public class SceneSectionManager : MonoSingleton<SceneSectionManager>
{
    CMLevelData mLevel;
    bool mIsStart;

    public void Init(CMLevelData level)
    {
        mLevel = level;
        mIsStart = false;
    }

    public void SetActionStart(bool isStart)
    {
        mIsStart = isStart;
    }

    void Update()
    {
        SEHPlayer tempPlayer = SEHCharacterManager.Instance.pPlayer;
        if (!mIsStart || tempPlayer == null)
        {
            return;
        }
        float tempZ = tempPlayer.transform.position.z;
        // The flag is true within 5 m of any road point: with a point at 100, any z from 95
        // through 105 sets it.
        tempPlayer.pIsRoadPoint = mLevel.pRoadPoints.Any(point => Mathf.Abs(point - tempZ) <= 5f);
        // A length of 0 is the endless level, which has no end.
        if (mLevel.pLength > 0 && tempZ >= mLevel.pLength)
        {
            // Clearing the flag makes the end handling below run only once.
            mIsStart = false;
            SEHGameBeginManage.Instance.SetStatus(EGameBeginStatus.Over);
            GameStateManager.Instance.pCurrentGS.GetUIPage<CMGamePanel>().DisplayPassGame();
            RCPlayerData pd = RCPlayerData.Instance;
            // Keeps the highest level id passed, so replaying a lower level leaves it unchanged.
            pd.pPassLevel = Math.Max(pd.pPassLevel, mLevel.id);
            pd.Save();
            Invoke("BackMain", 3);
        }
    }

    void BackMain()
    {
        GameStateManager.Instance.ChangeGS<GSMain>();
    }
}

/// <summary>
/// The start of a race: Intro (3 s, skippable), Count3, Count2, Count1 (1 s each), then Go.
/// </summary>
public class SEHGameBeginManage : MonoSingleton<SEHGameBeginManage>
{
    public EGameBeginStatus pStatus { get; private set; }

    public void Begin()
    {
        SetStatus(EGameBeginStatus.Intro);
    }

    public void SetStatus(EGameBeginStatus status)
    {
        pStatus = status;
        // Cancelling here means setting a status directly, as a skip would, leaves only the new
        // status's timer running.
        CancelInvoke();
        CMGamePanel tempPanel = GameStateManager.Instance.pCurrentGS.GetUIPage<CMGamePanel>();
        switch (status)
        {
            case EGameBeginStatus.Intro:
                tempPanel.DisplayBtnSkip(true);
                Invoke("NextStatus", 3);
                break;
            case EGameBeginStatus.Count3:
                tempPanel.DisplayBtnSkip(false);
                tempPanel.DisplayUI();
                tempPanel.pIsNumCount = true;
                tempPanel.DisplayNum(3);
                Invoke("NextStatus", 1);
                break;
            case EGameBeginStatus.Count2:
                tempPanel.DisplayNum(2);
                Invoke("NextStatus", 1);
                break;
            case EGameBeginStatus.Count1:
                tempPanel.DisplayNum(1);
                tempPanel.pIsCanClickSpeed = true;
                Invoke("NextStatus", 1);
                break;
            // Go schedules nothing, so the chain stops here; Over matches no case and only stores
            // the status.
            case EGameBeginStatus.Go:
                tempPanel.StartRunEvent();
                break;
        }
    }

    void NextStatus()
    {
        // This relies on the statuses being consecutive in the order Intro, Count3, Count2,
        // Count1, Go, so that Count1 + 1 is Go.
        SetStatus(pStatus + 1);
    }
}

public class CfgCollectorManager : SingletonNoMono<CfgCollectorManager>
{
    public GameObject[] pSkyMapData { get; private set; }

    public void InitSkyMapData()
    {
        pSkyMapData = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            pSkyMapData[i] = Resources.Load<GameObject>("Prefabs/Sky/Sky" + i);
        }
    }
}
