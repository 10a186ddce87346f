/*
 * Saves and restores the game as one JSON file in the persistent data folder. Save calls
 * GetMasaValues to fill saves with one SaveCust per table. SerializeData then bundles saves with
 * GameManager counters and Spawner timings and writes the file; quitting the application does this
 * automatically. LoadSaves reverses the process only if the file exists. It pushes values into
 * GameManager and Spawner, then calls SetMasas, which shows the unlocked table groups and rebuilds
 * each table, respawning seated customers.
 */
using System.IO;
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    public static SaveManager Instance { get; set; }

    public void SaveMasa(int _masaID, bool _isBought, int _pcLvl, int _customerID, float _totalUseTime, float _useTime, int _eventsLeft)
    {

        // Slots are addressed by masaID, so IDs must be 0–19 or the write throws
        // IndexOutOfRangeException.
        saves[_masaID] = new SaveCust(_masaID, _isBought, _pcLvl, _customerID, _totalUseTime, _useTime, _eventsLeft);

    }

    public void GetMasaValues()
    {
        for (int i = 0; i < masas.Length; i++)
        {
            //masalar kiralı ise
            if (masas[i].isTaken)
            {
                // For an occupied table, stores the customer ID, the table bubble's total and
                // current wait time, and the customer's stateCount as events left.
                SaveMasa(masas[i].masaID, true, masas[i].pcIndex, masas[i].curCus.customerID, MasaBalonManager.Instance.balonlar[masas[i].masaID].GetTotalWaitTime(), MasaBalonManager.Instance.balonlar[masas[i].masaID].GetCurrentWaitTime(), masas[i].curCus.stateCount);
            }
            //masalar kiralı değil ama satın alınmış ise
            else if (!masas[i].isTaken && masas[i].isBought)
            {
                // 10 marks a bought but empty table. SetMasas restores such tables without
                // spawning anyone.
                SaveMasa(masas[i].masaID, true, masas[i].pcIndex, 10, 0, 0, 0);
            }
            //masalar kiralanmamış ve satın alınmamış ise
            else if (!masas[i].isBought)
            {
                // 11 marks an unbought table. SetMasas then hides all of its PCs.
                SaveMasa(masas[i].masaID, false, masas[i].pcIndex, 11, 0, 0, 0);
            }
        }
    }

    public void SerializeData() // datayı jsona çevirip kaydediyor
    {
        Gm = GameManager.Instance;
        Sp = Spawner.Instance;

        // The whole 20-slot array is passed, including slots no table filled.
        saveData = new SaveData(saves, Gm.curCash, Gm.curPeople, Gm.masaCount, Gm.ortaPcCount, Gm.iyiPcCount, Sp.timeToNextSpawn, Sp.minTime, Sp.maxTime, isMasa);

        // WriteAllText replaces the previous file completely.
        File.WriteAllText(path, JsonUtility.ToJson(saveData));

    }

    [ContextMenu("save")]
    public void Save()
    {
        GetMasaValues();
        SerializeData();
    }

    [ContextMenu("load")]
    public void LoadSaves() // data jsonu yükleyip datayı alıyor
    {

        // Without a file, nothing changes, and the scene keeps its starting values.
        if (File.Exists(path))
        {
            Gm = GameManager.Instance;
            Sp = Spawner.Instance;

            saveData = JsonUtility.FromJson<SaveData>(File.ReadAllText(path));

            saves = saveData.custMasaSave;
            isMasa = saveData.masas;


            Gm.curCash = saveData.curCash;
            Gm.curPeople = saveData.curPeople;
            Gm.masaCount = saveData.masaCount;
            Gm.ortaPcCount = saveData.ortaPcCount;
            Gm.iyiPcCount = saveData.iyiPcCount;
            // Runs after all counters are set, so the display shows the loaded values.
            Gm.UpdateTexts();

            Sp.timeToNextSpawn = saveData.spawnerNextSpawnTime;
            Sp.minTime = saveData.spawnerMinTime;
            Sp.maxTime = saveData.spawnerMaxTime;

            // Runs last because it reads the saves and isMasa just loaded.
            SetMasas();
        }

    }

    public void SetMasas()
    {
        // The first isMasa groups are shown, and adamlar[isMasa] is the only figure shown.
        // Example: 2 shows groups 0 and 1 and figure 2. Values outside 0–3 change nothing.
        switch (isMasa)
        {
            case 0:
                masaGruplar[0].SetActive(false);
                masaGruplar[1].SetActive(false);
                masaGruplar[2].SetActive(false);
                adamlar[0].SetActive(true);
                adamlar[1].SetActive(false);
                adamlar[2].SetActive(false);
                adamlar[3].SetActive(false);
                break;
            case 1:
                masaGruplar[0].SetActive(true);
                masaGruplar[1].SetActive(false);
                masaGruplar[2].SetActive(false);
                adamlar[0].SetActive(false);
                adamlar[1].SetActive(true);
                adamlar[2].SetActive(false);
                adamlar[3].SetActive(false);
                break;
            case 2:
                masaGruplar[0].SetActive(true);
                masaGruplar[1].SetActive(true);
                masaGruplar[2].SetActive(false);
                adamlar[0].SetActive(false);
                adamlar[1].SetActive(false);
                adamlar[2].SetActive(true);
                adamlar[3].SetActive(false);
                break;
            case 3:
                masaGruplar[0].SetActive(true);
                masaGruplar[1].SetActive(true);
                masaGruplar[2].SetActive(true);
                adamlar[0].SetActive(false);
                adamlar[1].SetActive(false);
                adamlar[2].SetActive(false);
                adamlar[3].SetActive(true);
                break;

        }

        // kayıtlı olan masalardaki ekran kartlarına ve satın alma durumlarına göre ayarlamaları yapıyoruz    
        for (int i = 0; i < masas.Length; i++)
        {
            // Uses position i for both arrays. This matches GetMasaValues only when each table's
            // masaID equals its position in masas. The level is set first so the UpdatePc calls
            // below use it.
            masas[i].pcIndex = saves[i].pcLvl;


            if (saves[i].customerID == 10)
            {
                masas[i].isBought = saves[i].isBought;
                masas[i].UpdatePc();
                masas[i].UpdateSprites();
            }
            else if (saves[i].customerID == 11)
            {
                // Unbought tables get all three PC models hidden and their level reset to 0,
                // whatever level was saved.
                if (!saves[i].isBought)
                {
                    masas[i].pcs[0].SetActive(false);
                    masas[i].pcs[1].SetActive(false);
                    masas[i].pcs[2].SetActive(false);
                    masas[i].pcIndex = 0;
                    masas[i].UpdatePc();
                }

            }
            else
            {
                masas[i].isBought = saves[i].isBought;
                masas[i].UpdatePc();
                masas[i].UpdateSprites();
                // Subtracting −0.032 adds it, so the customer target is 0.093 right of and 0.032
                // above the table, at z 0.
                Vector3 buraya_geleceksin = new Vector3(masas[i].gameObject.transform.position.x + 0.093f, masas[i].gameObject.transform.position.y - -0.032f, 0);
                // Respawns the saved customer with its remaining use time and events at this
                // table.
                Spawner.Instance.SpawnCustomer(saves[i].customerID, saves[i].useTime, saves[i].eventsLeft, buraya_geleceksin, masas[i]);
            }



        }
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    [ContextMenu("Delete Saves")]
    public void DeleteSaves()
    {
        // DeleteAll clears every PlayerPrefs key of the application, not only this save.
        PlayerPrefs.DeleteAll();

        if (File.Exists(path))
        {
            File.Delete(path);
        }

        // Resets cash to 800 and people to 60 in memory only. Other counters keep their current
        // values until the next load or save.
        GameManager.Instance.curCash = 800;
        GameManager.Instance.curPeople = 60;
    }




    /// <summary>
    /// Fixed at 20 slots, which caps the usable masaID range at 0–19.
    /// </summary>
    private SaveCust[] saves = new SaveCust[20];
    public Masa[] masas;
    public int isMasa;
    public GameObject[] masaGruplar;
    public GameObject[] adamlar;
    GameManager Gm;
    Spawner Sp;



    public string path;

    private SaveData saveData;



    private void Awake()
    {

        Instance = this;
        // The file lives in Application.persistentDataPath, so it survives between sessions.
        path = Application.persistentDataPath + "/data.whatareyoudoinginhere";

        Gm = GameManager.Instance;
        Sp = Spawner.Instance;
    }
}
