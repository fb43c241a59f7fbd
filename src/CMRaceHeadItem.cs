/*
 * Animates an opponent head icon across the race HUD from the relative position of the player and
 * one AI racer. Each physics step picks a state: the icon appears at the AI's lane when the player
 * is 20 to 50 units ahead of the AI. Farther ahead it drifts, and it hides when the player is
 * behind. In Move the icon tweens horizontally with UITweenPosition, chaining random wanders
 * through CommonFinish, or heading for a lane chosen from the player's lane through SpecificMove.
 * Create must run first to cache components and the two racers.
 */
using System;
using UGUI;
using UnityEngine;
using UnityEngine.UI;

public class CMRaceHeadItem : MonoBehaviour
{
    ERaceHeadStatue mERaceHeadStatue;
    /// <summary>
    /// Lane x positions from MainSceneDef, read when the component is created. Indices 0 to 4 match
    /// road position ids, and CommonMove treats 0 and 4 as the edges.
    /// </summary>
    float[] mRoadPosID = SingletonNoMono<MainSceneDef>.Instance.pRoadPosID;
    /// <summary>
    /// Largest random horizontal offset, in UI units, for each tween target.
    /// </summary>
    float mMoveOffset = 200f;

    UITweenPosition mUIPos;
    Transform mTransform;
    RectTransform mRectTrans;
    Image mImgHead;
    SEHPlayer mPlayer;
    SEHAIPlayer mAIPlayer;

    Color mRealColor = new Color(1, 1, 1, 1);
    Color mHideColor = new Color(1, 1, 1, 0);
    bool mIsColor;

    /// <summary>
    /// True while a tween's finish callback is pending. It stops CommonMove from starting a second
    /// tween.
    /// </summary>
    bool mIsAddFinishEvent;

    public void Create(SEHPlayer player, SEHAIPlayer curAI)
    {
        mTransform = transform;
        mRectTrans = mTransform.GetComponent<RectTransform>();
        mUIPos = GetComponent<UITweenPosition>();
        mUIPos.enabled = false;
        mImgHead = GetComponent<Image>();
        mPlayer = player;
        mAIPlayer = curAI;
    }

    void Start()
    {
        SetHeadStatue(ERaceHeadStatue.None);
    }

    /// <summary>
    /// A positive dot product means the player is in front of the AI. At 20 to 50 units the icon
    /// shows, unless it is already moving. Past 50 it moves, with alpha equal to distance/100 up to
    /// 100; for example, 75 units gives alpha 0.75. Past 100 it is fully opaque, and under 10 units
    /// or behind it resets to None.
    /// </summary>
    void FixedUpdate()
    {
        if (mPlayer == null || mAIPlayer == null)
        {
            return;
        }

        if (mERaceHeadStatue == ERaceHeadStatue.Stop)
        {
            return;
        }

        Vector3 playerDir = (mPlayer.transform.position - mAIPlayer.transform.position).normalized;
        float fWeight = Vector3.Dot(mAIPlayer.transform.forward, playerDir);
        if (fWeight > 0)
        {
            float distance = Vector3.Distance(mAIPlayer.transform.position, mPlayer.transform.position);
            //+display avatar round about 20-50
            if (distance >= 20 && distance <= 50)
            {
                if (mERaceHeadStatue != ERaceHeadStatue.Move)
                {
                    SetHeadStatue(ERaceHeadStatue.Show);
                }
            }
            //+50~100f/100
            else if (distance > 50 && distance <= 100)
            {
                mImgHead.color = new Color(1, 1, 1, distance / 100f);

                if (mERaceHeadStatue != ERaceHeadStatue.Move)
                {
                    SetHeadStatue(ERaceHeadStatue.Move);
                }
            }
            else if (distance > 100)
            {
                mImgHead.color = mRealColor;
                if (mERaceHeadStatue != ERaceHeadStatue.Move)
                {
                    SetHeadStatue(ERaceHeadStatue.Move);
                }
            }
            else if (distance < 10 && mERaceHeadStatue != ERaceHeadStatue.None)
            {
                SetHeadStatue(ERaceHeadStatue.None);
            }
        }
        else if (mERaceHeadStatue != ERaceHeadStatue.None)
        {
            SetHeadStatue(ERaceHeadStatue.None);
        }

        CheckPlayRoadID();
    }

    /// <summary>
    /// Acts only in Move. On lanes 0, 1, 3 and 4 it picks a random target lane; Random.Range with
    /// ints excludes the upper bound, so Range(1,5) gives 1 to 4. The bool interrupts the current
    /// tween when both the icon and its tween end already lie past the given lane. On lane 0, for
    /// example, that means left of lane 2. Lane 2 keeps the wander.
    /// </summary>
    void CheckPlayRoadID()
    {
        if (mERaceHeadStatue == ERaceHeadStatue.Move)
        {
            //move
            switch (mPlayer.pCurRoadPosID)
            {
                case 0:
                    SpecificMove(UnityEngine.Random.Range(1, 5), mRectTrans.anchoredPosition.x < mRoadPosID[2] && mUIPos.to.x < mRoadPosID[2]);
                    break;
                case 1:
                    SpecificMove(UnityEngine.Random.Range(0, 5), mRectTrans.anchoredPosition.x < mRoadPosID[1] && mUIPos.to.x < mRoadPosID[1]);
                    break;
                case 2:
                    CommonMove();
                    break;
                case 3:
                    SpecificMove(UnityEngine.Random.Range(0, 5), mRectTrans.anchoredPosition.x > mRoadPosID[3] && mUIPos.to.x > mRoadPosID[3]);
                    break;
                case 4:
                    SpecificMove(UnityEngine.Random.Range(0, 4), mRectTrans.anchoredPosition.x > mRoadPosID[2] && mUIPos.to.x > mRoadPosID[2]);
                    break;
            }
        }
    }

    /// <summary>
    /// None and Stop clear the tween and hide the icon. Show puts the icon at the AI's lane with ±5
    /// jitter and half alpha, then enters Move. Destroy removes the GameObject.
    /// </summary>
    public void SetHeadStatue(ERaceHeadStatue type)
    {
        mERaceHeadStatue = type;
        switch (type)
        {
            case ERaceHeadStatue.None:
            case ERaceHeadStatue.Stop:
                ResetInfoData();
                break;
            case ERaceHeadStatue.Show:
                mImgHead.color = new Color(1, 1, 1, 0.5f);
                Vector2 tempV2 = mRectTrans.anchoredPosition;
                tempV2.x = mRoadPosID[mAIPlayer.pCurRoadPosID] + UnityEngine.Random.Range(-5f, 5f);

                mRectTrans.anchoredPosition = tempV2;
                SetHeadStatue(ERaceHeadStatue.Move);
                break;
            case ERaceHeadStatue.Move:
                CommonMove();
                break;
            case ERaceHeadStatue.Destroy:
                Destroy(mTransform.gameObject);
                break;
        }
    }

    /// <summary>
    /// Removes finish callbacks and clears the pending flag so the next CommonMove or SpecificMove
    /// can start.
    /// </summary>
    void ResetInfoData()
    {
        mUIPos.RemoveAllOnFinished();
        mUIPos.enabled = false;
        mImgHead.color = mHideColor;
        mIsColor = false;
        mIsAddFinishEvent = false;
    }

    /// <summary>
    /// Tweens from the current x to a random x within ±200 over 1 to 3 s. A target at or beyond
    /// lane 0 is pulled back to lane 1, and one at or beyond lane 4 to lane 3.
    /// </summary>
    void CommonMove()
    {
        if (mIsAddFinishEvent)
        {
            return;
        }

        mIsAddFinishEvent = true;
        mUIPos.from = mRectTrans.anchoredPosition;
        Vector2 tempV2 = mRectTrans.anchoredPosition;
        tempV2.x += UnityEngine.Random.Range(-mMoveOffset, mMoveOffset);
        if (tempV2.x <= mRoadPosID[0])
        {
            tempV2.x = mRoadPosID[1];
        }
        else if (tempV2.x >= mRoadPosID[4])
        {
            tempV2.x = mRoadPosID[3];
        }
        mUIPos.to = tempV2;
        mUIPos.duration = UnityEngine.Random.Range(1f, 3f);
        mUIPos.AddOnFinished(CommonFinish);
        mUIPos.enabled = true;
        mUIPos.ResetToBeginning();
    }

    /// <summary>
    /// Clears the callback and chains the next wander, so the icon keeps moving until the state
    /// leaves Move.
    /// </summary>
    void CommonFinish(UITweenerBase ui)
    {
        ui.RemoveAllOnFinished();
        mIsAddFinishEvent = false;
        CommonMove();
    }

    /// <summary>
    /// Normally skipped while a tween is pending. isImmediately overrides that: it drops the old
    /// callback and restarts from the current position toward the chosen lane, ±200.
    /// </summary>
    void SpecificMove(int roadPosId, bool isImmediately = false)
    {
        if (mIsAddFinishEvent & !isImmediately)
        {
            return;
        }

        mIsAddFinishEvent = true;
        mUIPos.RemoveAllOnFinished();
        mUIPos.from = mRectTrans.anchoredPosition;
        Vector2 tempV2 = mRectTrans.anchoredPosition;
        tempV2.x = mRoadPosID[roadPosId] + UnityEngine.Random.Range(-mMoveOffset, mMoveOffset);
        mUIPos.duration = UnityEngine.Random.Range(1f, 3f);
        mUIPos.to = tempV2;
        mUIPos.enabled = true;
        mUIPos.ResetToBeginning();
        mUIPos.AddOnFinished(SpecificFinish);
    }

    /// <summary>
    /// Returns to Move, which starts a CommonMove wander unless CheckPlayRoadID starts another
    /// specific move first.
    /// </summary>
    void SpecificFinish(UITweenerBase ui)
    {
        ui.RemoveAllOnFinished();
        mIsAddFinishEvent = false;
        SetHeadStatue(ERaceHeadStatue.Move);
    }
}
