/*
 * Drives the in-race HUD panel. On show it binds the player character and resets all per-run
 * counters and UI, then starts a delayed gift coroutine. Each frame it turns held left or right
 * buttons into character move calls, shows the speed, detects rank gains and plays a corner sound
 * once per road point. Public methods let the rest of the game report coins, fruit and daily
 * counters, show countdown digits and the speed and skip buttons, and switch to the running view
 * with StartRunEvent or the finished view with DisplayPassGame. Effects are children of the Effect
 * transform: PlayEffect turns them on by name and HideEffect turns them off after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// record events are happend
/// </summary>
public class CMGamePanel : UIBoxBase
{
    /// <summary>
    /// Format string for sprite paths. BehaviourSymbolTip fills {0} with the symbol image name, so
    /// an image name X becomes Image/CM/CMGamePanel/X.
    /// </summary>
    const string PATH = "Image/CM/CMGamePanel/{0}";

    /// <summary>
    /// Root of the running-view HUD. ResetInfoData and DisplayPassGame hide it, and StartRunEvent
    /// shows it.
    /// </summary>
    GameObject mObjContent;

    GameObject mObjCommonBtn;
    UIButton mLeftTouch; //left swipe area
    UIButton mRightTouch; //right swipe area
    UIButton mBtnLeft; // Left action button
    UIButton mBtnRight; // Right action button
    UIButton mBtnJump; // jump ction button
    /// <summary>
    /// Hold state for the side buttons. OnButtonDown sets it on press, and OnButtonUp clears it,
    /// with its timer, through ResetLeftRightDownData. mLeftDown and mRightDown count the seconds
    /// held.
    /// </summary>
    bool mIsLeft;
    bool mIsRight;
    float mLeftDown;
    float mRightDown;

    UIButton mBtnPause;


    /// <summary>
    /// Set from SEHCharacterManager in OnShow. FixedUpdate and Update do nothing while it is null.
    /// </summary>
    SEHPlayer mCharacter;

    /// <summary>
    /// Distance travelled this run. FixedUpdate integrates it and ResetInfoData sets it back to 0.
    /// </summary>
    float mDistance;
    /// <summary>
    /// Seconds a behaviour symbol blocks the next one. It matches the 2 s auto-hide of EUI_GameP_13
    /// in PlayEffect.
    /// </summary>
    float mSymbolTotalTime = 2f;

    EGameType mEGameType;
    CMUIFruitInfo mCMUIFruitInfo;
    CMUIRaceInfo mCMUIRaceInfo;
    CMUIEndlessInfo mCMUIEndlessInfo;
    /// <summary>
    /// Fruit counted toward the next FruitMaster symbol. It goes back to 0 each time it reaches 30.
    /// </summary>
    int mFruitGet;

    UIText mTxtSpeed;
    GameObject mObjSpeed;
    float mRoadRecord1;
    /// <summary>
    /// Coins picked this run. PickCoinNum adds absolute values, so this count only grows.
    /// </summary>
    int mCoin;
    int mTaskCoin;
    int mTaskDiamond;
    int mFruit;
    bool mIsFruitPass;
    /// <summary>
    /// Player data singleton, cached in OnShow before ResetInfoData and GiftDrop read it.
    /// </summary>
    RCPlayerData pd;
    int mTaskCount;

    Transform mTransEffect;

    /// <summary>
    /// Per-run tally for every EGlobalResetDayInfo value. ResetInfoData re-adds each key at 0, so
    /// PlusDayInfo can index any key without a missing-key exception.
    /// </summary>
    Dictionary<EGlobalResetDayInfo, int> mDicDayInfo = new Dictionary<EGlobalResetDayInfo, int>();

    UIButton mBtnSpeed;
    /// <summary>
    /// Gate for the speed button: a click runs GreatStart only while this is true. ResetInfoData
    /// sets it to false, and other code sets it through pIsCanClickSpeed.
    /// </summary>
    bool mIsCanClickSpeed;
    bool mIsNumCount;

    /// <summary>
    /// Countdown digit objects in child order of Nums. DisplayNum(n) shows the object at index n-1.
    /// </summary>
    List<GameObject> mListObjNums = new List<GameObject>();

    UIImage mImgSymbol;
    /// <summary>
    /// mLastRank is compared each frame with the character's ranking to spot an overtake. mIsSymbol
    /// and mSymbolTimer lock out new symbols for mSymbolTotalTime seconds.
    /// </summary>
    int mLastRank;
    int mCurRank;
    float mSymbolTimer;
    bool mIsSymbol;
    /// <summary>
    /// Latch so the corner sound plays once for each stay on a road point.
    /// </summary>
    bool mIsCornerAudio;

    UIButton mBtnSkip;

    public SEHPlayer pCharacter
    {
        get { return mCharacter; }
    }

    public float pDistance
    {
        get { return mDistance; }
    }

    public GameObject pObjSpeed
    {
        get { return mObjSpeed; }
    }
    public EGameType pEGameType
    {
        get { return mEGameType; }
        set { mEGameType = value; }
    }

    public CMUIFruitInfo pCMUIFruitInfo
    {
        get { return mCMUIFruitInfo; }
    }

    public CMUIRaceInfo pCMUIRaceInfo
    {
        get { return mCMUIRaceInfo; }
    }

    public CMUIEndlessInfo pCMUIEndlessInfo
    {
        get { return mCMUIEndlessInfo; }
    }

    public int pCoin
    {
        get { return mCoin; }
    }
    public int pTaskCoin
    {
        get { return mTaskCoin; }
        set { mTaskCoin = value; }
    }
    public int pTaskDiamond
    {
        get { return mTaskDiamond; }
        set { mTaskDiamond = value; }
    }
    public int pFruit
    {
        get { return mFruit; }
        set { mFruit = value; }
    }

    public bool pIsFruitPass
    {
        get { return mIsFruitPass; }
        set { mIsFruitPass = value; }
    }

    public int pTaskCount
    {
        get { return mTaskCount; }
        set { mTaskCount = value; }
    }

    public Dictionary<EGlobalResetDayInfo, int> pDicDayInfo
    {
        get { return mDicDayInfo; }
    }
    public List<GameObject> pListObjNums
    {
        get { return mListObjNums; }
    }
    public UIButton pBtnSpeed
    {
        get { return mBtnSpeed; }
    }
    /// <summary>
    /// Write-only. OnButtonClick reads the field to decide whether GreatStart runs.
    /// </summary>
    public bool pIsCanClickSpeed
    {
        set { mIsCanClickSpeed = value; }
    }
    public bool pIsNumCount
    {
        get { return mIsNumCount; }
        set { mIsNumCount = value; }
    }

    /// <summary>
    /// Caches child elements by path and binds handlers. Transform.FindChild returns null for a
    /// missing path, so the prefab must contain every path used here. Left and right use down and
    /// up events so Update can act while they are held; pause, jump, skip and speed use click
    /// events. Each info sub-panel gets a back reference to this panel.
    /// </summary>
    protected override void OnCreate()
    {
        mObjContent = transform.FindChild("Content").gameObject;

        mObjCommonBtn = transform.FindChild("Content/CommonBtn").gameObject;
        mBtnLeft = GetElement<UIButton>("Content/CommonBtn/BtnLeft");
        mBtnLeft.NeedAnimate = false;
        mBtnLeft.OnBindEventDown(OnButtonDown);
        mBtnLeft.OnBindEventUp(OnButtonUp);
        mBtnRight = GetElement<UIButton>("Content/CommonBtn/BtnRight");
        mBtnRight.NeedAnimate = false;
        mBtnRight.OnBindEventDown(OnButtonDown);
        mBtnRight.OnBindEventUp(OnButtonUp);
        mBtnPause = GetElement<UIButton>("Content/CommonBtn/BtnPause");
        mBtnPause.OnBindEventClick(OnButtonClick);
        mBtnJump = GetElement<UIButton>("Content/CommonBtn/BtnJump");
        mBtnJump.OnBindEventClick(OnButtonClick);

        mTxtSpeed = GetElement<UIText>("Content/SpeedContent/Text");
        mObjSpeed = transform.FindChild("Content/SpeedContent").gameObject;

        mTransEffect = transform.FindChild("Effect");

        mEGameType = EGameType.None;

        mCMUIFruitInfo = GetElement<CMUIFruitInfo>("CMUIFruitInfo");
        mCMUIFruitInfo.SetGamePanel(this);
        mCMUIRaceInfo = GetElement<CMUIRaceInfo>("CMUIRaceInfo");
        mCMUIRaceInfo.SetGamePanel(this);
        mCMUIEndlessInfo = GetElement<CMUIEndlessInfo>("CMUIEndlessInfo");
        mCMUIEndlessInfo.SetGamePanel(this);

        // Collects the countdown digits in hierarchy order, so the first child stands for digit 1
        // in DisplayNum.
        Transform transNums = transform.FindChild("Nums");
        for (int i = 0, iMax = transNums.childCount; i < iMax; i++)
        {
            mListObjNums.Add(transNums.GetChild(i).gameObject);
        }

        mImgSymbol = GetElement<UIImage>("Effect/EUI_GameP_13/Symbol");

        mBtnSkip = GetElement<UIButton>("BtnSkip");
        mBtnSkip.OnBindEventClick(OnButtonClick);

        mBtnSpeed = GetElement<UIButton>("BtnSpeed");
        mBtnSpeed.OnBindEventClick(OnButtonClick);
    }

    /// <summary>
    /// Integrates distance at the physics rate as speed times the fixed step. For example, 20
    /// units/s over a 0.02 s step adds 0.4.
    /// </summary>
    void FixedUpdate()
    {
        if (mCharacter == null)
        {
            return;
        }
        mDistance += mCharacter.pController.velocity.magnitude * TimeManager.fixedDeltaTime;
    }

    void Update()
    {
        if (mCharacter == null)
        {
            return;
        }

        // Left is checked first, so a right hold is ignored while left is held. Each held frame
        // adds to that side's timer and calls CallLMove(1) or CallRMove(1) on the character.
        if (mIsLeft)
        {
            mLeftDown += TimeManager.deltaTime;
            if (mLeftDown > 0.5f)
            {
                mCharacter.CallLMove(1);
            }
            else
            {
                mCharacter.CallLMove(1);
            }
        }
        else if (mIsRight)
        {
            mRightDown += TimeManager.deltaTime;
            if (mRightDown > 0.3f)
            {
                mCharacter.CallRMove(1);
            }
            else
            {
                mCharacter.CallRMove(1);
            }
        }

        // Multiplies speed by 3.6, the metres-per-second to kilometres-per-hour factor, and
        // truncates the result. For example, 12.5 gives 45.
        float realSpeed = mCharacter.pController.velocity.magnitude * 3.6f;
        mTxtSpeed.SetText((int)realSpeed);

        // A smaller ranking number counts as a gain, so a drop from 3 to 2 shows the overtake
        // symbol. mLastRank updates on every path, so each gain fires only once.
        mCurRank = mCharacter.pCurRanking;
        if (mCurRank < mLastRank)
        {
            mLastRank = mCurRank;
            BehaviourSymbolTip(SymbolType.OverTake);
        }
        else
        {
            mLastRank = mCurRank;
        }

        // Plays the corner sound on the first frame pIsRoadPoint is true. The latch clears once it
        // turns false, so the next road point plays the sound again.
        if (mCharacter.pIsRoadPoint)
        {
            if (!mIsCornerAudio)
            {
                mIsCornerAudio = true;
                //corner audio
                SEHAudioManager.Instance.PlayAudio("Game_Corner", false, true);
            }
        }
        else
        {
            mIsCornerAudio = false;
        }

        // Releases the symbol lock after mSymbolTotalTime seconds, letting BehaviourSymbolTip
        // accept a new symbol.
        if (mIsSymbol)
        {
            mSymbolTimer += TimeManager.deltaTime;
            if (mSymbolTimer >= mSymbolTotalTime)
            {
                mSymbolTimer = 0;
                mIsSymbol = false;
            }
        }
    }

    /// <summary>
    /// Order matters: pd and mCharacter must be set before ResetInfoData reads pd.pIsFinishGuide
    /// and mCharacter.pCurRanking, and before GiftDrop reads pd.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
        pd = RCPlayerData.Instance;
        mCharacter = SEHCharacterManager.Instance.pPlayer;
        SingletonNoMono<MainSceneDef>.Instance.PlayIdleRoleAudio(pd.pInGameModelName, 15);
        ResetInfoData();

        GiftDrop();
    }

    //if not new player than can gift drop
    void GiftDrop()
    {
        if (pd.pIsFinishGuide)
        {
            StartCoroutine(DealyDropGift());
        }
    }

    /// <summary>
    /// After 20 s, level id 3 schedules EndlessGift, which repeats every 60 s; any other level gets
    /// a single CommonGift. StopAllCoroutines and CancelInvoke in OnHide end both paths.
    /// </summary>
    IEnumerator DealyDropGift()
    {
        //common gift drop level
        yield return new WaitForSeconds(20);
        if (pd.pCurUniqueLevelID == 3)
        {
            //endless gift drop level, may be 1 min show item
            Invoke("EndlessGift", 60);
        }
        else
        {
            CommonGift();
        }
    }

    void CommonGift()
    {
        UIManager.Instance.GiftClickList(new List<int> { 215 });
    }

    /// <summary>
    /// Re-invokes itself, so gifts keep coming every 60 seconds until CancelInvoke runs in OnHide.
    /// </summary>
    void EndlessGift()
    {
        CommonGift();
        Invoke("EndlessGift", 60);
    }

    /// <summary>
    /// Returns the panel to its pre-run state. Content, effects, digits, sub-panels, and the speed
    /// and skip buttons are hidden, and the counters are zeroed. Seeding mLastRank from the current
    /// ranking stops the first Update from reporting a false overtake.
    /// </summary>
    void ResetInfoData()
    {
        mObjContent.SetActive(false);
        mFruitGet = 0;
        mIsCanClickSpeed = false;
        mBtnSpeed.Hide();
        mIsNumCount = false;
        mDistance = 0;
        mTxtSpeed.SetText("0");
        mObjSpeed.SetActive(true);

        // Deactivates every effect child, so each later PlayEffect starts from an inactive object.
        for (int i = 0, iMax = mTransEffect.childCount; i < iMax; i++)
        {
            mTransEffect.GetChild(i).gameObject.SetActive(false);
        }

        if (mCMUIFruitInfo != null)
        {
            mCMUIFruitInfo.Hide();
        }
        if (mCMUIRaceInfo != null)
        {
            mCMUIRaceInfo.Hide();
        }
        if (mCMUIEndlessInfo != null)
        {
            mCMUIEndlessInfo.Hide();
        }

        mCoin = 0;
        mTaskCoin = 0;
        mTaskDiamond = 0;
        mFruit = 0;
        mIsFruitPass = false;

        mTaskCount = 0;
        mDicDayInfo.Clear();
        // Clear comes first because Add throws on a key that already exists. Every enum value then
        // starts at 0.
        foreach (EGlobalResetDayInfo item in Enum.GetValues(typeof(EGlobalResetDayInfo)))
        {
            mDicDayInfo.Add(item, 0);
        }

        for (int i = 0, iMax = mListObjNums.Count; i < iMax; i++)
        {
            mListObjNums[i].SetActive(false);
        }

        // Left, right and jump buttons appear only once the guide is finished.
        DisplayLRBtn(pd.pIsFinishGuide);
        ResetLeftRightDownData();

        mLastRank = mCharacter.pCurRanking;
        mSymbolTimer = 0;
        mIsSymbol = false;

        DisplayBtnSkip(false);
    }

    //new player no right and left button
    public void DisplayLRBtn(bool isActive)
    {
        if (isActive)
        {
            mBtnLeft.Show();
            mBtnRight.Show();
            mBtnJump.Show();
        }
        else
        {
            mBtnLeft.Hide();
            mBtnRight.Hide();
            mBtnJump.Hide();
        }
    }

    /// <summary>
    /// Type 0 clears both sides, 1 clears only the left and 2 clears only the right. Any other
    /// value changes nothing.
    /// </summary>
    void ResetLeftRightDownData(int type = 0)
    {
        switch (type)
        {
            case 0:
                mIsLeft = false;
                mIsRight = false;
                mLeftDown = 0;
                mRightDown = 0;
                break;
            case 1:
                mIsLeft = false;
                mLeftDown = 0;
                break;
            case 2:
                mIsRight = false;
                mRightDown = 0;
                break;
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        StopAllCoroutines();
        CancelInvoke();
        SingletonNoMono<MainSceneDef>.Instance.StopAllRoleAudio();
        EGameTypeHide();
    }

    /// <summary>
    /// Dispatches by the GameObject clicked. Pause shows a CMPausePanel page from the current game
    /// state when one is returned. Speed runs GreatStart only while mIsCanClickSpeed is set. Skip
    /// moves the begin sequence to Count3 and hides its own button.
    /// </summary>
    protected override void OnButtonClick(GameObject go)
    {
        if (go == mBtnPause.gameObject)
        {
            CMPausePanel tempUI = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<CMPausePanel>();
            if (tempUI != null)
            {
                tempUI.Show();
            }
        }
        else if (go == mBtnSpeed.gameObject)
        {
            if (mIsCanClickSpeed)
            {
                GreatStart();
            }
        }
        else if (go == mBtnJump.gameObject)
        {
            mCharacter.CallJump();
        }
        else if (go == mBtnSkip.gameObject)
        {
            SEHGameBeginManage.Instance.SetStatus(EGameBeginStatus.Count3);
            mBtnSkip.Hide();
        }
    }

    /// <summary>
    /// Applies the start boost through SetCanBeginSpeedUp(1), hides the speed button and adds one
    /// DayCollectGreatStart to the day tally. It then shows the perfect-start symbol and plays
    /// audio for the in-game model. StartRunEvent also calls it when the temporary max-speed flag
    /// is set.
    /// </summary>
    void GreatStart()
    {
        mCharacter.SetCanBeginSpeedUp(1);
        mBtnSpeed.Hide();
        PlusDayInfo(EGlobalResetDayInfo.DayCollectGreatStart);
        BehaviourSymbolTip(SymbolType.PerfactStart);
        SingletonNoMono<MainSceneDef>.Instance.CommonAudio(pd.pInGameModelName);
    }
    //The beginning of pressing	
    protected override void OnButtonDown(GameObject go)
    {
        if (go == mBtnLeft.gameObject)
        {
            mIsLeft = true;
        }
        else if (go == mBtnRight.gameObject)
        {
            mIsRight = true;
        }
    }

    /// <summary>
    /// Moves the chosen side button to the pointer's adjusted UI position, shows it for 0.2 s, then
    /// hides it.
    /// </summary>
    IEnumerator DealyHideLRBtn(bool isLeft = true)
    {
        UIButton btn = isLeft ? mBtnLeft : mBtnRight;
        Vector3 mousePos = Input.mousePosition;
        Vector2 adjustPos = SingletonNoMono<RCUILogic>.Instance.GetUIAdjustPos(mousePos);
        btn.transform.localPosition = adjustPos;
        btn.Show();
        yield return new WaitForSeconds(0.2f);
        btn.Hide();
    }

    //press the end	
    protected override void OnButtonUp(GameObject go)
    {
        if (go == mBtnLeft.gameObject)
        {
            ResetLeftRightDownData(1);
        }
        else if (go == mBtnRight.gameObject)
        {
            ResetLeftRightDownData(2);
        }
    }

    /// <summary>
    /// Restarts the named child of Effect by switching it off and then on. Some names also schedule
    /// an auto-hide after a fixed delay. EUI_GameP_15 also shows the endless task-done UI until its
    /// hide runs. Names not listed here do nothing.
    /// </summary>
    public void PlayEffect(string name)
    {
        switch (name)
        {
            case "EUI_001_01":
                {
                    CommonEffect(name, out _);
                }
                break;
            case "EUI_GameP_11":
                {
                    CommonEffect(name, out _);
                }
                break;
            case "EUI_GameP_13":
                {
                    CommonEffect(name, out _);
                    HideEffect(name, 2f);
                }
                break;
            case "EUI_GameP_16":
                {
                    CommonEffect(name, out _);
                    HideEffect(name, 1.4f);
                }
                break;
            case "EUI_GameP_17":
                {
                    CommonEffect(name, out _);
                    HideEffect(name, 1.2f);
                }
                break;
            case "EUI_GameP_18":
                {
                    CommonEffect(name, out _);
                    HideEffect(name, 0.5f);
                }
                break;
            case "EUI_GameP_14":
                {
                    CommonEffect(name, out _);
                }
                break;
            case "EUI_GameP_15":
                {
                    CommonEffect(name, out _);
                    if (mCMUIEndlessInfo != null)
                    {
                        mCMUIEndlessInfo.DisplayUITaskDone(true);
                    }
                    HideEffect(name, 2f);
                }
                break;
            case "EUI_GameP_19":
                {
                    CommonEffect(name, out _);
                    HideEffect(name, 1.1f);
                }
                break;
            case "EUI_GameP_21":
                {
                    CommonEffect(name, out _);
                }
                break;
        }
    }

    /// <summary>
    /// Deactivates first, so playing an effect that is already on switches it off and on again.
    /// With isActive false the object is simply left off. The call throws if no child has that
    /// name.
    /// </summary>
    void CommonEffect(string name, out GameObject go, bool isActive = true)
    {
        go = mTransEffect.FindChild(name).gameObject;
        go.SetActive(false);

        if (isActive)
        {
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Skips while pIsShow is false, so a hide request made after the panel closes starts no
    /// coroutine.
    /// </summary>
    public void HideEffect(string name, float hideTime = 0)
    {
        if (!pIsShow)
        {
            return;
        }
        StartCoroutine(DealyHideEffect(name, hideTime));
    }

    /// <summary>
    /// After the delay, deactivates the named effect. For EUI_GameP_15 it also hides the endless
    /// task-done UI. Only the names listed here are handled.
    /// </summary>
    IEnumerator DealyHideEffect(string name, float hideTime)
    {
        yield return new WaitForSeconds(hideTime);
        switch (name)
        {
            case "EUI_001_01":
                {
                    CommonEffect(name, out _, false);
                }
                break;
            case "EUI_GameP_11":
                {
                    CommonEffect(name, out _, false);
                }
                break;
            case "EUI_GameP_13":
                {
                    CommonEffect(name, out _, false);
                }
                break;
            case "EUI_GameP_16":
                {
                    CommonEffect(name, out _, false);
                }
                break;
            case "EUI_GameP_17":
                {
                    CommonEffect(name, out _, false);
                }
                break;
            case "EUI_GameP_18":
                {
                    CommonEffect(name, out _, false);
                }
                break;
            case "EUI_GameP_14":
                {
                    CommonEffect(name, out _, false);
                }
                break;
            case "EUI_GameP_15":
                {
                    CommonEffect(name, out _, false);
                    if (mCMUIEndlessInfo != null)
                    {
                        mCMUIEndlessInfo.DisplayUITaskDone(false);
                    }
                }
                break;
            case "EUI_GameP_19":
                {
                    CommonEffect(name, out _, false);
                }
                break;
            case "EUI_GameP_21":
                {
                    CommonEffect(name, out _, false);
                }
                break;
        }
    }

    //Gift fruitpick up the amount of num
    public void FruitMaster(int num)
    {
        // Shows the FruitMaster symbol each time the running total reaches 30. For example, 25 + 7
        // = 32 triggers the symbol and resets the total to 0, dropping the extra 2.
        mFruitGet += num;
        if (mFruitGet >= 30)
        {
            mFruitGet = 0;
            BehaviourSymbolTip(SymbolType.FruitMaster);
        }
    }

    public void PickCoinNum(int num = 1)
    {
        // Uses the absolute value, so num -3 still adds 3.
        mCoin += Mathf.Abs(num);
    }

    public void PlusDayInfo(EGlobalResetDayInfo item, int num = 1)
    {
        // The key is present for every enum value once ResetInfoData has run.
        mDicDayInfo[item] += num;
    }

    /// <summary>
    /// num is 1-based: DisplayNum(2) shows only the second digit. A value of 0, or one above the
    /// digit count, hides them all.
    /// </summary>
    public void DisplayNum(int num)
    {
        for (int i = 0, iMax = mListObjNums.Count; i < iMax; i++)
        {
            if (i + 1 == num)
            {
                mListObjNums[i].SetActive(true);
            }
            else
            {
                mListObjNums[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Pause shows only when requested and the guide is finished; in every other case it is hidden.
    /// </summary>
    public void DisplayBtnPause(bool isActive)
    {
        if (isActive)
        {
            if (RCPlayerData.Instance.pIsFinishGuide)
            {
                mBtnPause.Show();
            }
            else
            {
                mBtnPause.Hide();
            }
        }
        else
        {
            mBtnPause.Hide();
        }
    }

    /// <summary>
    /// Switches to the running view. It shows the sub-panel for the current game type, hides the
    /// digits and speed button, ends the count phase, and shows pause and the content root. It
    /// reads two one-shot ActivityOnlineCtl flags: one opens a shield on the character and the
    /// other runs GreatStart. Each flag is cleared once used, so it applies to only one run.
    /// </summary>
    public void StartRunEvent()
    {
        switch (mEGameType)
        {
            case EGameType.Fruit:
                if (mCMUIFruitInfo != null)
                {
                    mCMUIFruitInfo.Show();
                }
                break;
            case EGameType.Race:
                if (mCMUIRaceInfo != null)
                {
                    mCMUIRaceInfo.Show();
                }
                break;
            case EGameType.Endless:
                if (mCMUIEndlessInfo != null)
                {
                    mCMUIEndlessInfo.Show();
                }
                break;
        }
        DisplayNum(0);
        mBtnSpeed.Hide();
        mIsNumCount = false;
        DisplayBtnPause(true);

        mObjContent.SetActive(true);

        if (MonoSingleton<ActivityOnlineCtl>.Instance.pTempShield)
        {
            mCharacter.pCharacterSkill.OpenShieldPropSkill();
            MonoSingleton<ActivityOnlineCtl>.Instance.pTempShield = false;
        }

        if (MonoSingleton<ActivityOnlineCtl>.Instance.pTempUpMaxSpeed)
        {
            GreatStart();
            MonoSingleton<ActivityOnlineCtl>.Instance.pTempUpMaxSpeed = false;
        }
    }

    //Behavior prompt
    public void BehaviourSymbolTip(string imgName)
    {
        if (mIsSymbol)
        {
            return;
        }

        mSymbolTimer = 0;
        mIsSymbol = true;
        mImgSymbol.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, imgName)));
        PlayEffect("EUI_GameP_13");
    }

    /// <summary>
    /// Fruit and race modes show the speed button and play EUI_GameP_19 after 0.2 s. Every mode
    /// then marks the action start in SceneSectionManager.
    /// </summary>
    public void DisplayUI()
    {
        switch (mEGameType)
        {
            case EGameType.Fruit:
            case EGameType.Race:
                mBtnSpeed.Show();
                StartCoroutine(DealyDisplayEft());
                break;
        }
        SceneSectionManager.Instance.SetActionStart(true);
    }

    IEnumerator DealyDisplayEft()
    {
        yield return new WaitForSeconds(0.2f);
        PlayEffect("EUI_GameP_19");
    }

    public void DisplayBtnSkip(bool isActive)
    {
        if (isActive)
        {
            mBtnSkip.Show();
        }
        else
        {
            mBtnSkip.Hide();
        }
    }

    /// <summary>
    /// Hides the HUD root and requests a zero-delay hide of EUI_GameP_14. It then plays
    /// EUI_GameP_11 and hides all sub-panels.
    /// </summary>
    public void DisplayPassGame()
    {
        mObjContent.SetActive(false);
        HideEffect("EUI_GameP_14");
        PlayEffect("EUI_GameP_11");
        EGameTypeHide();
    }

    /// <summary>
    /// Hides each info sub-panel that exists, whatever the game type.
    /// </summary>
    void EGameTypeHide()
    {
        if (mCMUIFruitInfo != null)
        {
            mCMUIFruitInfo.Hide();
        }
        if (mCMUIRaceInfo != null)
        {
            mCMUIRaceInfo.Hide();
        }
        if (mCMUIEndlessInfo != null)
        {
            mCMUIEndlessInfo.Hide();
        }
    }
}
