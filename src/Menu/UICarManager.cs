/*
 * Keeps one child object under this object for each car id in the car table and shows only the
 * active one. ActiveCar switches cars by enabling the matching child and disabling the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICarManager : MonoBehaviour
{
    private Dictionary<int, GameObject> mCars = new Dictionary<int, GameObject>();
    private int mCarId;

    public int pCarId { get { return mCarId; } }
    public int pLastCarId { get; set; }
    public int pLastCarSpecial { get; set; }

    /// <summary>
    /// One placeholder per car of the table; the first one is active.
    /// </summary>
    public void Create()
    {
        foreach (int id in ConfigDataT<CMCarData>.dataMap.Keys)
        {
            GameObject go = new GameObject(id.ToString());
            go.transform.parent = transform;
            mCars.Add(id, go);
            // Records the first id the dictionary yields as the starting car.
            if (mCarId == 0)
            {
                mCarId = id;
            }
        }
        ActiveCar(mCarId);
    }

    public void ActiveCar(int id)
    {
        foreach (KeyValuePair<int, GameObject> item in mCars)
        {
            item.Value.SetActive(item.Key == id);
        }
        // An id with no child hides every car but is still stored.
        mCarId = id;
    }

    public int GetCurCarId()
    {
        return mCarId;
    }

    public void Release()
    {
        Destroy(gameObject);
    }
}
