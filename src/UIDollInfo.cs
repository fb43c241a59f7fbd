/*
 * Panel whose three buttons share one click handler; on hide it sets a complaint image's
 * visibility from a system flag and fires a one-shot callback. Doll and click buttons hide the
 * panel and start the doll game act; close only hides it.
 */
using UnityEngine;

public class UIDollInfo : UIElement {

	private UIImage mImgComplaint;
	private UIButton mBtnDoll;
    private UIButton mBtnClick;
    private UIButton mBtnClose;

    private System.Action<bool> mHideAction;
    public System.Action<bool> pHideAction { set { mHideAction = value; } }
    
	protected override void OnCreate () {
		mBtnDoll = this.GetElement<UIButton> ("TopRight/Layout/BtnDoll");
        mBtnDoll.NeedAnimate = false;
        mBtnDoll.OnBindEventClick(ButtonClick);

		mImgComplaint = this.GetElement<UIImage> ("TopRight/Layout/BtnComplaint");

        mBtnClose = this.GetElement<UIButton>("Content/CloseContent/BtnClose");
        mBtnClose.OnBindEventClick(ButtonClick);

        mBtnClick = this.GetElement<UIButton>("Content/BtnClick");
        mBtnClick.OnBindEventClick(ButtonClick);
	}

    protected override void OnHide()
    {
        base.OnHide();

        // Hidden first so the image stays hidden unless TouShu_Ctl returns exactly 1.
        mImgComplaint.Hide();
        if (SingletonNoMono<SystemCaller>.Instance.TouShu_Ctl() == 1)
        {
            mImgComplaint.Show();
        }

        if (mHideAction != null)
        {
            mHideAction(true);
            // Cleared after the call, so each assigned callback runs once.
            mHideAction = null;
        }
    }

	private void ButtonClick(GameObject go){
        // Matches the sender's GameObject; other senders do nothing.
        if (go == mBtnClick.gameObject || go == mBtnDoll.gameObject)
        {
            this.Hide();
            SingletonNoMono<SystemCaller>.Instance.DollGameAct();
        }
        else if (go == mBtnClose.gameObject)
        {
            this.Hide();
        }
	}
}
