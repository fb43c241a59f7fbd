/*
 * Shows 3D idle models in the UI by rendering them off-screen. The unit builds one root holding an
 * orthographic camera that draws into its own 512 by 512 texture, plus a container for the models,
 * and assigns that texture to the given raw image. Models are instantiated from a Resources path
 * format, and the last one's Animator is kept. Releasing destroys the whole root.
 */
using UnityEngine;

/// <summary>
/// Renders the idle models into a texture shown on a raw image.
/// </summary>
public class RenderIdleUnit
{
    private RenderTexObj mRenderTexObj;
    private Transform mIdleTrans;
    private Animator mAnimator;

    public RenderTexObj pRenderTexObj { get { return mRenderTexObj; } }
    public Transform pIdleTrans { get { return mIdleTrans; } }
    public Animator pAnimator { get { return mAnimator; } }

    public RenderIdleUnit(UIRawImage target)
    {
        Transform rig = new GameObject("RenderIdleUnit").transform;
        mRenderTexObj = new GameObject("Camera").AddComponent<RenderTexObj>();
        mRenderTexObj.transform.parent = rig;
        mIdleTrans = new GameObject("Idles").transform;
        mIdleTrans.parent = rig;
        // The camera component's Awake ran when it was added, so its texture already exists here.
        target.SetTexture(mRenderTexObj.pRenderTexture);
    }

    public void ClearIdles(float camY)
    {
        for (int i = 0; i < mIdleTrans.childCount; i++)
        {
            Object.Destroy(mIdleTrans.GetChild(i).gameObject);
        }
        // The camera sits 10 units behind the container on z, at the given height.
        mRenderTexObj.transform.localPosition = new Vector3(0f, camY, -10f);
    }

    public Animator AddIdle(int id, Vector3 pos, string format)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(string.Format(format, id)), mIdleTrans);
        go.name = id.ToString();
        go.transform.localPosition = pos;
        mAnimator = go.GetComponent<Animator>();
        return mAnimator;
    }

    public void ReleaseSourse()
    {
        Object.Destroy(mIdleTrans.parent.gameObject);
    }
}

public class RenderTexObj : MonoBehaviour
{
    private Camera mCamera;

    public float pCameraOrthographicSize { set { mCamera.orthographicSize = value; } }
    public RenderTexture pRenderTexture { get { return mCamera.targetTexture; } }

    void Awake()
    {
        mCamera = gameObject.AddComponent<Camera>();
        mCamera.orthographic = true;
        mCamera.targetTexture = new RenderTexture(512, 512, 24);
    }
}
