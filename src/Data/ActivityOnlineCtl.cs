using System;
using UnityEngine;

/// <summary>
/// Online-time awards, the returning-player check and the one-run race rewards.
/// </summary>
public class ActivityOnlineCtl : MonoSingleton<ActivityOnlineCtl>
{
    // pOnLineTimeSplit[i] is the wait after claiming award i, pAwardItemNum[i] its count.
    public int[] pOnLineTimeSplit { get; } = { 60, 300, 600 };
    public int[] pAwardItemNum { get; } = { 1, 2, 3 };

    public bool pIsGetOnLineAward
    {
        get { return RCPlayerData.Instance.pOnLineAward <= 0 && RCPlayerData.Instance.pOnLineAwardIndex < pOnLineTimeSplit.Length; }
    }

    public bool pIsGameBack { get; private set; }
    public bool pIsGame { get; set; }
    public bool pTempShield { get; set; }
    public bool pTempUpMaxSpeed { get; set; }

    void Awake()
    {
        RCPlayerData pd = RCPlayerData.Instance;
        DateTime now = TimeManager.Instance.pNewDate;
        pIsGameBack = pd.pLastLoginDate != "" && (now - DateTime.Parse(pd.pLastLoginDate)).TotalDays >= 7;
        pd.pLastLoginDate = now.ToString();
        pd.Save();
    }

    void Update()
    {
        RCPlayerData pd = RCPlayerData.Instance;
        pd.pOnLineAward = Math.Max(0f, pd.pOnLineAward - Time.unscaledDeltaTime);
    }
}
