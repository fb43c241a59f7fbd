/*
 * Builds one UI character per name in a fixed prefab list, parents each under this object, and
 * keeps them in a list, a name-keyed character dictionary, a name-keyed animator map and a shadow
 * list. One stored index picks the shown character. Stepping left or right wraps around, hides
 * every model, shows the chosen one and then picks a car through a UICarManager that Init creates.
 * Init must run before any other call, because it allocates the collections and the car manager.
 * OnDestroy releases the models, shadows and car manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class CJRoleManage : MonoBehaviour
{
    private List<UICharacter> m_lstModel;
    private Dictionary<string, UICharacter> m_dicModel;
    private Dictionary<string, Animator> mDicModelAnim;
    private List<UICharacterShadow> mShadowList;
    /// <summary>
    /// Array order fixes each model's index, used by m_iModelID and the left/right wrap. The names
    /// also key both dictionaries, so they must be unique or Dictionary.Add throws during Init.
    /// </summary>
    private string[] modelPrefabsName = new string[] { "1101", "2101", "3101", "4101", "5101" };

    /// <summary>
    /// 当前显示的  Index
    /// </summary>
    private int m_iModelID;

    private UICarManager mCarManager;

    public List<UICharacter> pModelList
    {
        get
        {
            return m_lstModel;
        }
    }

    public int pModelId
    {
        get
        {
            return m_iModelID;
        }
    }

    public UICarManager pCarManager
    {
        get
        {
            return mCarManager;
        }
    }

    public void Init()
    {
        m_lstModel = new List<UICharacter>();
        m_dicModel = new Dictionary<string, UICharacter>();
        mDicModelAnim = new Dictionary<string, Animator>();
        mShadowList = new List<UICharacterShadow>();
        for (int i = 0; i < modelPrefabsName.Length; i++)
        {
            UICharacter character = new UICharacter();
            // A character whose Init fails is still hidden and added, which keeps list positions
            // aligned with prefab positions; only its transform setup is skipped.
            if (character.Init(modelPrefabsName[i]))
            {
                character.parent = transform;
                character.localPosition = Vector3.zero;
                character.localRotation = Quaternion.identity;
                character.localScale = Vector3.one;
            }
            character.Hide();
            m_lstModel.Add(character);
            m_dicModel.Add(modelPrefabsName[i], character);

            mDicModelAnim.Add(modelPrefabsName[i], character.pAnimator);
            // InitShadow reads m_lstModel[i], so it must follow the Add above. Failed shadows are
            // not stored, so shadow positions may not match model positions.
            InitShadow(modelPrefabsName[i], i);
        }

        // Layer 5 is Unity's built-in UI layer; only this object's own layer is set, not its
        // children's.
        gameObject.layer = 5;

        CreateCar();
    }
    /// <summary>
    /// 得到当前模型id
    /// </summary>
    /// <returns></returns>
    public string GetCurrentId()
    {
        // Falls back to the first name when the index is out of range; GetCurModelName has no such
        // guard.
        if (m_iModelID < 0 || m_iModelID >= modelPrefabsName.Length)
        {
            return "1101";
        }

        return modelPrefabsName[m_iModelID];
    }
    /// <summary>
    ///   得到当前模型id
    /// </summary>
    /// <param name="characterId">模型Id</param>
    /// <returns></returns>
    public int GetCurID(string characterId)
    {
        // A match also stores the index. An unknown id returns 0 but leaves m_iModelID unchanged,
        // so the result and the stored index can disagree.
        for (int i = 0; i < modelPrefabsName.Length; ++i)
        {
            if (characterId == modelPrefabsName[i])
            {
                m_iModelID = i;

                return i;
            }
        }

        return 0;
    }
    /// <summary>
    /// 得到当前模型id
    /// </summary>
    /// <returns></returns>
    public int GetCurID()
    {
        return m_iModelID;
    }


    public string MoveLeft()
    {
        m_iModelID--;
        // With five models at index 0, the decrement gives -1, which wraps to 4 and returns
        // "5101".
        if (m_iModelID < 0)
        {
            m_iModelID = m_lstModel.Count - 1;
        }
        ActiveModel(m_iModelID);
        SwtichCar();

        return modelPrefabsName[m_iModelID];
    }

    public string MoveRight()
    {
        m_iModelID++;
        // With five models at index 4, the increment gives 5, which exceeds 4 and resets to 0.
        if (m_iModelID > m_lstModel.Count - 1)
        {
            m_iModelID = 0;
        }
        ActiveModel(m_iModelID);
        SwtichCar();

        return modelPrefabsName[m_iModelID];
    }

    private void ActiveModel(int _modelID)
    {
        foreach (var _model in m_lstModel)
        {
            _model.Hide();
        }
        m_lstModel[_modelID].Show();
    }

    public void ShowCurModel()
    {
        foreach (var _model in m_lstModel)
        {
            _model.Hide();
        }
        m_lstModel[m_iModelID].Show();
    }

    public void ShowAllModel()
    {
        foreach (var _model in m_lstModel)
        {
            _model.Show();
        }
    }

    public void HideAllModel()
    {
        foreach (var _model in m_lstModel)
        {
            _model.Hide();
        }
    }

    public void ActiveModel(string _key)
    {
        foreach (var _model in m_lstModel)
        {
            _model.Hide();
        }

        // An unknown key leaves m_iModelID unchanged, and the lookup below then throws
        // KeyNotFoundException after every model is already hidden.
        for (int i = 0; i < modelPrefabsName.Length; i++)
        {
            if (modelPrefabsName[i] == _key)
            {
                m_iModelID = i;
                break;
            }
        }
        // Rotation is reset so the shown model faces its default direction.
        m_dicModel[_key].localRotation = Quaternion.identity;
        m_dicModel[_key].Show();
    }

    public string GetCurModelName()
    {
        return modelPrefabsName[m_iModelID];
    }

    public void PlayTriggerAni(int roleName, string triggerName = "SelectTrigger")
    {
        foreach (var items in mDicModelAnim)
        {
            // The numeric id is compared as text, so 2101 matches the key "2101".
            if (items.Key.Equals(roleName.ToString()))
            {
                items.Value.SetTrigger(triggerName);
            }
        }
    }

    public void Destroy()
    {
        OnDestroy();
    }

    private void OnDestroy()
    {
        if (null != m_lstModel)
        {
            foreach (var _lst in m_lstModel)
            {
                _lst.Release();
            }
            // Clearing after release means a later OnDestroy pass finds these collections empty.
            m_lstModel.Clear();
        }

        if (null != m_dicModel)
        {
            foreach (var _dic in m_dicModel)
            {
                _dic.Value.Release();
            }
            m_dicModel.Clear();
        }

        if (null != mDicModelAnim)
            mDicModelAnim.Clear();
        if (null != mShadowList)
        {
            foreach (var shadow in mShadowList)
            {
                shadow.Release();
            }
            mShadowList.Clear();
        }
        if (mCarManager != null)
            mCarManager.Release();
    }

    private void InitShadow(string roleName, int index)
    {
        UICharacterShadow uiCharacterShawdow = new UICharacterShadow();
        if (uiCharacterShawdow.InitShadow(m_lstModel[index].pTransform, roleName, index))
        {
            mShadowList.Add(uiCharacterShawdow);
        }
    }

    private void CreateCar()
    {
        if (mCarManager == null)
        {
            // The new object has no parent, so these local values are also its world placement. It
            // starts inactive until a car is shown.
            GameObject tmpObj = new GameObject("UICarManager");
            tmpObj.transform.localPosition = new Vector3(2.79f, 0.12f, 1.5f);
            tmpObj.transform.localEulerAngles = new Vector3(0, 90, 0);
            tmpObj.transform.localScale = Vector3.one;
            mCarManager = tmpObj.AddComponent<UICarManager>();
            mCarManager.gameObject.SetActive(false);
            mCarManager.Create();
        }
    }


    /// <summary>
    /// 根据角色切换对应的车辆
    ///当位置是4101时 切换到14101相应的车辆，切换新车辆的时候需要先将该车辆切换回 
    /// </summary>
    public void SwtichCar()
    {

        // Entering 4101 saves the current car in pLastCarSpecial and shows 14101. Leaving restores
        // the saved car and resets the slot to 0. For example, with car 12 shown, moving to 4101
        // stores 12 and shows 14101; moving on to 5101 shows 12 again and clears the slot.
        // mCarManager must already exist, so Init has to run first.
        if (modelPrefabsName[m_iModelID].Equals("4101"))
        {
            mCarManager.pLastCarSpecial = mCarManager.GetCurCarId();
            mCarManager.ActiveCar(14101);
        }
        else if (mCarManager.pLastCarSpecial != 0)
        {
            mCarManager.ActiveCar(mCarManager.pLastCarSpecial);
            mCarManager.pLastCarSpecial = 0;
        }
        else
        {
            // If no special car is saved, the current car is shown again.
            mCarManager.pLastCarId = mCarManager.GetCurCarId();
            if (mCarManager.pLastCarId == 14101)
            {
                //如果当前是警车则显示公安车
                mCarManager.pLastCarId = 16101;
            }
            mCarManager.ActiveCar(mCarManager.pLastCarId);
        }

    }
}
