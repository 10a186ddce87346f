/*
 * Runs a countdown bubble for a waiting guest. SetWaitTime arms it, and Update passes the time
 * left to kum as a percentage each frame. When time runs out, it calls Cikis on whichever of
 * curCust, curThief or curNine isCustomer selects, then deactivates itself. OnStart turns on one
 * layout child, and OnDisable hides all of them and clears Spawner's waiting flag.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Baloncuk : MonoBehaviour
{
    public KumSaati kum;
    public bool active;
    public float curWaitTime, totalWaitTime;

    public GameObject[] layouts;

    public int isCustomer;
    public Customer curCust;
    public Thief curThief;
    public Nine curNine;

    public static Baloncuk Instance { get; set; }

    void Start()
    {
       
    }

    private void Awake()
    {
        Instance = this;
    }

    public void OnStart(int index)
    {
        switch (index)
        {
            case 0:
                layouts[0].SetActive(true);
                break;
            case 1:
                layouts[1].SetActive(true);
                break;
            case 2:
                layouts[2].SetActive(true);
                break;
            case 3:
                layouts[3].SetActive(true);
                break;
        }
    }

    void Update()
    {
        if(active)
        {
            if(curWaitTime > 0)
            {
                // Percentage of time left: with 10 seconds total and 2.5 elapsed, curWaitTime 7.5
                // gives 75.
                kum.UpdateValue(curWaitTime / totalWaitTime * 100);
                curWaitTime -= Time.deltaTime;
            }

            // Checked apart from the branch above, so the frame that takes curWaitTime to zero or
            // below ends the wait at once.
            if (curWaitTime <= 0)
            {
                active = false;

                // isCustomer 0 is what Customer.SetSpawnOptions sets; a value other than 0, 1 or 2
                // calls nothing and only hides the bubble.
                switch (isCustomer)
                {
                    case 0:
                        curCust.Cikis();
                        break;
                    case 1:
                        curThief.Cikis();
                        break;
                    case 2:
                        curNine.Cikis();
                        break;
                }
                gameObject.SetActive(false);
            }
        }  
    }

    public void SetWaitTime(float _waitTime)
    {
        active = true;
        curWaitTime = _waitTime;
        totalWaitTime = _waitTime;
    }

    public void CustomerRage()
    {
        switch (curCust.customerID)
        {
            case 0:
                AudioManager.Instance.Play("normalSinir");
                break;
            case 1:
                AudioManager.Instance.Play("liseliSinir");
                break;
            case 2:
                AudioManager.Instance.Play("yasliSinir");
                break;
            case 3:
                AudioManager.Instance.Play("bebeSinir");
                break;
        }
        
    }

    /// <summary>
    /// Runs whenever the bubble is deactivated, including the timeout path, so the next OnStart
    /// begins with every layout hidden.
    /// </summary>
    private void OnDisable()
    {
        for(int i = 0; i < layouts.Length; i++)
        {
            layouts[i].SetActive(false);
        }
        Spawner.Instance.waiting = false;
    }

}
