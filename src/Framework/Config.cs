/*
 * Loads each config table once per row type. The first read of dataMap parses the JSON array from
 * Resources and indexes the rows by id, and later reads return the same dictionary. The row
 * classes only add columns to the shared id field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// A table: the JSON array in Resources TextAsset "Config/<T name>", keyed by id, read on first use.
/// </summary>
public static class ConfigDataT<T> where T : ConfigRow
{
    private static Dictionary<int, T> mDataMap;

    public static Dictionary<int, T> dataMap
    {
        get
        {
            if (mDataMap == null)
            {
                // ToDictionary throws on a repeated key, so every row in a table needs a distinct
                // id.
                mDataMap = JsonSerializer.Deserialize<List<T>>(Resources.Load<TextAsset>("Config/" + typeof(T).Name).text).ToDictionary(row => row.id);
            }
            return mDataMap;
        }
    }
}

public class ConfigRow
{
    public int id { get; set; }
}

public class CMRoleInfoData : ConfigRow
{
    public int pCostHint { get; set; }
    public int pCostValue { get; set; }
    public int pGiftId { get; set; }
}

public class CMCarData : ConfigRow
{
    public string pImgMain { get; set; }
    public string pCarEffect { get; set; }
}

public class CMGiftData : ConfigRow
{
    public int[] pItemId { get; set; }
    public int[] pItemNum { get; set; }
}

public class CMLevelData : ConfigRow
{
    public EGameType pGameType { get; set; }
    public int pSkyId { get; set; }
    public float pLength { get; set; }
    public float[] pRoadPoints { get; set; }
}
