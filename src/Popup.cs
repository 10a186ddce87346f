/*
 * Runs a shop panel that shows one of seven layouts and applies the purchase the player confirms.
 * OnStart picks the layout by index. OnClickBought with the same index reads the price from the
 * matching coinTexts label and calls GameManager.Buy. Only if Buy returns true does it upgrade
 * curMasa, unlock another table group, or release curNine through its earning exit. While the
 * panel is enabled, every active Masa has isActive cleared and the pause button is disabled.
 * OnDisable turns both back on.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    /// <summary>
    /// Needs at least seven entries, because OnStart and both enable handlers index 0–6.
    /// </summary>
    public GameObject[] layouts;
    public Masa curMasa;
    public Nine curNine;
    public GameObject[] masas;
    public GameObject[] adamlar;

    /// <summary>
    /// Cached from GameManager.Instance in Awake. If that singleton is not set by then, GM stays
    /// null and every purchase fails.
    /// </summary>
    GameManager GM;

    private void Awake()
    {
        GM = GameManager.Instance;
    }

    public void OnStart(int index)
    {
        // Each case shows only the layout with the same index and hides the other six. An index
        // outside 0–6 changes nothing.
        switch (index)
        {
            case 0: // mouse
                layouts[0].SetActive(true);
                layouts[1].SetActive(false);
                layouts[2].SetActive(false);
                layouts[3].SetActive(false);
                layouts[4].SetActive(false);
                layouts[5].SetActive(false);
                layouts[6].SetActive(false);

                break;
            case 1: // masa
                layouts[0].SetActive(false);
                layouts[1].SetActive(true);
                layouts[2].SetActive(false);
                layouts[3].SetActive(false);
                layouts[4].SetActive(false);
                layouts[5].SetActive(false);
                layouts[6].SetActive(false);
                break;
            case 2: //p1
                layouts[0].SetActive(false);
                layouts[1].SetActive(false);
                layouts[2].SetActive(true);
                layouts[3].SetActive(false);
                layouts[4].SetActive(false);
                layouts[5].SetActive(false);
                layouts[6].SetActive(false);
                break;
            case 3: //p2
                layouts[0].SetActive(false);
                layouts[1].SetActive(false);
                layouts[2].SetActive(false);
                layouts[3].SetActive(true);
                layouts[4].SetActive(false);
                layouts[5].SetActive(false);
                layouts[6].SetActive(false);
                break;
            case 4: //p3
                layouts[0].SetActive(false);
                layouts[1].SetActive(false);
                layouts[2].SetActive(false);
                layouts[3].SetActive(false);
                layouts[4].SetActive(true);
                layouts[5].SetActive(false);
                layouts[6].SetActive(false);
                break;
            case 5:// costumer
                layouts[0].SetActive(false);
                layouts[1].SetActive(false);
                layouts[2].SetActive(false);
                layouts[3].SetActive(false);
                layouts[4].SetActive(false);
                layouts[5].SetActive(true);
                layouts[6].SetActive(false);
                break;
            case 6:// event
                layouts[0].SetActive(false);
                layouts[1].SetActive(false);
                layouts[2].SetActive(false);
                layouts[3].SetActive(false);
                layouts[4].SetActive(false);
                layouts[5].SetActive(false);
                layouts[6].SetActive(true);
                break;

        }

    }

    /// <summary>
    /// The index follows the same numbering as OnStart, so a layout's buy button passes its own
    /// layout index.
    /// </summary>
    public void OnClickBought(int index)
    {
        switch (index)
        {
            case 0:// mouse
                // The price is the integer the label currently shows. Text that is not a plain
                // integer makes int.Parse throw before any money is taken.
                if (GM.Buy(int.Parse(coinTexts[0].text)))
                {
                    // A first purchase marks the table bought, shows its base PC, adds it to
                    // masaCount and gives 5 people.
                    curMasa.isBought = true;
                    curMasa.pcs[0].SetActive(true);
                    GameManager.Instance.masaCount++;
                    GameManager.Instance.GetPeople(5);
                }
                break;
            case 1:// masa
                if (GM.Buy(int.Parse(coinTexts[1].text)))
                {
                    // Moves the table from masaCount to ortaPcCount, so the three counters still
                    // hold one entry per bought table. Example: after buying and one upgrade,
                    // masaCount 0 and ortaPcCount 1.
                    curMasa.PcUpgrade(1);
                    curMasa.pcs[0].SetActive(false);
                    curMasa.pcs[1].SetActive(true);
                    GameManager.Instance.masaCount--;
                    GameManager.Instance.ortaPcCount++;
                    GameManager.Instance.GetPeople(10);
                    
                }
                break;
            case 2:
                if (GM.Buy(int.Parse(coinTexts[2].text)))
                {
                    // Moves the table from ortaPcCount to iyiPcCount and swaps the level-1 model
                    // for level 2.
                    curMasa.PcUpgrade(2);
                    curMasa.pcs[1].SetActive(false);
                    curMasa.pcs[2].SetActive(true);
                    GameManager.Instance.ortaPcCount--;
                    GameManager.Instance.iyiPcCount++;
                    GameManager.Instance.GetPeople(15);
                    
                }
                break;
            case 3:// masa 2
                if (GM.Buy(int.Parse(coinTexts[3].text)))
                {
                    // Each unlock swaps the visible adamlar figure one step forward. It records
                    // the stage (1, 2, 3) in SaveManager.isMasa, which SetMasas replays on load.
                    masas[1].SetActive(true);
                    adamlar[0].SetActive(false);
                    adamlar[1].SetActive(true);
                    GameManager.Instance.GetPeople(10);
                    SaveManager.Instance.isMasa = 1;
                }
                break;
            case 4:// masa 3
                if (GM.Buy(int.Parse(coinTexts[4].text)))
                {
                    masas[2].SetActive(true);
                    adamlar[1].SetActive(false);
                    adamlar[2].SetActive(true);
                    GameManager.Instance.GetPeople(10);
                    SaveManager.Instance.isMasa = 2;
                }
                break;
            case 5:// masa 4
                if (GM.Buy(int.Parse(coinTexts[5].text)))
                {
                    masas[3].SetActive(true);
                    adamlar[2].SetActive(false);
                    adamlar[3].SetActive(true);
                    GameManager.Instance.GetPeople(10);
                    SaveManager.Instance.isMasa = 3;
                }
                break;
            case 6:// kapı
                if (GM.Buy(int.Parse(coinTexts[6].text)))
                {
                    // CikisEarn adds another 20 people, so this purchase raises people by 40 in
                    // total.
                    GameManager.Instance.GetPeople(20);
                    curNine.CikisEarn();
                }
                break;

        }
    }


    /// <summary>
    /// The entry at each index must hold the price for the OnClickBought case with that index.
    /// </summary>
    public TextMeshProUGUI[] coinTexts;
    public Button pauseButton;

    private void OnEnable()
    {
        // FindObjectsOfType returns only active objects, so tables inactive at this moment keep
        // their isActive value.
        Masa[] masas = FindObjectsOfType<Masa>();
        foreach (var masa in masas)
        {
            masa.isActive = false;
        }
        // Starts with every layout hidden, so a following OnStart leaves exactly one visible.
        for (int i = 0; i < layouts.Length; i++)
        {
            layouts[i].SetActive(false);
        }
        pauseButton.interactable = false;
    }

    public void NineKov()
    {
        // Sends curNine out through the exit path that costs 20 people.
        curNine.Cikis();
    }

    private void OnDisable()
    {
        Masa[] masas = FindObjectsOfType<Masa>();
        foreach (var masa in masas)
        {
            masa.isActive = true;
        }
        for (int i = 0; i < layouts.Length; i++)
        {
            layouts[i].SetActive(false);
        }
        pauseButton.interactable = true;
    }
}
