/*
 * Builds the UI element layer. Every element runs OnCreate at most once, triggered by Awake, Show,
 * Hide or a GetElement lookup, whichever comes first, so pages work before their object has ever
 * been active. Pages bind an optional BtnClose child to Hide, and buttons forward pointer events
 * to the actions bound on them. The small wrappers only set a sprite, text or texture on the
 * component of their own object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIElement : MonoBehaviour
{
    private bool mIsCreated;

    public bool pIsShow { get; private set; }

    protected virtual void Awake()
    {
        Create();
    }

    private void Create()
    {
        // The flag stops a second OnCreate when Awake runs after an earlier lookup already created
        // the element.
        if (!mIsCreated)
        {
            mIsCreated = true;
            OnCreate();
        }
    }

    public void Show()
    {
        Create();
        gameObject.SetActive(true);
        pIsShow = true;
        OnShow();
    }

    /// <summary>
    /// The object stays active when OnHide showed it again (a hide callback reopening the page).
    /// </summary>
    public void Hide()
    {
        Create();
        // Cleared before OnHide, so a Show called from inside OnHide sets it back to true and the
        // deactivation below is skipped.
        pIsShow = false;
        OnHide();
        if (!pIsShow)
        {
            gameObject.SetActive(false);
        }
    }

    public T GetElement<T>(string path) where T : Component
    {
        Create();
        // The path is relative to this transform; a missing child yields null, which callers such
        // as the BtnClose binding check for.
        Transform child = transform.FindChild(path);
        T element = child == null ? null : child.GetComponent<T>();
        UIElement uiElement = element as UIElement;
        if (uiElement != null)
        {
            // A child element found before its own Awake ran, as in an inactive hierarchy, is
            // created here so its fields are ready.
            uiElement.Create();
        }
        return element;
    }

    protected virtual void OnCreate() { }
    protected virtual void OnShow() { }
    protected virtual void OnHide() { }
}

public class UIBoxBase : UIElement
{
    public Canvas pCanvas
    {
        get { return GetComponent<Canvas>(); }
    }

    protected override void OnCreate()
    {
        UIButton btnClose = GetElement<UIButton>("BtnClose");
        if (btnClose != null)
        {
            // Every page with a BtnClose child hides on that button, as long as subclasses call
            // base.OnCreate.
            btnClose.OnBindEventClick(go => Hide());
        }
    }

    protected virtual void OnButtonClick(GameObject go) { }
    protected virtual void OnButtonDown(GameObject go) { }
    protected virtual void OnButtonUp(GameObject go) { }
}

public class UIButton : UIElement, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public bool NeedAnimate = true;
    private Action<GameObject> mOnClick;
    private Action<GameObject> mOnDown;
    private Action<GameObject> mOnUp;

    /// <summary>
    /// Bindings add to the delegate, so binding the same action twice runs it twice per click.
    /// </summary>
    public void OnBindEventClick(Action<GameObject> action) { mOnClick += action; }
    public void OnBindEventDown(Action<GameObject> action) { mOnDown += action; }
    public void OnBindEventUp(Action<GameObject> action) { mOnUp += action; }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (mOnClick != null)
        {
            mOnClick(gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (NeedAnimate)
        {
            // Shrinks to 90 percent while pressed; the up handler restores full scale.
            transform.localScale = Vector3.one * 0.9f;
        }
        if (mOnDown != null)
        {
            mOnDown(gameObject);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (NeedAnimate)
        {
            transform.localScale = Vector3.one;
        }
        if (mOnUp != null)
        {
            mOnUp(gameObject);
        }
    }

    public void SetSprit(Sprite sprite)
    {
        GetComponent<Image>().sprite = sprite;
    }
}

public class UIImage : UIElement
{
    public Image image
    {
        get { return GetComponent<Image>(); }
    }

    public void SetSprit(Sprite sprite)
    {
        image.sprite = sprite;
    }
}

public class UIText : UIElement
{
    public void SetText(string text)
    {
        GetComponent<Text>().text = text;
    }

    public void SetText(int value)
    {
        SetText(value.ToString());
    }
}

public class UIRawImage : UIElement
{
    public void SetTexture(Texture texture)
    {
        GetComponent<RawImage>().texture = texture;
    }
}
