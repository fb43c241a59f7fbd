/*
 * Runs the screen flow. GameStateManager holds one current state and swaps it by calling OnLeave
 * on the old state, then creating and entering the new one. Each state caches its pages by type,
 * instantiating a page prefab from Resources under the shared canvas on first request, and
 * destroys them all when it is left. UIManager opens gift and tip pages on the current state and
 * chains gifts through their close callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A game state: keeps the pages it made, one per type, and destroys them when left.
/// </summary>
public class GS
{
    private Dictionary<Type, UIBoxBase> mPages = new Dictionary<Type, UIBoxBase>();

    public T GetUIPage<T>() where T : UIBoxBase
    {
        mPages.TryGetValue(typeof(T), out UIBoxBase page);
        // Returns null when no page of that type was made in this state yet; this method never
        // creates one.
        return page != null ? (T)page : null;
    }

    public T CreateAndGetUIPage<T>() where T : UIBoxBase
    {
        T page = GetUIPage<T>();
        if (page == null)
        {
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + typeof(T).Name), UIManager.Instance.pCanvase.transform);
            go.name = typeof(T).Name;
            // Made inactive so a new page stays hidden until its Show is called.
            go.SetActive(false);
            page = go.GetComponent<T>();
            mPages[typeof(T)] = page;
        }
        return page;
    }

    public virtual void OnEnter() { }

    public virtual void OnLeave()
    {
        foreach (UIBoxBase page in mPages.Values)
        {
            if (page != null)
            {
                UnityEngine.Object.Destroy(page.gameObject);
            }
        }
        // Clearing lets a later request in the same state instantiate fresh pages instead of
        // returning destroyed ones.
        mPages.Clear();
    }
}

public class GameStateManager : SingletonNoMono<GameStateManager>
{
    public GS pCurrentGS { get; private set; }

    public void ChangeGS<T>() where T : GS, new()
    {
        if (pCurrentGS != null)
        {
            pCurrentGS.OnLeave();
        }
        pCurrentGS = new T();
        pCurrentGS.OnEnter();
    }
}

public class UIManager : SingletonNoMono<UIManager>
{
    private Canvas mCanvase;

    public Canvas pCanvase
    {
        get
        {
            if (mCanvase == null)
            {
                mCanvase = new GameObject("UIRoot").AddComponent<Canvas>();
            }
            return mCanvase;
        }
    }

    public void GiftClick(int id)
    {
        OpenGift(id, null);
    }

    public void GiftClickSingle(int id)
    {
        OpenGift(id, null);
    }

    /// <summary>
    /// Opens the gifts one after another, each when the last one closes, then calls onEnd with the
    /// last one's result.
    /// </summary>
    public void GiftClickList(List<int> ids, Action<bool> onEnd = null)
    {
        GiftAt(ids, 0, onEnd);
    }

    private void GiftAt(List<int> ids, int index, Action<bool> onEnd)
    {
        // All gifts share the state's one CMGiftPanel, and the callback runs inside that panel's
        // hide. For ids {230, 240}, the second gift is set up and shown on the same panel as the
        // first closes, and onEnd gets the second's paid flag.
        OpenGift(ids[index], flag =>
        {
            if (index + 1 < ids.Count)
            {
                GiftAt(ids, index + 1, onEnd);
            }
            else if (onEnd != null)
            {
                onEnd(flag);
            }
        });
    }

    private void OpenGift(int id, Action<bool> onClose)
    {
        CMGiftPanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMGiftPanel>();
        panel.Setdata(id, onClose);
        panel.Show();
    }

    public void ShowTip(Action<bool> ok, Action<bool> cancel, EnumDataDef.TipType type, string text)
    {
        CMTipPanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMTipPanel>();
        panel.SetData(ok, cancel, type, text);
        panel.Show();
    }
}
