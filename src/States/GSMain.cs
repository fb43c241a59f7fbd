using UnityEngine;

/// <summary>
/// The menu: the sub sky at the origin, the main scene and the main panel.
/// </summary>
public class GSMain : GS
{
    public override void OnEnter()
    {
        CfgCollectorManager.Instance.InitSkyMapData();
        if (SkyBoxSubLogic.Instance == null)
        {
            SkyBoxSubLogic.Instance = new GameObject("SkyBoxSub").AddComponent<SkyBoxSubLogic>();
        }
        SkyBoxSubLogic.Instance.InitSkyBox();
        CreateAndGetUIPage<CMMainScene>().Show();
        CreateAndGetUIPage<CMMainPanel>().Show();
    }

    public override void OnLeave()
    {
        SkyBoxSubLogic.Instance.CleanSkyBox();
        base.OnLeave();
    }
}
