/*
 * Wraps a menu character model and its shadow. Init loads the prefab named after the role with a
 * _UI suffix and returns false when none exists; the setters then place the model. Show, Hide and
 * pTransform tolerate a missing model, while the transform setters need a successful Init first.
 */
using UnityEngine;

public class UICharacter
{
    private GameObject mModel;
    private Animator mAnimator;

    public Animator pAnimator { get { return mAnimator; } }
    public Transform pTransform { get { return mModel == null ? null : mModel.transform; } }
    public Transform parent { set { mModel.transform.parent = value; } }
    public Vector3 localPosition { set { mModel.transform.localPosition = value; } }
    public Quaternion localRotation { set { mModel.transform.localRotation = value; } }
    public Vector3 localScale { set { mModel.transform.localScale = value; } }

    public bool Init(string name)
    {
        // Role 1101 loads Prefabs/Characters/1101_UI.
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Characters/" + name + "_UI");
        if (prefab == null)
        {
            return false;
        }
        mModel = Object.Instantiate(prefab);
        mAnimator = mModel.GetComponent<Animator>();
        return true;
    }

    public void Show()
    {
        if (mModel != null)
        {
            mModel.SetActive(true);
        }
    }

    public void Hide()
    {
        if (mModel != null)
        {
            mModel.SetActive(false);
        }
    }

    public void Release()
    {
        Object.Destroy(mModel);
        // Cleared so Show and Hide do nothing after release.
        mModel = null;
    }
}

public class UICharacterShadow
{
    private GameObject mShadow;

    public bool InitShadow(Transform model, string roleName, int index)
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Characters/Shadow");
        if (prefab == null || model == null)
        {
            return false;
        }
        // Parented to the model, so the shadow follows it and is destroyed with it.
        mShadow = Object.Instantiate(prefab, model);
        return true;
    }

    public void Release()
    {
        Object.Destroy(mShadow);
    }
}
