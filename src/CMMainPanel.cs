/*
 * Drives the main menu panel: choosing a role, showing the 3D role and car image, showing or
 * hiding feature icons, and popups that appear when the panel opens. OnCreate looks up every child
 * element by a fixed hierarchy path and binds the button handlers, so it must run before OnShow.
 * OnShow registers the panel for player-data notifications, caches the player data in pd, then
 * runs CommonPart: effects, the daily free-toy reset, icon visibility, role activation, and a
 * popup chain (guide, or sign, then doll info, then free toy). Update ticks the online-award
 * countdown and the hold-to-touch role animation. Button handlers mostly open pages from the
 * current game state. OnHide undoes the registration, timers and render units that OnShow set up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CMMainPanel : UIBoxBase, IUpdateInfo
{

    /// <summary>
    /// Format string for sprite paths: string.Format(PATH, "ks_02") gives
    /// "Image/CM/CMMainPanel/ks_02". RefreshUI and Render3DCar also pass config values, so a value
    /// of 6 loads "Image/CM/CMMainPanel/6".
    /// </summary>
    private const string PATH = "Image/CM/CMMainPanel/{0}";

    // 玩家信息
    private RCPlayerData pd = null;

    // 功能按键
    private GameObject mObjFuncBtns = null;

    // 待机渲染单元
    private RenderIdleUnit mIdleRole = null;
    /// <summary>
    /// OnHide releases both units and sets them to null. Render3DRole builds mIdleRole again on the
    /// next show.
    /// </summary>
    private RenderIdleUnit mIdleCar = null;

    #region 角色选择
    private UIButton mBtnLeft = null;
    private UIButton mBtnRight = null;
    private UIButton mBtnHitRole = null;
    // 角色点
    private GameObject mObjPoint = null;
    /// <summary>
    /// Holds child 0 of each cloned point, one per entry in MainSceneDef.Instance.pRoleName.
    /// DisplayPoints turns on only the entry at the current model index.
    /// </summary>
    private List<GameObject> mListPoints = new List<GameObject>();
    #endregion

    #region 车辆
    // 车辆按钮
    private UIButton mBtnGarage = null;
    #endregion

    #region 开始
    // 开始按钮
    private UIImage mImgStartContent = null;
    private UIButton mBtnStart = null;
    /// <summary>
    /// Entry 0 of each list is the start-content image for the released (light) and pressed (dark)
    /// states. Entry 1 of the light list is the start-button sprite RefreshUI uses for an unlocked
    /// role.
    /// </summary>
    private List<Sprite> mListLightStart = null;
    private List<Sprite> mListDarkStart = null;
    #endregion

    #region 礼包
    private UIButton mBtnGarage2 = null;
    private UIButton mBtnWOGift = null;
    private UIButton mBtnEGGift = null;
    private UIButton mBtnMMGift = null;
    #endregion

    #region 任务
    // 任务按钮
    private UIButton mBtnTask = null;
    #endregion

    #region 商店
    // 商店按钮
    private UIButton mBtnShop = null;
    #endregion

    #region 签到
    // 签到按钮
    private UIButton mBtnSign = null;
    #endregion

    #region 在线时长奖励
    // 在线时长奖励按钮
    private UIButton mBtnAward = null;
    // 红点提示
    private UIImage mImgAwardTip = null;
    // 时长文本
    private UIText mTxtAward = null;
    // 奖励数量
    private int mAwardTimeSplitLength = 0;
    #endregion

    #region 更过游戏
    private UIButton mBtnMore = null;
    #endregion

    #region 更多活动
    private UIButton mBtnActivity = null;
    #endregion

    #region 节日活动
    private UIButton mBtnHoliday = null;
    #endregion

    #region 娃娃机
    private UIButton mBtnDoll = null;
    /// <summary>
    /// OnCreate hides this. LowPriority shows it once, the first time the doll game is enabled.
    /// </summary>
    private UIDollInfo mUIDollInfo = null;
    #endregion

    #region 设置
    private UIButton mBtnSetting = null;
    #endregion

    #region 投诉
    private UIButton mBtnComplaint = null;
    #endregion

    #region 玩家信息
    private UICostInfo mUICostInfo = null;
    #endregion

    // 角色管理
    private CJRoleManage mRoleManager = null;

    // 车辆管理
    private UICarManager mCarManager = null;

    // 光效
    private Transform mTransEffect = null;

    //独特光效
    private GameObject mObjUniqueLightEft = null;

    public GameObject pObjFuncBtns { get { return mObjFuncBtns; } }

    public UIText pTxtAward { get { return mTxtAward; } }

    protected override void OnCreate()
    {
        // 父对象
        mObjFuncBtns = transform.FindChild("FuncBtns").gameObject;

        #region 角色选择
        mBtnLeft = this.GetElement<UIButton>("FuncBtns/CommonBtn/BtnLeft");
        mBtnLeft.OnBindEventClick(OnButtonClick);
        mBtnRight = this.GetElement<UIButton>("FuncBtns/CommonBtn/BtnRight");
        mBtnRight.OnBindEventClick(OnButtonClick);
        mBtnHitRole = this.GetElement<UIButton>("FuncBtns/CommonBtn/BtnHitRole");
        // The hit-role area binds down and up instead of click. Holding it keeps mIsHitRole true,
        // so Update keeps the touch animation playing until release.
        mBtnHitRole.OnBindEventDown(OnButtonDown);
        mBtnHitRole.OnBindEventUp(OnButtonUp);

        Transform objPoints = transform.FindChild("FuncBtns/CommonBtn/Points");
        // The first child is the template. It is hidden so only its clones show. Each clone is
        // added under the same parent, so with 4 role names there are 4 visible points and
        // mListPoints has 4 entries.
        mObjPoint = objPoints.GetChild(0).gameObject;
        mObjPoint.SetActive(false);
        for (int i = 0, imax = MainSceneDef.Instance.pRoleName.Length; i < imax; i++)
        {
            GameObject go = Instantiate(mObjPoint, mObjPoint.transform.parent);
            go.SetActive(true);
            // Stores the clone's first child, which is the part DisplayPoints toggles. The clone
            // itself stays active.
            mListPoints.Add(go.transform.GetChild(0).gameObject);
        }



        #endregion

        #region 车辆
        mBtnGarage = this.GetElement<UIButton>("FuncBtns/RightGroup/RankContent/BtnGarage");
        mBtnGarage.OnBindEventClick(OnButtonClick);
        #endregion

        #region 开始
        mImgStartContent = this.GetElement<UIImage>("FuncBtns/RightGroup/StartContent");
        mBtnStart = this.GetElement<UIButton>("FuncBtns/RightGroup/StartContent/BtnStart");
        // Press feedback for this button comes from swapping mImgStartContent sprites in
        // OnButtonDown and OnButtonUp.
        mBtnStart.NeedAnimate = false;
        // Start acts on release (OnButtonUp) rather than click, so the pressed sprite can show
        // while the button is held.
        mBtnStart.OnBindEventDown(OnButtonDown);
        mBtnStart.OnBindEventUp(OnButtonUp);
        mListLightStart = new List<Sprite>();
        mListLightStart.Add(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, "ks_02")));// 角色亮状态 [0] 可以领取
        mListLightStart.Add(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, "ks_04"))); // 暗无需截取图的图片
        mListDarkStart = new List<Sprite>();
        mListDarkStart.Add(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, "ks_01")));// 角色暗状态 [0] 可以领取
        mListDarkStart.Add(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, "ks_03"))); // 角色暗状态 [1] 无法领取
        #endregion

        #region 礼包
        mBtnGarage2 = this.GetElement<UIButton>("FuncBtns/LeftGroup/BtnGarage2");
        mBtnGarage2.OnBindEventClick(OnButtonClick);
        mBtnWOGift = this.GetElement<UIButton>("FuncBtns/LeftGroup/Layout/BtnWOGift");
        mBtnWOGift.OnBindEventClick(OnButtonClick);
        mBtnEGGift = this.GetElement<UIButton>("FuncBtns/LeftGroup/Layout/BtnEGGift");
        mBtnEGGift.OnBindEventClick(OnButtonClick);
        mBtnMMGift = this.GetElement<UIButton>("FuncBtns/LeftGroup/Layout/BtnMMGift");
        mBtnMMGift.OnBindEventClick(OnButtonClick);
        #endregion

        #region 任务
        mBtnTask = this.GetElement<UIButton>("FuncBtns/BottomLeft/Layout/BtnTask");
        mBtnTask.OnBindEventClick(OnButtonClick);
        #endregion

        #region 商店
        mBtnShop = this.GetElement<UIButton>("FuncBtns/BottomLeft/Layout/BtnShop");
        mBtnShop.OnBindEventClick(OnButtonClick);
        #endregion

        #region 签到
        mBtnSign = this.GetElement<UIButton>("FuncBtns/BottomLeft/Layout/BtnSign");
        mBtnSign.OnBindEventClick(OnButtonClick);
        #endregion

        #region 在线时间
        mBtnAward = this.GetElement<UIButton>("FuncBtns/BottomLeft/Layout/BtnAward");
        mBtnAward.OnBindEventClick(OnButtonClick);
        // 标记UI组件
        mImgAwardTip = this.GetElement<UIImage>("FuncBtns/BottomLeft/Layout/BtnAward/Image");
        mTxtAward = this.GetElement<UIText>("FuncBtns/BottomLeft/Layout/BtnAward/Text");
        // The number of online-time splits is cached once here. Update and OnLineAward compare
        // pOnLineAwardIndex to it to tell whether any award remains, so a later change in the
        // split array's length is not seen.
        mAwardTimeSplitLength = MonoSingleton<ActivityOnlineCtl>.Instance.pOnLineTimeSplit.Length;
        #endregion

        #region 更多游戏
        mBtnMore = this.GetElement<UIButton>("FuncBtns/BottomLeft/Layout/BtnMore");
        mBtnMore.OnBindEventClick(OnButtonClick);
        #endregion
        #region 更多活动
        mBtnActivity = this.GetElement<UIButton>("FuncBtns/BottomLeft/Layout/BtnActivity");
        mBtnActivity.OnBindEventClick(OnButtonClick);
        #endregion

        #region 节日活动
        mBtnHoliday = this.GetElement<UIButton>("FuncBtns/BottomLeft/Layout/BtnHoliday");
        mBtnHoliday.OnBindEventClick(OnButtonClick);
        #endregion

        #region 娃娃机游戏
        mBtnDoll = this.GetElement<UIButton>("FuncBtns/TopRight/Layout/BtnDoll");
        mBtnDoll.OnBindEventClick(OnButtonClick);
        mUIDollInfo = this.GetElement<UIDollInfo>("UIDollInfo");
        mUIDollInfo.Hide();
        #endregion

        #region 设置
        mBtnSetting = this.GetElement<UIButton>("FuncBtns/TopRight/Layout/BtnSetting");
        mBtnSetting.OnBindEventClick(OnButtonClick);
        #endregion

        #region 投诉
        mBtnComplaint = this.GetElement<UIButton>("FuncBtns/TopRight/Layout/BtnComplaint");
        mBtnComplaint.OnBindEventClick(OnButtonClick);
        #endregion

        #region 玩家信息
        mUICostInfo = this.GetElement<UICostInfo>("FuncBtns/TopLeft/UICostInfo");
        #endregion

        // 光效
        mTransEffect = transform.FindChild("Effect");

        // 独特光效
        mObjUniqueLightEft = mTransEffect.FindChild("EUI_MainP_02 1").gameObject;
    }



    /// <summary>
    /// pd stays null until the first OnShow, so the online-award block is skipped before then.
    /// </summary>
    void Update()
    {
        #region 在线时间
        if (pd != null)
        {
            // 即便在线时长与在线奖励数量不符也需要隐藏
            if (pd.pOnLineAwardIndex >= mAwardTimeSplitLength)
            {
                mImgAwardTip.Hide();
                mTxtAward.Hide();
            }
            else if (pd.pOnLineAward > 0.0f)
            {
                // Worked example: pOnLineAward 125.7 gives min 2 and sec 5 (125.7 % 60 = 5.7,
                // truncated), shown as "02:05". At 6000 seconds min is 100, so the text becomes
                // "100:00".
                int min = (int)(pd.pOnLineAward / 60);
                int sec = (int)(pd.pOnLineAward % 60);
                string strMin = min < 10 ? "0" + min : min.ToString();
                string strSec = sec < 10 ? "0" + sec : sec.ToString();
                mTxtAward.SetText(strMin + ":" + strSec);
                mTxtAward.Show();
                mImgAwardTip.Hide();
            }

            // This check runs after the two branches above and overrides them. When an award is
            // claimable, the red dot shows and the countdown text hides in the same frame.
            if (MonoSingleton<ActivityOnlineCtl>.Instance.pIsGetOnLineAward)
            {
                mImgAwardTip.Show();
                mTxtAward.Hide();
            }
        }
        #endregion

        // Runs every frame while the hit-role button is held down.
        if (mIsHitRole)
        {
            HitRole();
        }
    }

    protected override void OnShow()
    {
        base.OnShow();

        // 注册通知
        SingletonNoMono<RCUILogic>.Instance.RegisterNotify(this);

        pd = RCPlayerData.Instance;

        CommonPart();

        if (mUICostInfo != null)
        {
            mUICostInfo.Show();
        }
    }

    /// <summary>
    /// 通用部分
    /// </summary>
    void CommonPart()
    {
        // 设置光效列表
        ResetEffectTrans();

        // ResetEffectTrans has just deactivated every effect child, including the unique light.
        // UniqueEffect starts a 0.1-second repeating check that re-enables it. OnHide's
        // CancelInvoke stops that check, so each show starts a single repeat.
        UniqueEffect();

        // 更新棉花糖数据
        RefreshToyDate();

        // 显示通用ICON
        DisplayIconCtl();

        // 显示角色
        DisplayRole();

        // 显示引导 设计规则当玩家第一次进入的时候优先于签到
        DisplayGuide();

        // Order matters here. RefreshToyDate clears the daily free-toy slot flags before
        // DisplayGuide's chain can reach FreeToyAD. DisplayRole sets mRoleManager, which
        // RefreshUI, StartFunc, SwitchRole and SimpleStart use.
        DisplayEndless();

        // 重置数据
        ResetInfoData();
    }

    /// <summary>
    /// 通用ICON控制
    /// </summary>
    void DisplayIconCtl()
    {
        // Undoes the deactivation SimpleStart applies before leaving the panel.
        mObjFuncBtns.SetActive(true);

        // Each icon is hidden first and shown only when its SystemCaller switch returns the value
        // checked, so no visibility carries over from a previous show. The expected values differ
        // per switch (1, 3 or 4).
        mBtnDoll.Hide();
        if (SingletonNoMono<SystemCaller>.Instance.DollGameCtl() == 1)
        {
            mBtnDoll.Show();
        }
        mBtnWOGift.Hide();
        if (SingletonNoMono<SystemCaller>.Instance.OSneeds_Function() == 3)
        {
            mBtnWOGift.Show();
        }
        mBtnEGGift.Hide();
        if (SingletonNoMono<SystemCaller>.Instance.EGneeds_Function() == 4)
        {
            mBtnEGGift.Show();
        }

        mBtnMMGift.Hide();
        if (SingletonNoMono<SystemCaller>.Instance.Customneeds_Function() == 1)
        {
            mBtnMMGift.Show();
        }

        mBtnMore.Hide();
        if (SingletonNoMono<SystemCaller>.Instance.MoreGame_Function() == 1)
        {
            mBtnMore.Show();
        }

        mBtnActivity.Hide();
        if (SingletonNoMono<SystemCaller>.Instance.GameAct_Function() == 1)
        {
            mBtnActivity.Show();
        }

        // Here any nonzero HolidayCtl value counts as holiday mode and swaps the award and sign
        // buttons for the holiday button. MiddlePriority and FreeToyAD react only to exactly 1.
        if (SingletonNoMono<SystemCaller>.Instance.HolidayCtl() == 0)
        {
            mBtnAward.Show();
            mBtnSign.Show();
            mBtnHoliday.Hide();
        }
        else
        {
            mBtnHoliday.Show();
            mBtnAward.Hide();
            mBtnSign.Hide();
        }


        mBtnComplaint.Hide();
        if (SingletonNoMono<SystemCaller>.Instance.TouShu_Ctl() == 1)
        {
            mBtnComplaint.Show();
        }


    }

    /// <summary>
    /// 显示角色
    /// </summary>
    void DisplayRole()
    {
        // The role manager is fetched again on every show. This method must run before anything
        // that reads mRoleManager.
        mRoleManager = SingletonNoMono<RCUILogic>.Instance.GetRoleManager();

        // 回归游戏
        if (MonoSingleton<ActivityOnlineCtl>.Instance.pIsGameBack)
        {
            // 发放回归礼包
            UIManager.Instance.GiftClickList(new List<int> { 215 }, null);

            // 随机激活一个已解锁的角色
            if (SingletonNoMono<SystemCaller>.Instance.DropA_Function() == 1)
            {
                // A result of 0 means no random role was chosen, so control falls through to the
                // default activation below.
                int roleId = pd.GetRandomRoleUnLock();
                if (roleId != 0)
                {
                    SingletonNoMono<RCUILogic>.Instance.ActiveRoleAndCar(false, roleId);
                    SingletonNoMono<MainSceneDef>.Instance.PlaySwitchRoleAudio(int.Parse(mRoleManager.GetCurModelName()));

                    RefreshUI();
                    // The early return keeps the default activation below from replacing the
                    // random pick.
                    return;
                }
            }
        }
        // 激活解锁的角色
        SingletonNoMono<RCUILogic>.Instance.ActiveRoleAndCar(true, 1101);
        // GetCurModelName is parsed as an integer here and in several other places, so a
        // non-numeric model name throws FormatException.
        SingletonNoMono<MainSceneDef>.Instance.PlaySwitchRoleAudio(int.Parse(mRoleManager.GetCurModelName()));

        RefreshUI();
    }

    /// <summary>
    /// 重置信息数据
    /// </summary>
    void ResetInfoData()
    {
        // Clears a hold that might still be set from before the panel was hidden, so Update does
        // not replay the touch animation on show.
        mIsHitRole = false;
    }

    protected override void OnHide()
    {
        base.OnHide();

        // 注销通知
        SingletonNoMono<RCUILogic>.Instance.UnregisterNotify(this);

        // 停止协同
        StopAllCoroutines();

        // Stops the UniqueEffectCtl repetition started by UniqueEffect in CommonPart.
        CancelInvoke();

        if (mUICostInfo != null)
        {
            mUICostInfo.Hide();
        }

        if (mIdleRole != null)
        {
            // Releases the role's render resources. Setting the field to null makes Render3DRole
            // build a fresh unit on the next show.
            mIdleRole.ReleaseSourse();
            mIdleRole = null;
        }
        if (mIdleCar != null)
        {
            mIdleCar.ReleaseSourse();
            mIdleCar = null;
        }
    }

    protected override void OnButtonClick(GameObject go)
    {
        // The clicked object is compared against each cached button in turn. Pages come from the
        // current game state's CreateAndGetUIPage and are shown only when it returns non-null.
        if (go == mBtnLeft.gameObject)
        {
            SwitchRole();
        }
        else if (go == mBtnRight.gameObject)
        {
            SwitchRole(false);
        }
        else if (go == mBtnGarage.gameObject || go == mBtnGarage2.gameObject)
        {
            CMCarPanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMCarPanel>();
            if (panel != null)
            {
                panel.Show();
            }
        }
        else if (go == mBtnTask.gameObject)
        {
            CMTaskPanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMTaskPanel>();
            if (panel != null)
            {
                panel.Show();
            }
        }
        else if (go == mBtnShop.gameObject)
        {
            CMShopPanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMShopPanel>();
            if (panel != null)
            {
                panel.Show();
            }
        }
        else if (go == mBtnSign.gameObject)
        {
            CMSignPanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMSignPanel>();
            if (panel != null)
            {
                panel.Show();
            }
        }
        else if (go == mBtnDoll.gameObject)
        {
            SingletonNoMono<SystemCaller>.Instance.DollGameAct();
        }
        else if (go == mBtnWOGift.gameObject)
        {
            WOFunc();
        }
        else if (go == mBtnEGGift.gameObject)
        {
            EGFunc();
        }
        else if (go == mBtnMMGift.gameObject)
        {
            MMFunc();
        }
        else if (go == mBtnSetting.gameObject)
        {
            CMSettingPanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMSettingPanel>();
            if (panel != null)
            {
                panel.Show();
            }
        }
        else if (go == mBtnAward.gameObject)
        {
            OnLineAward();
        }
        else if (go == mBtnMore.gameObject)
        {
            SingletonNoMono<SystemCaller>.Instance.MoreGameStart_Function();
        }
        else if (go == mBtnActivity.gameObject)
        {
            SingletonNoMono<SystemCaller>.Instance.GameActStart_Function();
        }
        else if (go == mBtnHoliday.gameObject)
        {
            HolidayPanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<HolidayPanel>();
            if (panel != null)
            {
                panel.Show();
            }
        }
        else if (go == this.mBtnComplaint.gameObject)
        {
            var panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMComplaintPanel>();
            if (null != panel)
            {
                panel.Show();
            }
        }


    }

    protected override void OnButtonUp(GameObject go)
    {
        if (go == mBtnStart.gameObject)
        {
            // Release restores the light content sprite, then decides between buying the role and
            // choosing a level.
            mImgStartContent.SetSprit(mListLightStart[0]);
            StartFunc();
        }
        else if (go == mBtnHitRole.gameObject)
        {
            // Clearing the flag stops Update from forcing "Touch start". The trigger lets the
            // animator leave the touch state.
            mIsHitRole = false;

            if (mIdleRole != null)
            {
                mIdleRole.pAnimator.SetTrigger("TouchOverTrigger");
            }
        }
    }

    protected override void OnButtonDown(GameObject go)
    {
        if (go == mBtnStart.gameObject)
        {
            mImgStartContent.SetSprit(mListDarkStart[0]);
        }
        else if (go == mBtnHitRole.gameObject)
        {
            mIsHitRole = true;
        }
    }

    /// <summary>
    /// 开始按钮的功能
    /// </summary>
    void StartFunc()
    {
        // Locked role: a nonzero pCostHint opens that role's gift (pGiftId); otherwise a confirm
        // tip points to the shop. Unlocked role: the level page opens.
        int currModelName = int.Parse(mRoleManager.GetCurModelName());

        if (pd.GetRoleUnlock(currModelName) == false)
        {
            if (ConfigDataT<CMRoleInfoData>.dataMap[currModelName].pCostHint != 0)
            {
                UIManager.Instance.GiftClick(ConfigDataT<CMRoleInfoData>.dataMap[currModelName].pGiftId);
            }
            else
            {
                UIManager.Instance.ShowTip(null, null, EnumDataDef.TipType.Confirm, "请前往商店购买该角色");
            }
        }
        else
        {
            // 选关卡界面
            CMLevelPanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMLevelPanel>();
            if (panel != null)
            {
                panel.Show();
            }
        }
    }

    /// <summary>
    /// 简易启动游戏
    /// </summary>
    public void SimpleStart()
    {
        SingletonNoMono<MainSceneDef>.Instance.StopAllRoleAudio();
        mObjFuncBtns.SetActive(false);

        // The current model and car are written to player data and saved before the state change,
        // so they are persisted before GSDCar is entered.
        pd.pInGameModelName = int.Parse(mRoleManager.GetCurModelName());
        pd.pInGameCarName = mRoleManager.pCarManager.GetCurCarId();
        pd.Save();

        // Hides this panel before GameStateManager switches to the GSDCar state.
        Hide();
        GameStateManager.Instance.ChangeGS<GSDCar>();
    }

    #region 角色选择

    /// <summary>
    /// 左右选择角色
    /// </summary>
    /// <param name="isLeft"> 是否点击左按钮 </param>
    void SwitchRole(bool isLeft = true)
    {
        if (isLeft)
        {
            // After the move, the switch sound is played for the newly current model. RefreshUI
            // then updates the start sprite, the points and the 3D view.
            mRoleManager.MoveLeft();

            SingletonNoMono<MainSceneDef>.Instance.PlaySwitchRoleAudio(int.Parse(mRoleManager.GetCurModelName()));
        }
        else
        {
            mRoleManager.MoveRight();

            SingletonNoMono<MainSceneDef>.Instance.PlaySwitchRoleAudio(int.Parse(mRoleManager.GetCurModelName()));
        }

        RefreshUI();
    }

    #endregion

    #region 引导
    /// <summary>
    /// 显示引导
    /// </summary>
    void DisplayGuide()
    {
        // A player who has not finished the guide gets only the guide panel; the sign, doll and
        // free-toy popups are skipped.
        if (pd.pIsFinishGuide == false)
        {
            CMGuidePanel panel = SingletonNoMono<CMGuideMamager>.Instance.GetGuidePanel();
            panel.Show();
            panel.Main();
        }
        else
        {
            // The bool passed to the callback is ignored. LowPriority runs whenever MiddlePriority
            // invokes the callback.
            MiddlePriority(flag => //如果有引导存在，就不展现后面的事情了;
            {
                LowPriority();
            });
        }
    }

    /// <summary>
    /// 中间优先级的显示顺序
    /// </summary>
    void MiddlePriority(Action<bool> action)
    {
        // 节日界面屏蔽签到
        if (SingletonNoMono<SystemCaller>.Instance.HolidayCtl() == 1)
        {
            // In holiday mode the sign popup is skipped and the chain moves straight on to
            // LowPriority.
            if (action != null)
            {
                action(true);
                action = null;
            }
            return;
        }

        // 当玩家可以签到的时候弹出签到面板
        if (pd.IsCanSign())
        {
            // When signing is available, the callback is handed to the sign panel through
            // SetHideAction instead of being called here. If the page cannot be created, the
            // callback is never invoked and the chain stops.
            CMSignPanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMSignPanel>();
            if (panel != null)
            {
                // 回调动作
                panel.SetHideAction(action);
                panel.Show();
            }
        }
        else if (action != null)
        {
            action(true);
        }
    }

    /// <summary>
    /// 低优先级的显示顺序
    /// </summary>
    void LowPriority()
    {
        // When the doll game is enabled, FreeToyAD runs only through the doll info's hide action,
        // so a player who already saw the doll info gets no free-toy popup on this path. When the
        // doll game is off, FreeToyAD runs directly.
        Debug.Log("LowPriority");

        //如果娃娃游戏是开启的
        if (SingletonNoMono<SystemCaller>.Instance.DollGameCtl() == 1)
        {
            if (!pd.pIsFinishDollGuide)
            {
                // The flag is set and saved before the info is shown, so the doll info appears
                // only once even if the panel is closed early.
                pd.pIsFinishDollGuide = true;
                pd.Save();

                if (mUIDollInfo != null)
                {
                    // 回调动作
                    mUIDollInfo.pHideAction = flag => //如果有引导存在，就不展现后面的事情了;
                    {
                        FreeToyAD();
                    };
                    mUIDollInfo.Show();
                }
            }
        }
        else
        {
            FreeToyAD();
        }
    }

    /// <summary>
    /// 免费广告棉花糖
    /// </summary>
    void FreeToyAD()
    {
        // Holiday mode (exactly 1) suppresses all free-toy popups.
        if (SingletonNoMono<SystemCaller>.Instance.HolidayCtl() == 1)
        {
            return;
        }

        // 在渠道商不需要的时候探测临近时间点是否需要弹出棉花糖
        if (SingletonNoMono<SystemCaller>.Instance.FreeToyADCtl() == 1)
        {
            // 当第一次获取免费棉花糖广告的时候将时间设置为当前
            if (pd.pFreeToyADCount == 0)
            {
                // Stamping today's date when the count is 0 sends the first call into the same-day
                // branch below. Worked trace: count 0, date set to now, same day, count becomes 1,
                // and the panel opens with item 1.
                pd.pFreeToyDate = TimeManager.Instance.pNewDate.ToString();
            }

            // 为后面过渡版本考虑
            if (string.IsNullOrEmpty(pd.pFreeToyDate))
            {
                // An empty stored date leaves the method here, which also keeps DateTime.Parse
                // below from receiving it.
                return;
            }

            // 获取存储时间
            DateTime localDate = DateTime.Parse(pd.pFreeToyDate);

            //获取网络时间
            DateTime newTime = TimeManager.Instance.pNewDate;

            // 获取一年中的第几天和年份判断是否是用一天
            if (localDate.DayOfYear == newTime.DayOfYear && localDate.Year == newTime.Year)
            {
                // The count is incremented and saved before the limit check. Visits 1 to 5 on the
                // stored day show the panel with that count, and later visits only keep
                // incrementing.
                pd.pFreeToyADCount++;
                pd.Save();
                // 领取免费棉花糖广告的总共次数是5次
                if (pd.pFreeToyADCount <= 5)
                {
                    CMFreeToyPanel panelAD = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMFreeToyPanel>();
                    if (panelAD != null)
                    {
                        panelAD.SetItem(pd.pFreeToyADCount, EToyType.ADType);
                        panelAD.Show();
                    }
                }
            }
            else
            {
                // 按网络时间所在的时段弹出
                CMFreeToyPanel panelAD = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMFreeToyPanel>();
                // When the stored date is not today, one popup per time slot is shown. Each slot
                // has a flag keyed by its start hour, and RefreshToyDate clears those flags on a
                // new day. Worked example: at 14:30 the 13 slot matches, and if its flag is unset,
                // item 12 is shown as AwardType.
                if (newTime.Hour >= 0 && newTime.Hour <= 9)
                {
                    if (pd.GetFreeToyTip(9) == true)
                    {
                        return;
                    }
                    // 说明第一次进入游戏
                    {
                        // In this slot the flag is saved before SetItem; the other slots call
                        // SetItem first. In every slot the flag is saved before Show.
                        pd.SetFreeToyTip(9);
                        pd.Save();
                        panelAD.SetItem(6, EToyType.ADType, false);
                        panelAD.Show();
                    }
                }
                else if (newTime.Hour >= 10 && newTime.Hour < 13)
                {
                    if (pd.GetFreeToyTip(10) == true)
                    {
                        return;
                    }
                    panelAD.SetItem(11, EToyType.AwardType, false);
                    pd.SetFreeToyTip(10);
                    pd.Save();
                    panelAD.Show();
                }
                else if (newTime.Hour >= 13 && newTime.Hour < 16)
                {
                    if (pd.GetFreeToyTip(13) == true)
                    {
                        return;
                    }
                    panelAD.SetItem(12, EToyType.AwardType, false);
                    pd.SetFreeToyTip(13);
                    pd.Save();
                    panelAD.Show();
                }
                else if (newTime.Hour >= 16 && newTime.Hour < 19)
                {
                    if (pd.GetFreeToyTip(16) == true)
                    {
                        return;
                    }
                    panelAD.SetItem(13, EToyType.AwardType, false);
                    pd.SetFreeToyTip(16);
                    pd.Save();
                    panelAD.Show();
                }
                else if (newTime.Hour >= 19 && newTime.Hour < 22)
                {
                    if (pd.GetFreeToyTip(19) == true)
                    {
                        return;
                    }
                    panelAD.SetItem(14, EToyType.AwardType, false);
                    pd.SetFreeToyTip(19);
                    pd.Save();
                    panelAD.Show();
                }
                else if (newTime.Hour >= 20 && newTime.Hour <= 23)
                {
                    if (pd.GetFreeToyTip(20) == true)
                    {
                        return;
                    }
                    panelAD.SetItem(15, EToyType.AwardType, false);

                    pd.SetFreeToyTip(20);
                    pd.Save();
                    panelAD.Show();
                }
            }
        }
    }
    #endregion

    #region 渲染
    void RefreshUI()
    {
        // Locked roles show a price sprite: the one named by pCostHint when it is nonzero,
        // otherwise the one named by pCostValue, both built through PATH. Unlocked roles show
        // light sprite 1.
        int currModelName = int.Parse(mRoleManager.GetCurModelName());

        // 角色解锁状态
        if (pd.GetRoleUnlock(currModelName) == false)
        {
            if (ConfigDataT<CMRoleInfoData>.dataMap[currModelName].pCostHint != 0)
            {
                mBtnStart.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, ConfigDataT<CMRoleInfoData>.dataMap[currModelName].pCostHint)));
            }
            else
            {
                mBtnStart.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, ConfigDataT<CMRoleInfoData>.dataMap[currModelName].pCostValue)));
            }

        }
        else
        {
            mBtnStart.SetSprit(mListLightStart[1]);
        }

        // 刷新角色点
        DisplayPoints(mRoleManager.pModelId);

        // 角色车辆渲染
        Render3DRoleAndCar();
    }

    /// <summary>
    /// 渲染 3D角色 车辆
    /// </summary>
    public void Render3DRoleAndCar()
    {
        Render3DRole();
        Render3DCar();
    }

    #endregion

    #region 渲染3D角色
    void Render3DRole()
    {
        if (mIdleRole == null)
        {
            mIdleRole = new RenderIdleUnit(SingletonNoMono<RCUILogic>.Instance.GetMainScene().pRawImgRole);
        }
        // Previous idles are cleared before the current role is added, so only one role model is
        // rendered.
        mIdleRole.ClearIdles(-1.15f);

        // Camera size, position and rotation are read from MainSceneDef arrays at this index, so
        // each array needs an entry for every role the manager can select.
        int index = mRoleManager.GetCurID();
        mIdleRole.pRenderTexObj.pCameraOrthographicSize = MainSceneDef.Instance.pRoleCamSize[index];
        Animator animator = mIdleRole.AddIdle(int.Parse(mRoleManager.GetCurModelName()),
                                              MainSceneDef.Instance.pRolePos[index],
                                              "Prefabs/Characters/{0}_UI");
        mIdleRole.pIdleTrans.localEulerAngles = MainSceneDef.Instance.pRoleRota[index];

        // 渲染影子
        SingletonNoMono<RCUILogic>.Instance.GetMainScene().pRawImgShadow.SetTexture(mIdleRole.pRenderTexObj.pRenderTexture);
    }
    #endregion

    #region 渲染3D车辆

    /// <summary>
    /// 渲染3D车辆
    /// </summary>
    void Render3DCar()
    {
        UIImage carImg = SingletonNoMono<RCUILogic>.Instance.GetMainScene().pImgCar;

        // Car id 14101 shows no car image. The effect call below still looks up 14101 in
        // CMCarData, so that id must exist in the config.
        if (mRoleManager.pCarManager.pCarId == 14101)
        {
            carImg.Hide();
        }
        else
        {
            carImg.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, ConfigDataT<CMCarData>.dataMap[mRoleManager.pCarManager.pCarId].pImgMain)));
            carImg.Show();
            // SetNativeSize runs after the sprite is set, so the image takes the new sprite's
            // pixel size.
            carImg.image.SetNativeSize();
        }
        SingletonNoMono<RCUILogic>.Instance.GetMainScene().DisplayCarEffect(ConfigDataT<CMCarData>.dataMap[mRoleManager.pCarManager.pCarId].pCarEffect);
    }

    #endregion

    #region 礼包
    /// <summary>
    /// Allowed once per calendar month. The month and year differences are checked separately.
    /// Stored month 3 with current month 4 of the same year gives month 1, so the gift opens.
    /// Stored month 12 with month 1 of the next year gives month -11 and year 1, still allowed. The
    /// same month gives 0 and 0, so the tip shows. DateTime.Parse throws if WOPackTime is empty or
    /// unparsable.
    /// </summary>
    void WOFunc()
    {
        // 拿到存储时间
        DateTime localDate = DateTime.Parse(pd.WOPackTime);

        //获取网络时间
        DateTime newTime = TimeManager.Instance.pNewDate;

        int year = newTime.Year - localDate.Year;
        int month = newTime.Month - localDate.Month;

        if (month > 0 || year > 0)
        {
            // When pSpecialPacks17 is 1, the gift panel's callback sets it to 4 and stamps both WO
            // times with the network time, so the next click falls in the same-month case. Any
            // other value goes to GiftClick(230).
            if (pd.pSpecialPacks17 == 1)
            {
                CMGiftPanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMGiftPanel>();
                if (panel != null)
                {
                    panel.Setdata(231, flag =>
                    {
                        pd.pSpecialPacks17 = 4;
                        pd.WOPackTime = newTime.ToString();
                        pd.WOSilentTime = newTime.ToString();
                        pd.Save();
                    });
                    panel.Show();
                }
            }
            else
            {
                UIManager.Instance.GiftClick(230);
            }
        }
        else
        {
            UIManager.Instance.ShowTip(null, null, EnumDataDef.TipType.Confirm, "这个月已领取过了,下个月再来吧!");
        }
    }

    /// <summary>
    /// Same monthly rule as WOFunc, but no pack time is written here, so the window depends on
    /// whatever else updates EGPackTime.
    /// </summary>
    void EGFunc()
    {
        // 拿到存储时间
        DateTime localDate = DateTime.Parse(pd.EGPackTime);

        //获取网络时间
        DateTime newTime = TimeManager.Instance.pNewDate;

        int year = newTime.Year - localDate.Year;
        int month = newTime.Month - localDate.Month;

        if (month > 0 || year > 0)
        {
            UIManager.Instance.GiftClickSingle(250);
        }
        else
        {
            UIManager.Instance.ShowTip(null, null, EnumDataDef.TipType.Confirm, "这个月已领取过了,下个月再来吧!");
        }
    }

    /// <summary>
    /// Same monthly rule as EGFunc, reading MMPackTime and opening single gift 240. No time is
    /// written here.
    /// </summary>
    void MMFunc()
    {
        // 拿到存储时间
        DateTime localDate = DateTime.Parse(pd.MMPackTime);

        //获取网络时间
        DateTime newTime = TimeManager.Instance.pNewDate;

        int year = newTime.Year - localDate.Year;
        int month = newTime.Month - localDate.Month;

        if (month > 0 || year > 0)
        {
            UIManager.Instance.GiftClickSingle(240);
        }
        else
        {
            UIManager.Instance.ShowTip(null, null, EnumDataDef.TipType.Confirm, "这个月已领取过了,下个月再来吧!");
        }
    }
    #endregion

    #region 当有信息发生改变时候
    // 每一个存档都有自动保存
    public void UpdatePlayerInfo(RCPlayerData pd)
    {
        // The argument is not read. RefreshUI works from the pd field set in OnShow.
        RefreshUI();
    }
    #endregion

    #region 
    /// <summary>
    /// 刷新棉花糖信息
    /// </summary>
    void RefreshToyDate()
    {
        // DateTime.Parse throws if pCleanFreeToyDate is empty or unparsable.
        DateTime localDate = DateTime.Parse(pd.pCleanFreeToyDate);
        // 获取网络时间
        DateTime newTime = TimeManager.Instance.pNewDate;
        // Both day-of-year and year are compared, so the same day-of-year in a different year
        // still counts as a new day. On a new day, the slot flags are cleared, today is stamped,
        // and the first-ad flag is set back to 0.
        if (newTime.DayOfYear != localDate.DayOfYear || newTime.Year != localDate.Year)
        {
            pd.InitListFreeToyTip();
            pd.pCleanFreeToyDate = newTime.ToString();
            pd.pIsEachFirstFreeToyADAward = 0;
            pd.Save();
        }
    }
    #endregion

    #region 游戏开启的看板娘
    void DisplayEndless()
    {
        // Runs the unlock feedback only once. The flag is saved before the sound plays, so later
        // shows skip it even if GetEndlessOpen stays true.
        if (pd.pIsEndlessOpen == false && pd.GetEndlessOpen())
        {
            pd.pIsEndlessOpen = true;
            pd.Save();

            // PlayEffect's switch has only a default case, so this call changes nothing.
            PlayEffect("");
            SEHAudioManager.Instance.PlayAudio("Mode");
        }
    }
    #endregion

    #region 光效
    /// <summary>
    /// 重置光效轴
    /// </summary>
    void ResetEffectTrans()
    {
        // Every renderer under each effect child goes on the "Effect" sorting layer at this
        // panel's canvas order. The children are then deactivated until something turns them on.
        // Because this runs on every show, a changed canvas order is picked up.
        int sortingOrder = pCanvas.sortingOrder;
        for (int i = 0, imax = mTransEffect.childCount; i < imax; i++)
        {
            Renderer[] renderers = mTransEffect.GetChild(i).GetComponentsInChildren<Renderer>();
            foreach (var item in renderers)
            {
                item.sortingLayerName = "Effect";
                item.sortingOrder = sortingOrder;
            }
            mTransEffect.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 播放光效
    /// </summary>
    void PlayEffect(string name)
    {
        switch (name)
        {
            default:
                break;
        }
    }


    void CommonEffect(string name, out GameObject go, bool isActive)
    {
        // The child is deactivated before being activated, so an effect that is already on
        // re-enters its enabled state, which restarts anything that starts on enable.
        go = mTransEffect.FindChild(name).gameObject;
        go.SetActive(false);
        if (isActive)
        {
            go.SetActive(true);
        }
    }

    void HideEffect(string name, float hideTime)
    {
        // The delay runs as a coroutine, so StopAllCoroutines in OnHide cancels any hide still
        // waiting.
        StartCoroutine(DealyHideEffect(name, hideTime));
    }

    IEnumerator DealyHideEffect(string name, float hideTime)
    {
        yield return new WaitForSeconds(hideTime);
        switch (name)
        {
        }
    }

    void UniqueEffect()
    {
        // The first check runs 0.1 seconds after the show, then every 0.1 seconds until
        // CancelInvoke.
        InvokeRepeating("UniqueEffectCtl", 0.1f, 0.1f);
    }

    void UniqueEffectCtl()
    {
        int activeCount = 0;
        // Counts the active direct children of the UIManager canvas. activeSelf reads only each
        // child's own flag, not its parents'.
        for (int i = 0, imax = UIManager.Instance.pCanvase.transform.childCount; i < imax; i++)
        {
            if (UIManager.Instance.pCanvase.transform.GetChild(i).gameObject.activeSelf)
            {
                activeCount++;
            }
        }

        // With two or fewer active children the unique light shows; a third active child, such as
        // an opened page, hides it at the next check. Checking activeSelf first avoids calling
        // SetActive every tick.
        if (activeCount <= 2)
        {
            if (!mObjUniqueLightEft.activeSelf)
            {
                mObjUniqueLightEft.SetActive(true);
            }
        }
        else
        {
            if (mObjUniqueLightEft.activeSelf)
            {
                mObjUniqueLightEft.SetActive(false);
            }
        }
    }


    #endregion

    #region 显示点
    void DisplayPoints(int index)
    {
        for (int i = 0, imax = mListPoints.Count; i < imax; i++)
        {
            // Exactly one point is active when the index is in range.
            if (i == index)
            {
                mListPoints[i].SetActive(true);
            }
            else
            {
                mListPoints[i].SetActive(false);
            }
        }
    }
    #endregion

    #region 在线逻辑
    public void OnLineAward()
    {
        //在线时长奖励红点才会出现
        if (mImgAwardTip.pIsShow)
        {
            Debug.Log("下发奖励");
            if (pd.pOnLineAwardIndex < mAwardTimeSplitLength)
            {
                Dictionary<int, int> itemMap = new Dictionary<int, int>();
                int needAwardID = 20005;    //目前是棉花糖
                // The count comes from pAwardItemNum at the current index, so that array needs at
                // least mAwardTimeSplitLength entries.
                int needAwardCount = MonoSingleton<ActivityOnlineCtl>.Instance.pAwardItemNum[pd.pOnLineAwardIndex];
                itemMap.Add(needAwardID, needAwardCount);

                ShowGetPanel showGet = new ShowGetPanel();
                showGet.Init(itemMap, string.Empty, "Title");
                // The ShowGetPanel is built from itemMap, and the same id and count are added to
                // the player's items.
                pd.AddAll(needAwardID, needAwardCount);

                //切换时长参考的时间
                pd.pOnLineAward = MonoSingleton<ActivityOnlineCtl>.Instance.pOnLineTimeSplit[pd.pOnLineAwardIndex];
            }

            pd.pOnLineAwardIndex++;

            // Worked trace with 3 splits: claiming at index 2 grants award 2, sets the countdown
            // to split 2, raises the index to 3, which reaches the length and is assigned 3.
            if (pd.pOnLineAwardIndex >= mAwardTimeSplitLength)
            {
                pd.pOnLineAwardIndex = 3;
            }

            // Hands the updated data to RCUILogic after both the award and the index change.
            SingletonNoMono<RCUILogic>.Instance.SetPlayerData(pd);
        }
        else
        {
            // Without the red dot, the tip shows "not yet" while awards remain and "all claimed"
            // once the index has reached the split count.
            if (pd.pOnLineAwardIndex < mAwardTimeSplitLength)
            {
                UIManager.Instance.ShowTip(null, null, EnumDataDef.TipType.Confirm, "尚未到时，请继续等待");
            }
            else
            {
                UIManager.Instance.ShowTip(null, null, EnumDataDef.TipType.Confirm, "奖励已领取完，请明天继续");
            }
        }
    }

    #endregion

    #region 点击角色的动画
    /// <summary>
    /// Set on button down, cleared on button up and by ResetInfoData on every show.
    /// </summary>
    private bool mIsHitRole = false;
    void HitRole()
    {
        if (mIdleRole == null)
        {
            return;
        }
        // Cross-fades only when layer 0 is not already in "Touch start", so a held press does not
        // restart the clip every frame. A 0-second fade switches immediately.
        if (!mIdleRole.pAnimator.GetCurrentAnimatorStateInfo(0).IsName("Touch start"))
        {
            mIdleRole.pAnimator.CrossFadeInFixedTime("Touch start", 0.0f);
        }
    }
    #endregion
}
