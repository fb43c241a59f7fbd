/*
 * Shows a second sky, built from entry 4 of the sky map data, at the world origin under this
 * object.
 */
using UnityEngine;

public class SkyBoxSubLogic : MonoBehaviour
{
    private GameObject curSkyObj;
    private static SkyBoxSubLogic mInstance = null;

    public static SkyBoxSubLogic Instance
    {
        get { return mInstance; }
        set { mInstance = value; }
    }

    public void InitSkyBox()
    {
        SkyClean();

        gameObject.SetActive(true);
        transform.position = Vector3.zero;
        // The index is fixed at 4, so the sky map data needs at least five entries.
        curSkyObj = Instantiate(CfgCollectorManager.Instance.pSkyMapData[4]);
        curSkyObj.transform.parent = transform;
        curSkyObj.transform.localPosition = Vector3.zero;
    }

    private void LateUpdate()
    {
    }

    public void CleanSkyBox()
    {
        // Only hides the object, so the instance is kept until InitSkyBox replaces it.
        gameObject.SetActive(false);
    }

    private void SkyClean()
    {
        if (curSkyObj != null) Destroy(curSkyObj);
    }
}
