/*
 * Sets up a race on entering and tears it down on leaving. On entering, it reads the current level
 * from config data by the player's unique level id and prepares that level's sky. It then creates
 * the follow camera, the cars and the level tracking, shows the game panel with the level's game
 * type, and starts the countdown. OnLeave releases the sky and cars, destroys the camera and
 * clears the in-game flag.
 */
using UnityEngine;

/// <summary>
/// The race of the player's chosen level, role and car.
/// </summary>
public class GSDCar : GS
{
    private GameObject mObjCamera;

    public override void OnEnter()
    {
        MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame = true;
        RCPlayerData pd = RCPlayerData.Instance;
        CMLevelData level = ConfigDataT<CMLevelData>.dataMap[pd.pCurUniqueLevelID];

        if (SkyBoxLogic.Instance == null)
        {
            SkyBoxLogic.Instance = new GameObject("SkyBox").AddComponent<SkyBoxLogic>();
        }
        SkyBoxLogic.Instance.SkyPrepareInit();
        SkyBoxLogic.Instance.SetSkyMap_Begin(level.pSkyId);
        SkyBoxLogic.Instance.InitSkyBox();

        mObjCamera = new GameObject("Camera");
        mObjCamera.AddComponent<SEHCameraManage>();
        SEHCharacterManager.Instance.CreateRace(pd.pInGameModelName, pd.pInGameCarName);
        SceneSectionManager.Instance.Init(level);

        CMGamePanel panel = CreateAndGetUIPage<CMGamePanel>();
        panel.pEGameType = level.pGameType;
        panel.Show();
        SEHGameBeginManage.Instance.Begin();
    }

    public override void OnLeave()
    {
        SkyBoxLogic.Instance.Release();
        SEHCharacterManager.Instance.Release();
        Object.Destroy(mObjCamera);
        MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame = false;
        base.OnLeave();
    }
}
