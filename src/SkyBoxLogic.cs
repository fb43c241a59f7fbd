/*
 * Shows a sky prefab that follows the camera and sets linear scene fog to match it. SkyPrepareInit
 * has CfgCollectorManager load the sky map data. SetSkyMap_Begin then takes the prefab at the
 * given index, replaces any earlier sky under this object with it, and picks a fog color by id.
 * Each LateUpdate copies the camera's x and z and keeps the height at curHeight, so the sky stays
 * centered on the view. SetState and Release switch the first child on or off.
 */
using UnityEngine;

public class SkyBoxLogic : MonoBehaviour
{
    private Color curFogColor;
    private GameObject curSkyObj;

    private int curStyle;
    private Color DesertFogColor = new Color(0.80784315f, 0.48235294f, 0.30588236f, 1f);

    private float fogEndDistance = 231.1f;

    private float fogStartDistance = 18.63f;
    private Color ForestFogColor = new Color(0.5411765f, 0.73333335f, 0.94509804f, 1f);
    private Color IceFogColor = new Color(0.5411765f, 0.73333335f, 0.94509804f, 1f);
    private int curIdSkyMap;
    private int curHeight;

    private Color RainFogColor = new Color(0.13333334f, 0.17254902f, 0.34509805f, 1f);
    private static SkyBoxLogic mInstance = null;

    public static SkyBoxLogic Instance
    {
        get { return mInstance; }
        set { mInstance = value; }
    }

    public int GetSkyStyle()
    {
        return curStyle;
    }

    public void SkyPrepareInit()
    {
        CfgCollectorManager.Instance.InitSkyMapData();
    }

    public void SetSkyMap_Begin(int idSkyMap)
    {
        SetState(true);

        SkyClean();
        // The id indexes pSkyMapData directly, so it must fall within that collection, which
        // SkyPrepareInit fills.
        curSkyObj = Instantiate(CfgCollectorManager.Instance.pSkyMapData[idSkyMap]);
        curSkyObj.transform.parent = transform;
        curSkyObj.transform.localPosition = Vector3.zero;
        curSkyObj.transform.localEulerAngles = Vector3.zero;
        curIdSkyMap = idSkyMap;

        RenderSettings.fog = true;
        // Ids 0 to 3 each pick a color, and any other id, such as 7, falls to the default desert
        // color.
        switch (idSkyMap)
        {
            case 0:
                RenderSettings.fogColor = DesertFogColor;
                break;
            case 1:
                RenderSettings.fogColor = ForestFogColor;
                break;
            case 2:
                RenderSettings.fogColor = IceFogColor;
                break;
            case 3:
                RenderSettings.fogColor = RainFogColor;
                break;
            default:
                RenderSettings.fogColor = DesertFogColor;
                break;
        }
        // With linear fog, objects closer than 18.63 units show no fog, and fog reaches full
        // strength at 231.1 units.
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogStartDistance = fogStartDistance;
        RenderSettings.fogEndDistance = fogEndDistance;
    }

    public int GetCurIdSkyMap()
    {
        return curIdSkyMap;
    }

    private void SkyClean()
    {
        if (curSkyObj != null) Destroy(curSkyObj);
    }

    private void LateUpdate()
    {
        // LateUpdate runs after the camera has moved this frame, so the sky tracks the camera's
        // final position without lag.
        if (SEHCameraManage.Instance != null)
            transform.position = new Vector3(SEHCameraManage.Instance.transform.position.x, curHeight, SEHCameraManage.Instance.transform.position.z);
    }

    public void InitSkyBox()
    {
        transform.position = new Vector3(0, curHeight, 0);
    }

    public void SetState(bool flag)
    {
        // The guard keeps GetChild from throwing when no sky has been created yet.
        if (transform.childCount != 0)
            transform.GetChild(0).gameObject.SetActive(flag);
    }

    public void Release()
    {
        SetState(false);
    }
}
