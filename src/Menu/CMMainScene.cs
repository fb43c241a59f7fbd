using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's backdrop page: the rendered role, its shadow, the car image and the car effects.
/// </summary>
public class CMMainScene : UIBoxBase
{
    private Transform mCarEffect;

    public UIRawImage pRawImgRole { get; private set; }
    public UIRawImage pRawImgShadow { get; private set; }
    public UIImage pImgCar { get; private set; }

    protected override void OnCreate()
    {
        base.OnCreate();
        pRawImgRole = GetElement<UIRawImage>("RawImgRole");
        pRawImgShadow = GetElement<UIRawImage>("RawImgShadow");
        pImgCar = GetElement<UIImage>("ImgCar");
        mCarEffect = transform.FindChild("CarEffect");
    }

    public void DisplayCarEffect(string name)
    {
        for (int i = 0; i < mCarEffect.childCount; i++)
        {
            GameObject go = mCarEffect.GetChild(i).gameObject;
            go.SetActive(go.name == name);
        }
    }
}

/// <summary>
/// Shows the player's count of item 20005.
/// </summary>
public class UICostInfo : UIElement
{
    private Text mText;

    protected override void OnCreate()
    {
        mText = GetComponent<Text>();
    }

    void Update()
    {
        mText.text = RCPlayerData.Instance.GetItemNum(20005).ToString();
    }
}
