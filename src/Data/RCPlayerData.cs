/*
 * Holds the player's saved progress as one lazily loaded object. The first read of Instance
 * deserializes the JSON file if it exists and otherwise starts from the property defaults. Save
 * writes the whole object back with the same serializer. Role unlocks live in pRoles and item
 * counts in pItems, and AddAll sends an id to one or the other by checking the role table. Callers
 * change properties directly and must call Save themselves for the change to reach disk.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The player's saved data, kept in PlayerData.json under the persistent data folder.
/// </summary>
public class RCPlayerData
{
    private static RCPlayerData mInstance;

    public static RCPlayerData Instance
    {
        get
        {
            if (mInstance == null)
            {
                string path = FilePath();
                // Properties missing from the file keep their initializer values, since the
                // serializer only sets the ones it finds.
                mInstance = File.Exists(path) ? JsonSerializer.Deserialize<RCPlayerData>(File.ReadAllText(path)) : new RCPlayerData();
            }
            return mInstance;
        }
    }

    public int pInGameModelName { get; set; } = 1101;
    public int pInGameCarName { get; set; } = 11101;
    public int pCurUniqueLevelID { get; set; } = 1;
    public bool pIsFinishGuide { get; set; }
    public bool pIsFinishDollGuide { get; set; }
    public bool pIsEndlessOpen { get; set; }
    public int pPassLevel { get; set; }
    public float pOnLineAward { get; set; }
    public int pOnLineAwardIndex { get; set; }
    public int pSpecialPacks17 { get; set; } = 1;
    public string WOPackTime { get; set; } = OLD_DATE;
    public string WOSilentTime { get; set; } = OLD_DATE;
    public string EGPackTime { get; set; } = OLD_DATE;
    public string MMPackTime { get; set; } = OLD_DATE;
    public string pCleanFreeToyDate { get; set; } = OLD_DATE;
    public string pFreeToyDate { get; set; } = "";
    public string pSignDate { get; set; } = "";
    public string pLastLoginDate { get; set; } = "";
    public int pFreeToyADCount { get; set; }
    public int pIsEachFirstFreeToyADAward { get; set; }
    public List<int> pRoles { get; set; } = new List<int> { 1101 };
    public Dictionary<int, int> pItems { get; set; } = new Dictionary<int, int>();
    public List<int> pFreeToyTips { get; set; } = new List<int>();

    private const string OLD_DATE = "2000-01-01 00:00:00";

    static string FilePath()
    {
        return Path.Combine(Application.persistentDataPath, "PlayerData.json");
    }

    public void Save()
    {
        // Creating the folder first lets the first save work on a fresh install; the call does
        // nothing when the folder already exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath(), JsonSerializer.Serialize(this));
    }

    public bool GetRoleUnlock(int id)
    {
        return pRoles.Contains(id);
    }

    public int GetRandomRoleUnLock()
    {
        // Returns 0 when there are no roles. Random.Range with int arguments excludes the upper
        // bound, so every owned role can be picked and index Count never is.
        return pRoles.Count == 0 ? 0 : pRoles[Random.Range(0, pRoles.Count)];
    }

    /// <summary>
    /// A role id of CMRoleInfoData unlocks that role; any other id adds n of that item.
    /// </summary>
    public void AddAll(int id, int n)
    {
        // Ids not in the role table count as items, so with item 7 at 3, AddAll(7, 2) stores 5. A
        // role id that is already owned is ignored, so this path adds no duplicate role.
        if (!ConfigDataT<CMRoleInfoData>.dataMap.ContainsKey(id))
        {
            pItems[id] = GetItemNum(id) + n;
        }
        else if (!pRoles.Contains(id))
        {
            pRoles.Add(id);
        }
    }

    public int GetItemNum(int id)
    {
        int n;
        // A missing id reads as 0 and no entry is added.
        return pItems.TryGetValue(id, out n) ? n : 0;
    }

    public bool GetFreeToyTip(int hour)
    {
        return pFreeToyTips.Contains(hour);
    }

    public void SetFreeToyTip(int hour)
    {
        pFreeToyTips.Add(hour);
    }

    public void InitListFreeToyTip()
    {
        pFreeToyTips.Clear();
    }

    public bool IsCanSign()
    {
        // Compares day strings, so signing opens again once the date changes, whatever hour the
        // last sign happened.
        return pSignDate != TimeManager.Instance.pNewDate.ToString("yyyy-MM-dd");
    }

    public bool GetEndlessOpen()
    {
        return pPassLevel >= 2;
    }
}
