/*
 * Spawns and drives the race cars. SEHCharacterManager makes the player and three rivals as its
 * children. Each car moves forward through its CharacterController in FixedUpdate, and only while
 * SEHGameBeginManage reports Go. The player can also steer, jump and take 3 s speed-ups. Its rank
 * compares its z with the rivals in pAIPlayers, and SEHCameraManage trails it every LateUpdate.
 * Release destroys every child and empties the rival list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A car on the five-lane road: lanes 2.5 m apart, lane 2 at x 0. It drives along +z only while
/// the countdown says Go.
/// </summary>
public class XCMCarBase : MonoBehaviour
{
    protected float mUp;

    public CharacterController pController { get; private set; }
    public float pSpeed { get; set; }

    public int pCurRoadPosID
    {
        // This inverts the spawn rule x = lane·2.5 − 5, with half a lane of slack. x 0 gives 2.5,
        // truncated to lane 2; x −5 gives 0.5, lane 0; x 5 gives 4.5, lane 4. The clamp catches
        // any x beyond the road.
        get { return Math.Clamp((int)(transform.position.x / 2.5f + 2.5f), 0, 4); }
    }

    protected virtual void Awake()
    {
        pController = gameObject.AddComponent<CharacterController>();
    }

    /// <summary>
    /// Gravity pulls a jump back to the road at y 0; a stopped car moves by zero, so its velocity
    /// reads 0.
    /// </summary>
    protected void FixedUpdate()
    {
        float tempDt = Time.deltaTime;
        Vector3 tempMove = Vector3.zero;
        if (SEHGameBeginManage.Instance.pStatus == EGameBeginStatus.Go)
        {
            float tempY = transform.position.y;
            // The car never steps below y 0. At y 0.1 with mUp −8 and a 0.02 s step, −0.16 is cut
            // to −0.1, so the car lands exactly on the road.
            float tempUp = Math.Max(mUp * tempDt, -tempY);
            // While the car is still above the road after this step, gravity takes 20·dt (0.4 per
            // 0.02 s step) off mUp. Otherwise mUp resets, so a car resting at y 0 gets tempUp 0
            // and stays put.
            mUp = tempY + tempUp > 0 ? mUp - 20f * tempDt : 0;
            tempMove = new Vector3(0, tempUp, pSpeed * tempDt);
        }
        pController.Move(tempMove);
    }
}

public class SEHPlayer : XCMCarBase
{
    const float SPEED = 25f;

    public SEHCharacterSkill pCharacterSkill { get; private set; }
    public bool pIsRoadPoint { get; set; }

    public int pCurRanking
    {
        // Rank is 1 plus the number of rivals strictly ahead in z, so a tie goes to the player and
        // being level with all three reads 1.
        get { return 1 + SEHCharacterManager.Instance.pAIPlayers.Count(ai => ai.transform.position.z > transform.position.z); }
    }

    protected override void Awake()
    {
        base.Awake();
        pSpeed = SPEED;
        pCharacterSkill = gameObject.AddComponent<SEHCharacterSkill>();
    }

    public void CallLMove(int num)
    {
        Steer(-4f * num);
    }

    public void CallRMove(int num)
    {
        Steer(4f * num);
    }

    void Steer(float speed)
    {
        Vector3 tempPos = transform.position;
        tempPos.x = Math.Clamp(tempPos.x + speed * Time.deltaTime, -5f, 5f);
        transform.position = tempPos;
    }

    public void CallJump()
    {
        // Only a car on the road can jump; a call in mid-air is ignored.
        if (transform.position.y <= 0)
        {
            mUp = 8f;
        }
    }

    public void SetCanBeginSpeedUp(int num)
    {
        // num 1 gives 25·1.3 = 32.5 m/s and num 2 gives 40; num 0 keeps 25 but still restarts the
        // timer.
        pSpeed = SPEED * (1 + 0.3f * num);
        // This drops a pending EndSpeedUp so a new boost gets its full 3 s, but it also cancels
        // any other Invoke on this component.
        CancelInvoke();
        Invoke("EndSpeedUp", 3);
    }

    void EndSpeedUp()
    {
        pSpeed = SPEED;
    }
}

public class SEHAIPlayer : XCMCarBase
{
}

/// <summary>
/// The shield prop: 5 s; a disabled skill holds its timer.
/// </summary>
public class SEHCharacterSkill : MonoBehaviour
{
    float mShieldTime;

    public bool pIsShield
    {
        get { return mShieldTime > 0; }
    }

    public void OpenShieldPropSkill()
    {
        mShieldTime = 5f;
    }

    public void StopSkill()
    {
        enabled = false;
    }

    public void ResumeSkill()
    {
        enabled = true;
    }

    void Update()
    {
        mShieldTime -= Time.deltaTime;
    }
}

public class SEHCharacterManager : MonoSingleton<SEHCharacterManager>
{
    public SEHPlayer pPlayer { get; private set; }
    public List<SEHAIPlayer> pAIPlayers { get; } = new List<SEHAIPlayer>();

    /// <summary>
    /// The player in lane 2 at z 0; rivals in lanes 0, 1, 3 at z 10, 20, 30, driving 20, 23, 27 m/s.
    /// </summary>
    public void CreateRace(int role, int car)
    {
        pPlayer = NewCar<SEHPlayer>(role + "_" + car, 2, 0);
        int[] tempLanes = { 0, 1, 3 };
        float[] tempSpeeds = { 20f, 23f, 27f };
        for (int i = 0; i < 3; i++)
        {
            pAIPlayers.Add(NewCar<SEHAIPlayer>("AI" + i, tempLanes[i], 10f * (i + 1)));
            pAIPlayers[i].pSpeed = tempSpeeds[i];
        }
    }

    T NewCar<T>(string name, int lane, float z) where T : XCMCarBase
    {
        T tempCar = new GameObject(name).AddComponent<T>();
        tempCar.transform.parent = transform;
        tempCar.transform.localPosition = new Vector3(lane * 2.5f - 5f, 0, z);
        return tempCar;
    }

    public void Release()
    {
        // Destroy takes effect only at the end of the frame, so childCount stays fixed and
        // indexing by i reaches each child.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        pAIPlayers.Clear();
    }
}

public class SEHCameraManage : MonoBehaviour
{
    static SEHCameraManage mInstance;

    public static SEHCameraManage Instance
    {
        get { return mInstance; }
    }

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    void LateUpdate()
    {
        SEHPlayer tempPlayer = SEHCharacterManager.Instance.pPlayer;
        if (tempPlayer != null)
        {
            transform.position = tempPlayer.transform.position + new Vector3(0, 3f, -6f);
        }
    }
}
