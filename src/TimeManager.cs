/*
 * Wraps Unity's time scale for pausing, slow motion and an estimated network clock, and tells
 * IPause listeners when the pause state changes. The singleton runs on SystemBase hooks:
 * OnSystemUpdate advances the received network date once per real second and runs the fade back
 * from slow motion, and OnSystemLateUpdate applies debug keys and the slow-down curve that
 * PlayTimeSlow starts. GamePause and GameResume share mLastTimeScale, so a pause saves the current
 * scale and the matching resume puts it back. Listeners may unregister during a broadcast; those
 * removals are queued and applied once the loop ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IPause
{
	void OnAppGlobalPause(bool pause);
	bool _CanPause { get;}
}

public class TimeManager : SystemBase,IUpdateRealTime
{
	public TimeManager()
	{
	}

	private static object mLock = new object();
	private static TimeManager mInstance = null;

	/// <summary>
	/// Created on first access; the lock keeps two threads from each building an instance.
	/// </summary>
	public static TimeManager Instance
	{
		get {
			lock (mLock) {
				if (mInstance == null) {
					mInstance = new TimeManager ();
				}

				return mInstance;
			}
		}
	}
	/// <summary>
	/// These static properties read UnityEngine.Time directly and hold no state of their own.
	/// </summary>
	public static float unscaledTime
	{
		get {
			return Time.unscaledTime;
		}
	}
	public static float unscaledDeltaTime
	{
		get {
			return Time.unscaledDeltaTime;
		}
	}
	public static float time
	{
		get{ 
			return Time.time;
		}
	}
	public static float deltaTime
	{
		get{
			return Time.deltaTime;
		}
	}
	public static float fixedDeltaTime
	{
		get{ 
			return Time.fixedDeltaTime;
		}
	}
	public static float realtimeSinceStartup
	{
		get{
			return Time.realtimeSinceStartup;
		}
	}
	public static int frameCount
	{
		get{ 
			return Time.frameCount;
		}
	}
	public static float timeSinceLevelLoad
	{
		get{
			return Time.timeSinceLevelLoad;
		}
	}


	/// <summary>
	/// Scale to restore on resume; the slow-motion fade also keeps its current value here.
	/// </summary>
	private float mLastTimeScale = 1.0f;

	private bool mIsPauseGame;
	public bool pIsPauseGame{
		get { return mIsPauseGame; }
	}
	/// <summary>
	/// True while NotifyGamePause is looping, so UnregisterNotify queues into mPendingDelList
	/// instead of changing the list being walked.
	/// </summary>
	private bool mIsNotify;
	private float mTimePass;
	private float mTotalTime;
	private bool mPlayTimeAnim;
	private bool mIsFade;
	//标示是否获取到过时间
	private bool mIsGetNetDate;
	//外来自动增加
	private float mAutoPlus;
	//获取到的网络时间
	private DateTime mNetDate;
	public DateTime pNewDate{
		get{ return mNetDate; }
	}
	private List<IPause> mNotifyList = new List<IPause>();
	private List<IPause> mPendingDelList = new List<IPause>();

	// Use this for initialization
	protected override void OnSystemInit ()
	{

		base.OnSystemInit ();
		mLastTimeScale = 1.0f;
		mIsPauseGame = false;

		mIsGetNetDate = false;
		mAutoPlus = 0f;
		// Registers with RCUILogic before calling SetRealTime; OnSystemDestroy removes this
		// registration.
		SingletonNoMono<RCUILogic>.Instance.RegisterNotifyNetTime (this);
		SingletonNoMono<RCUILogic>.Instance.SetRealTime ();
	}

	protected override void OnSystemDestroy(){
		base.OnSystemDestroy ();
        SingletonNoMono<RCUILogic>.Instance.UnRegisterNotifyNetTime (this);
	}

	/// <summary>
	/// Updates the real time.
	/// 获取当前时间
	/// </summary>
	/// <param name="nowTime">Now time.</param>
	public void UpdateRealTime (DateTime nowTime)
	{

		mIsGetNetDate = true;
		mNetDate = nowTime;
	}

	protected override void OnSystemUpdate (float deltaTime)
	{
		
		base.OnSystemUpdate (deltaTime);
		if (mIsGetNetDate) {
			// Unscaled time keeps this clock running while the game is paused or slowed. The
			// counter resets to 0 rather than subtracting one, so with 1.03 s gathered the date
			// gains one second and the 0.03 s is not carried.
			mAutoPlus += Time.unscaledDeltaTime;
			if (mAutoPlus >= 1.0f) {
				mAutoPlus = 0;
				mNetDate = mNetDate.AddSeconds (1);
			}
		} 
		Fade (deltaTime);
	}

	protected override void OnSystemLateUpdate(float deltaTime){
		base.OnSystemLateUpdate (deltaTime);
		// Debug keys: holding T adds 0.1 to the scale every frame, and R sets it back to 1.
		if (Input.GetKey(KeyCode.T)){ 
			Time.timeScale += 0.1f; 
		}
		if(Input.GetKey(KeyCode.R)){ 
			Time.timeScale = 1f; 
		}

		// The 0.01 floor skips the effect while paused, since the scale is 0 then, and as
		// SlowCrossNormal starts, which sets the scale to 0.01 before it fades back to 1.
		if (mPlayTimeAnim && Time.timeScale>0.01f) {
			mTimePass += deltaTime;
			// t runs from -1 to 1 over mTotalTime; for example, halfway through a 0.5 s curve t is
			// 0. The curve's result is clamped to 0.2..1.
			float t = Mathf.Lerp (-1f, 1f, mTimePass / mTotalTime);
			Time.timeScale = Mathf.Clamp (MathLib.Parabola_Default_UP(t), 0.2f, 1.0f);
			if (mTimePass >= mTotalTime) {
				mPlayTimeAnim = false;
			}
		}
	}

	/// <summary>
	/// Calling this again while the curve plays restarts it from the beginning with the new length.
	/// </summary>
	public void PlayTimeSlow(float totalTime = 0.5f){
		if (!mPlayTimeAnim) {
			mPlayTimeAnim = true;
		}
		mTimePass = 0;
		mTotalTime = totalTime;
	}

	public void GamePause(){
		// Returning early keeps a second pause from saving 0 as the scale to restore.
		if (mIsPauseGame) {
			return;
		}
        mLastTimeScale = Time.timeScale;
        Time.timeScale = 0f;
		mIsPauseGame = true;

		// The scale is already 0 here, which ExtraPause checks before it stops the player's skill.
		NotifyGamePause (true);
		SingletonNoMono<SystemCaller>.Instance.OnEvent ("interrupt","pause","1");
		//外部方法
		ExtraPause();
	}

	private void ExtraPause(){

		if (Application.loadedLevelName == "GameScreen" || MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame) { //游戏中
			if (Time.timeScale == 0f && SEHCharacterManager.Instance.pPlayer != null) {
				SEHCharacterManager.Instance.pPlayer.pCharacterSkill.StopSkill ();
			}
		}
	}

	private void ExtraResume(){
		if (Application.loadedLevelName == "GameScreen" || MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame) { //游戏中
			if (Time.timeScale > 0f && SEHCharacterManager.Instance.pPlayer != null) {
				SEHCharacterManager.Instance.pPlayer.pCharacterSkill.ResumeSkill ();
			}
		}
	}

	public void GameResume(){
		if (!mIsPauseGame) {
			return;
		}
		SingletonNoMono<SystemCaller>.Instance.OnEvent ("interrupt","resume","1");
        // Restored before ExtraResume, whose check needs a scale above 0; if the saved scale was
        // 0, the skill stays stopped.
        Time.timeScale = mLastTimeScale;
		mIsPauseGame = false;

		NotifyGamePause (false);
		//外部方法
		ExtraResume();
	}

	public void GamePauseSpecial(){
		GamePause ();
	}

	public void GameResumeSpecial(){
        // In the game scene the resume is skipped while any of these five panels is shown, which
        // leaves the game paused.
        if (Application.loadedLevelName == "GameScreen" || MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame) { //游戏中
            if (GameStateManager.Instance.pCurrentGS.GetUIPage<CMPausePanel>() && GameStateManager.Instance.pCurrentGS.GetUIPage<CMPausePanel>().pIsShow)
            {
				return;
			} else  if (GameStateManager.Instance.pCurrentGS.GetUIPage<CMGiftPanel>() && GameStateManager.Instance.pCurrentGS.GetUIPage<CMGiftPanel>().pIsShow)
            {
				return;
			} else  if (GameStateManager.Instance.pCurrentGS.GetUIPage<CMGetPanel>() && GameStateManager.Instance.pCurrentGS.GetUIPage<CMGetPanel>().pIsShow)
            {
				return;
			} else if (GameStateManager.Instance.pCurrentGS.GetUIPage<CMTipPanel>() && GameStateManager.Instance.pCurrentGS.GetUIPage<CMTipPanel>().pIsShow)
            {
				return;
			} else if (GameStateManager.Instance.pCurrentGS.GetUIPage<CMRebornPanel>() && GameStateManager.Instance.pCurrentGS.GetUIPage<CMRebornPanel>().pIsShow)
            {
				return;
			}
		}
		GameResume ();
	}

	public void SlowCrossNormal(){
		// Starts at 0.01; Fade, called each update, raises the scale toward 1.
		if (!mIsFade) {
			mIsFade = true;
			mLastTimeScale = 0.01f;
			Time.timeScale = mLastTimeScale;
		}
	}

	public void CancelSlowCrossNormal(){
		// A saved scale of 0 is kept as 0, so a later resume restores a stopped game.
		// When not paused, the game itself returns to full speed at once.
		if (mIsFade) {
			mIsFade = false;
			if (mLastTimeScale > 0f) {
				mLastTimeScale = 1f;
			}
			if (!mIsPauseGame) {
				Time.timeScale = mLastTimeScale;
			}
		}
	}

	private void Fade(float deltaTime){
		if (mIsFade && !mIsPauseGame) {
			// Each call closes deltaTime*5 of the gap to 1: from 0.01 with a deltaTime of 0.02 the
			// scale reaches 0.109. At 0.9 it snaps to 1 and the fade ends. The fade does not
			// advance while paused.
			mLastTimeScale = Mathf.Lerp (mLastTimeScale, 1f, deltaTime * 5f);
			Time.timeScale = mLastTimeScale;
			if (Time.timeScale >= 0.9f) {
				Time.timeScale = 1f;
				mIsFade = false;
			}
		}
	}

	public void RegisterNotify(IPause listener)
	{
		// Duplicates are ignored, so each listener is called once per broadcast.
		if (!mNotifyList.Contains (listener)) {
			mNotifyList.Add (listener);
		}
	}

	public void UnregisterNotify(IPause listener)
	{
		if (mIsNotify) {
			if (!mPendingDelList.Contains (listener)) {
				mPendingDelList.Add (listener);
			}
		} else {
			if (mNotifyList.Contains (listener)) {
				mNotifyList.Remove (listener);
			}
		}
	}

	private void NotifyGamePause(bool pause){
		BeginNotify ();
		for (int i = 0; i < mNotifyList.Count; i++) {
			mNotifyList [i].OnAppGlobalPause (pause);
		}
		EndNotify ();
	}

	private void BeginNotify()
	{
		mIsNotify = true;
	}

	private void EndNotify()
	{
		// Pending removals are applied here, after the loop, so a listener that unregisters inside
		// OnAppGlobalPause does not shift indices and cause the next listener to be skipped.
		if (mPendingDelList.Count > 0) {
			for (int i = 0; i < mPendingDelList.Count; i++) {
				if (mNotifyList.Contains (mPendingDelList [i])) {
					mNotifyList.Remove (mPendingDelList [i]);
				}
			}
			mPendingDelList.Clear ();
		}
		mIsNotify = false;
	}
}
