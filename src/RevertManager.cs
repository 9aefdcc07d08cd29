/*
 * Exposes a list of revert data and a stored origin through a static instance set in Awake. The
 * save, revert and clear methods change nothing, and every contain method returns true for any
 * argument.
 */
using UnityEngine;
using System.Collections.Generic;

public class RevertManager : MonoBehaviour
{
    public List<RevertData> revertDataList;
    public static RevertManager instance;

    public RevertData originData;
    RevertData m_prevData;
    void Awake()
    {
        instance = this;
    }

    public void saveOriginData()
    {
    }

    public void saveCurData()
    {
    }

    public bool containData(RevertData data)
    {
        return true;
    }

    public bool containData(RevertData data1, RevertData data2)
    {
        return true;
    }

    public bool containSpaceShip(RevertData data)
    {
        return true;
    }

    public bool containSpaceShip(RevertData data1, RevertData data2)
    {
        return true;
    }

    public void revert()
    {
    }

    public void clearAlldata()
    {
    }
}
