/*
 * Coordinates menu-side helpers. RCUILogic keeps two listener lists: one is fed the network time,
 * and the other is fed the player data after each save. It also lazily builds the single role
 * manager used to show the chosen role and car. MainSceneDef holds per-slot tables for five menu
 * roles and builds role voice clip names for the audio manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RCUILogic : SingletonNoMono<RCUILogic>
{
    private List<IUpdateRealTime> mTimeList = new List<IUpdateRealTime>();
    private List<IUpdateInfo> mInfoList = new List<IUpdateInfo>();
    private CJRoleManage mRoleManage;

    public void RegisterNotifyNetTime(IUpdateRealTime listener)
    {
        mTimeList.Add(listener);
    }

    public void UnRegisterNotifyNetTime(IUpdateRealTime listener)
    {
        mTimeList.Remove(listener);
    }

    public void SetRealTime()
    {
        DateTime now = NetTimeServer.GetTime();
        // Iterating a copy lets a listener register or unregister itself during its callback
        // without breaking the loop.
        foreach (IUpdateRealTime item in mTimeList.ToArray())
        {
            item.UpdateRealTime(now);
        }
    }

    public void RegisterNotify(IUpdateInfo listener)
    {
        mInfoList.Add(listener);
    }

    public void UnregisterNotify(IUpdateInfo listener)
    {
        mInfoList.Remove(listener);
    }

    public void SetPlayerData(RCPlayerData pd)
    {
        // Saves before notifying, so listeners react to data already on disk.
        pd.Save();
        foreach (IUpdateInfo item in mInfoList.ToArray())
        {
            item.UpdatePlayerInfo(pd);
        }
    }

    public CJRoleManage GetRoleManager()
    {
        if (mRoleManage == null)
        {
            mRoleManage = new GameObject("CJRoleManage").AddComponent<CJRoleManage>();
            // Init runs once, when the manager is first requested.
            mRoleManage.Init();
        }
        return mRoleManage;
    }

    public void ActiveRoleAndCar(bool isUseSave, int roleId)
    {
        RCPlayerData pd = RCPlayerData.Instance;
        CJRoleManage role = GetRoleManager();
        // The saved model is used when isUseSave is set and it is non-zero; otherwise roleId is
        // used. So (true, 2101) with a saved 1101 shows 1101.
        role.ActiveModel((isUseSave && pd.pInGameModelName != 0 ? pd.pInGameModelName : roleId).ToString());
        role.pCarManager.ActiveCar(pd.pInGameCarName);
        role.SwtichCar();
    }

    public CMMainScene GetMainScene()
    {
        return GameStateManager.Instance.pCurrentGS.GetUIPage<CMMainScene>();
    }

    public Vector2 GetUIAdjustPos(Vector3 screen)
    {
        // Moves the origin from the screen's bottom-left to its centre; on a 1920 by 1080 screen,
        // (960, 540) maps to (0, 0).
        return new Vector2(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f);
    }
}

public class MainSceneDef : SingletonNoMono<MainSceneDef>
{
    public string[] pRoleName = { "1101", "2101", "3101", "4101", "5101" };
    public float[] pRoleCamSize = { 1.6f, 1.6f, 1.6f, 1.8f, 1.6f };
    public Vector3[] pRolePos = new Vector3[5];
    public Vector3[] pRoleRota = new Vector3[5];
    public float[] pRoadPosID = { -400f, -200f, 0f, 200f, 400f };

    public void PlaySwitchRoleAudio(int role)
    {
        // Clip names follow Role_<id>_Switch, so role 1101 plays Role_1101_Switch.
        SEHAudioManager.Instance.PlayRoleAudio("Role_" + role + "_Switch");
    }

    public void CommonAudio(int role)
    {
        SEHAudioManager.Instance.PlayRoleAudio("Role_" + role + "_Common");
    }

    public void PlayIdleRoleAudio(int role, float seconds)
    {
        SEHAudioManager.Instance.PlayRoleAudio("Role_" + role + "_Idle", seconds);
    }

    public void StopAllRoleAudio()
    {
        SEHAudioManager.Instance.StopAllRoleAudio();
    }
}
