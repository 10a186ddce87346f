/*
 * Tracks the cafe's cash and people totals, the sound and music switches and the menu,
 * intro-timeline and tutorial objects, and publishes itself through the static Instance so other
 * components can reach it. Spending and gaining go through Buy/Earn and LosePeople/GetPeople,
 * which refresh the labels and pass the amount to a TextFadeOut; running short of people opens the
 * game-over popup and stops the game. Start reads PlayerPrefs to choose a first-run path that
 * plays the intro timeline or a returning path that loads saves, and the timeline's stopped event
 * later shows the menu items. StartGame starts the spawner and enables every Masa once the
 * tutorial has been seen, while StopGame saves counters and deactivates every active Customer,
 * Nine and Thief.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

using UnityEngine.Playables;

public class GameManager : MonoBehaviour
{
    public TextMeshProUGUI coinText;
    public TextMeshProUGUI peopleText;
    /// <summary>
    /// Buy only subtracts when the balance covers the amount, so purchases never take this below
    /// zero; Earn adds without any check.
    /// </summary>
    public int curCash;
     public GameObject coinPopup;
     public TextFadeOut textFade;
    /// <summary>
    /// LosePeople never takes this below zero; a request larger than the balance ends the game
    /// instead.
    /// </summary>
    public int curPeople;
     public GameObject peoplePopup;
    public TextFadeOut peopleTextFade;
    public bool sound = true;
    public bool music = true;
    /// <summary>
    /// One counter per pcIndex tier (0, 1, 2); Masa.PcSteal decrements the counter matching the
    /// stolen PC's tier.
    /// </summary>
    public int masaCount;
    public int ortaPcCount;
    public int iyiPcCount;
    public GameObject mainMenu;
    public Image soundImg;
    public Image musicImg;
    /// <summary>
    /// Element 0 is shown when the setting is on and element 1 when it is off, so both arrays need
    /// at least two sprites.
    /// </summary>
    public Sprite[] soundSpr;
    public Sprite[] musicSpr;
    public GameObject[] menuItems;
    public GameObject[] timelineItems;
    public PlayableDirector timeLine;
    public GameObject tutorialObject;
    public static GameManager Instance { get; set; }
    public int customerCount;
    public int stolenComputerCount;
    public GameObject gameOverPopup;


    private void Awake()
    {
        // Assigned in Awake so that components reading Instance from their Start or later find it;
        // another component's Awake may run first and see null.
        Instance = this;
    }


    #region Cafe Functions
    /// <summary>
    /// Succeeds when curCash &gt;= _amount, so an exact balance is enough: with curCash 300,
    /// Buy(250) leaves 50 and returns true; with curCash 200 it shows the coin popup, leaves the
    /// balance at 200 and returns false.
    /// </summary>
    public bool Buy(int _amount)
    {
        bool returnType = false;
        if (curCash < _amount)
        {
            NotEnoughCoin();
            returnType = false;     //Yeterli kasa yok
        }
        else
        {
            curCash -= _amount;
            UpdateCoinText(_amount);
            returnType = true;     //Sorun yok
        }
        return returnType;
    }
    /// <summary>
    /// Adds first, then writes the new total to the label and lets the fade text show the gained
    /// amount.
    /// </summary>
    public void Earn(int _amount)
    {
        curCash += _amount;
        coinText.text = curCash.ToString();
        textFade.IncreaseFadeOut(_amount);
    }
    /// <summary>
    /// Called after a deduction; the label shows the new balance and the fade text shows the amount
    /// spent.
    /// </summary>
    public void UpdateCoinText(int _amount)
    {
        coinText.text = curCash.ToString();
        textFade.DecreaseFadeOut(_amount);
    }
    /// <summary>
    /// Same pattern as Buy, but failure goes through NotEnoughPeople, which ends the game rather
    /// than showing a popup.
    /// </summary>
    public bool LosePeople(int _amount)
    {
        bool returnType = false;
        if (curPeople < _amount)
        {
            NotEnoughPeople();
            returnType = false;
        }
        else
        {
            curPeople -= _amount;
            UpdatePeopleText(_amount);
            returnType = true;     //Sorun yok
        }
        return returnType;
    }
    public void GetPeople(int _amount)
    {
        curPeople += _amount;
        peopleText.text = curPeople.ToString();
        peopleTextFade.IncreaseFadeOut(_amount);
    }
    public void UpdatePeopleText(int _amount)
    {
        peopleText.text = curPeople.ToString();
        peopleTextFade.DecreaseFadeOut(_amount);
    }
    public void NotEnoughCoin()
    {
        coinPopup.SetActive(true);
        Debug.Log("Not Enough Coin :" + curCash);
    }
    /// <summary>
    /// StopGame saves progress and deactivates spawned characters, so the popup is left over an
    /// emptied scene.
    /// </summary>
    public void NotEnoughPeople()
    {
        gameOverPopup.SetActive(true);
        StopGame();
    }
    #endregion

    #region Setting Start screen
    /// <summary>
    /// Refreshes both labels without any fade, for when curCash or curPeople were set directly.
    /// </summary>
    public void UpdateTexts()
    {
        coinText.text = curCash.ToString();
        peopleText.text = curPeople.ToString();
    }
    /// <summary>
    /// Only flips the flag, stores 1 or 0 under "sound" and swaps the icon; callers such as Kapi
    /// and MasaBalon check GameManager.sound before playing a clip.
    /// </summary>
    public void SoundToggle()
    {
        sound = !sound;
        if (sound)
        {
            PlayerPrefs.SetInt("sound", 1);
            soundImg.sprite = soundSpr[0];
        }
        else
        {

            PlayerPrefs.SetInt("sound", 0);
            soundImg.sprite = soundSpr[1];
        }
    }
    /// <summary>
    /// Unlike SoundToggle this also starts or stops the "music" track immediately.
    /// </summary>
    public void MusicToggle()
    {
        music = !music;
        if (music)
        {
            PlayerPrefs.SetInt("music", 1);
            musicImg.sprite = musicSpr[0];
            AudioManager.Instance.Play("music");
        }
        else
        {

            PlayerPrefs.SetInt("music", 0);
            musicImg.sprite = musicSpr[1];
            AudioManager.Instance.Stop("music");
        }
    }
    #endregion

    /// <summary>
    /// Subscribing here and removing the handler in OnDisable keeps the director from calling this
    /// component while it is disabled; timeLine must be assigned or both lines throw.
    /// </summary>
    private void OnEnable()
    {
        timeLine.stopped += OnPlayableDirectorStopped;
    }
    /// <summary>
    /// Ends the intro by putting menu and timeline objects in the same states the returning-player
    /// branch of Start sets directly; events from any other director are ignored.
    /// </summary>
    void OnPlayableDirectorStopped(PlayableDirector aDirector)
    {
        if (timeLine == aDirector)
        {
            for (int i = 0; i < menuItems.Length; i++)
            {
                menuItems[i].SetActive(true);
            }

            for (int i = 0; i < timelineItems.Length; i++)
            {
                timelineItems[i].SetActive(false);
            }
        }
    }
    private void OnDisable()
    {
        timeLine.stopped -= OnPlayableDirectorStopped;
    }
    private void Start()
    {
        // GetInt returns 0 for a missing key, so this branch runs on the first launch and then
        // writes 1 so it does not run again while the stored prefs remain.
        if (PlayerPrefs.GetInt("firstRun") == 0)
        {
            PlayerPrefs.SetInt("firstRun", 1);
            PlayerPrefs.SetInt("sound", 1);
            PlayerPrefs.SetInt("music", 1);
            for (int i = 0; i < menuItems.Length; i++)
            {
                menuItems[i].SetActive(false);
            }

            for (int i = 0; i < timelineItems.Length; i++)
            {
                timelineItems[i].SetActive(true);
            }
            DisableTables();
            timeLine.Play();
        }
        else
        {
            tutorialObject.SetActive(false);
            for (int i = 0; i < menuItems.Length; i++)
            {
                menuItems[i].SetActive(true);
            }

            for (int i = 0; i < timelineItems.Length; i++)
            {
                timelineItems[i].SetActive(false);
            }
            // Only returning players load saved data; a first run starts from the inspector
            // values.
            SaveManager.Instance.LoadSaves();
        }
        // On a first run the branch above has just written 1 to both keys, so a new player starts
        // with sound and music on.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            sound = true;
            soundImg.sprite = soundSpr[0];
        }
        else
        {

            sound = false;
            soundImg.sprite = soundSpr[1];
        }
        if (PlayerPrefs.GetInt("music") == 1)
        {
            music = true;
            musicImg.sprite = musicSpr[0];
        }
        else
        {

            music = false;
            musicImg.sprite = musicSpr[1];
        }

        // Runs on both paths, so every Masa stays inactive until StartGame enables them.
        DisableTables();
        
    }
    /// <summary>
    /// The first call while "tutorial" is 0 shows the tutorial and marks it seen, but neither
    /// starts the spawner nor enables tables; a later StartGame call, with the key now 1, does
    /// both.
    /// </summary>
    public void StartGame()
    {
        if (music)
        {
            AudioManager.Instance.Play("music");
        }

        if (PlayerPrefs.GetInt("tutorial") == 0)
        {
            tutorialObject.SetActive(true);
            PlayerPrefs.SetInt("tutorial", 1);
        }
        else
        {
            Spawner.Instance.isStarted = true;
            EnableTables();
        }

        // GetInt yields 0 for counters never saved; StopGame writes these back.
        customerCount = PlayerPrefs.GetInt("customerCount");
        stolenComputerCount = PlayerPrefs.GetInt("stolenComputerCount");
    }
    /// <summary>
    /// The spawner flag is cleared first so nothing new arrives while counters and saves are
    /// written and tables disabled, before existing characters are deactivated.
    /// </summary>
    public void StopGame()
    {
        Spawner.Instance.isStarted = false;
        PlayerPrefs.SetInt("customerCount",customerCount);
        PlayerPrefs.SetInt("stolenComputerCount",stolenComputerCount);
        SaveManager.Instance.Save();
        DisableTables();
        // FindObjectsOfType returns only active objects, so characters already deactivated are
        // skipped; each one's balloon is hidden along with it.
        Customer[] cust = FindObjectsOfType<Customer>();
        Nine[] nines = FindObjectsOfType<Nine>();
        Thief[] thief = FindObjectsOfType<Thief>();
        if (cust != null)
        {
            for (int i = 0; i < cust.Length; i++)
            {
                cust[i].gameObject.SetActive(false);
                cust[i].balon.SetActive(false);
            }
        }
        if(nines != null)
        {
            for (int i = 0; i < nines.Length; i++)
            {
                nines[i].gameObject.SetActive(false);
                nines[i].curPop.SetActive(false);
            }
        }
        if(thief != null)
        {
            for (int i = 0; i < thief.Length; i++)
            {
                thief[i].gameObject.SetActive(false);
                thief[i].balon.SetActive(false);
            }
        }
    }
    public void DisableTables()
    {
        // Masa.OnMouseDown opens no purchase or upgrade popup while isActive is false.
        Masa[] tables = FindObjectsOfType<Masa>();
        foreach (var masa in tables)
        {
            masa.isActive = false;
        }
    }
    public void EnableTables()
    {
        Masa[] tables = FindObjectsOfType<Masa>();
        foreach (var masa in tables)
        {
            masa.isActive = true;
        }
    }

    #region Game Over Screen

    /// <summary>
    /// Time.deltaTime is scaled by timeScale, so at 0 the MasaBalon countdowns stop advancing.
    /// </summary>
    public void StopTime()
    {
        Time.timeScale = 0;
    }
    public void StartTime()
    {
        Time.timeScale = 1f;
    }
    
    /// <summary>
    /// Costs 250 through Buy: with too little cash Buy shows the coin popup and the game-over popup
    /// stays open; otherwise the popup is hidden, 60 people are added and the game restarts.
    /// </summary>
    public void RestartWithMoney()
    {
        if(Buy(250))
        {
            gameOverPopup.GetComponent<UIController>().Hide();
            GetPeople(60);
            StartGame();
        }
    }
    #endregion
}
