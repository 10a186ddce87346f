/*
 * Holds the plain serializable records that make up the JSON save. SaveData is the whole snapshot,
 * SaveCust is one table's state, and CustSpawn holds a customer's spawn parameters. JsonUtility
 * writes and reads their public fields by name. Renaming a field therefore makes existing save
 * files load it as its default value.
 */
using UnityEngine;

[System.Serializable]
public class SaveData
{
    /// <summary>
    /// Holds one entry per table, at the index of that table's masaID, as SaveManager fills it.
    /// </summary>
    public SaveCust[] custMasaSave;
    public int curCash;
    public int curPeople;
    public int masaCount;
    public int ortaPcCount;
    public int iyiPcCount;
    /// <summary>
    /// Copied from Spawner.timeToNextSpawn, minTime and maxTime, and written back to them on load.
    /// </summary>
    public float spawnerNextSpawnTime;
    public float spawnerMinTime;
    public float spawnerMaxTime;
    /// <summary>
    /// Holds the number of unlocked extra table groups (0–3), copied from SaveManager.isMasa.
    /// </summary>
    public int masas;

    public SaveData(SaveCust[] custMasaSave, int curCash, int curPeople, int masaCount, int ortaPcCount, int iyiPcCount, float spawnerNextSpawnTime, float spawnerMinTime, float spawnerMaxTime, int _masas)
    {
        this.custMasaSave = custMasaSave;
        this.curCash = curCash;
        this.curPeople = curPeople;
        this.masaCount = masaCount;
        this.ortaPcCount = ortaPcCount;
        this.iyiPcCount = iyiPcCount;
        this.spawnerNextSpawnTime = spawnerNextSpawnTime;
        this.spawnerMinTime = spawnerMinTime;
        this.spawnerMaxTime = spawnerMaxTime;
        // There is no name clash here, so `this.` is not needed for masas.
        masas = _masas;
    }
}
[System.Serializable]
public class SaveCust
{

    public int masaID;
    public bool isBought;
    public int pcLvl;
    /// <summary>
    /// SaveManager stores 10 for a bought but empty table and 11 for an unbought one. Any other
    /// value is the seated customer's ID.
    /// </summary>
    public int customerID;
    /// <summary>
    /// Taken from the table bubble's total and current wait time while a customer sits there; 0
    /// otherwise.
    /// </summary>
    public float totalUseTime;
    public float useTime;
    /// <summary>
    /// Holds the customer's stateCount at save time; 0 for empty tables.
    /// </summary>
    public int eventsLeft;
    public SaveCust(int _masaID, bool _isBought, int _pcLvl, int _customerID, float _totalUseTime, float _useTime, int _eventsLeft)
    {
        masaID = _masaID;
        isBought = _isBought;
        pcLvl = _pcLvl;
        customerID = _customerID;
        totalUseTime = _totalUseTime;
        useTime = _useTime;
        eventsLeft = _eventsLeft;
    }
}


[System.Serializable]
public class CustSpawn
{
    public int customerID;
    public float useTime;
    public int wantedPc;
    public int eventCount;
    public bool isThief;
    public bool isBeggar;

    public CustSpawn(int _customerID, float _useTime, int _wantedPc, int _eventCount, bool _isThief, bool _isBeggar)
    {
        customerID = _customerID;
        useTime = _useTime;
        wantedPc = _wantedPc;
        eventCount = _eventCount;
        isThief = _isThief;
        isBeggar = _isBeggar;

    }
}
