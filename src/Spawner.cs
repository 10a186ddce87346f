/*
 * Spawns café customers at a fixed point on a timer and chooses what kind of customer appears.
 * Update counts down curTime and calls Spawn, which asks SpawnOpt for a CustSpawn, takes the
 * matching object from the ObjectPooler, configures its component, and opens and closes the
 * entrance. SpawnOpt reads the GameManager's table and PC counts to pick a state that sets the
 * session length, event count, wanted PC and whether thieves or the "nine" customer may appear.
 * Spawn sets waiting, which stops further spawns until it is cleared again. SpawnCustomer and
 * SpawnNine create customers directly, outside the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so whichever Spawner wakes last is the one other code reaches.
    /// </summary>
    public static Spawner Instance { get; set; }
    public GameObject popup;
    public float spawnTimeMultiplier= .95f;
    public Transform spawnPoint;
    public Camera cam;
    public Kapi giris;
    public float timeToNextSpawn;
    /// <summary>
    /// Countdown in seconds to the next timed spawn; reset to timeToNextSpawn after each spawn.
    /// </summary>
    public float curTime;
    /// <summary>
    /// Factor applied to maxTime after each timed spawn while maxTime is below 125.
    /// </summary>
    public float useTimeMultiplier;
    public ObjectPooler Op;
    public GameManager Gm;
    /// <summary>
    /// Gate shared by Update and Spawn; while true, neither spawns anything.
    /// </summary>
    public bool waiting= true;
    public float minTime;
    public float maxTime;
    /// <summary>
    /// Divisor that turns a session length into an event count in SpawnOpt.
    /// </summary>
    public float stateTimeRatio;
    public Baloncuk balon;
    public GameObject bababa;
    public GameObject canv;
    public bool isStarted;
    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        // Both flags are needed: isStarted for the game running, and !waiting for no spawn still
        // pending.
        if (isStarted & !waiting)
        {
            if (curTime > 0)
            {
                curTime -= Time.deltaTime;
            }

            if (curTime <= 0)
            {
                // The gap shrinks as the crowd grows. With curPeople at 1000 it is 5 - 1.5 = 3.5
                // seconds, and at 2000 it is 2 seconds. The 2000f keeps the division in floating
                // point.
                timeToNextSpawn = 5 - (GameManager.Instance.curPeople / 2000f * 3);
                
                Spawn();
                curTime = timeToNextSpawn;
                if (maxTime<125)
                {
                    maxTime *= useTimeMultiplier;
                }
            }
        }
        
    }

    [ContextMenu("Spawn")]
    public void Spawn()
    {
        // Options are rolled before the waiting check, so a blocked call still runs SpawnOpt and
        // its log output.
        var opts = SpawnOpt();
        
       
        if (!waiting)
        {
            GameObject customer = null;
            switch (opts.customerID)
            {
                case 0 :
                    customer=Op.SpawnFromPool("normal", spawnPoint.position, Quaternion.identity); 
                    break;
                case 1 :
                    customer=Op.SpawnFromPool("liseli", spawnPoint.position, Quaternion.identity); 

                    break;
                case 2 :
                    customer=Op.SpawnFromPool("yasli", spawnPoint.position, Quaternion.identity); 

                    break;
                case 3 :
                    customer=Op.SpawnFromPool("bebe", spawnPoint.position, Quaternion.identity); 
                    break;
                case 4 :
                    customer=Op.SpawnFromPool("hirsiz", spawnPoint.position, Quaternion.identity); 
                    break;
                case 5:
                    customer=Op.SpawnFromPool("nine", spawnPoint.position, Quaternion.identity);
                    break;
            }

            // IDs 0–3 share the Customer component and receive the session length, event count and
            // wanted PC from the roll. The thief and nine types below are configured without them.
            if (opts.customerID<4)
            {
                customer.GetComponent<Customer>().customerSpawnPos = spawnPoint;
                customer.GetComponent<Customer>().cam = cam;
            
                customer.GetComponent<Customer>().SetSpawnOptions(opts.useTime,opts.eventCount,opts.wantedPc);
            }
            
            if (opts.customerID == 4)
            {
                customer.GetComponent<Thief>().customerSpawnPos = spawnPoint;
                customer.GetComponent<Thief>().SetSpawnOptions();
            }
            else if (opts.customerID == 5)
            {
                Debug.Log("nine");
                popup.SetActive(true);
                // The same popup wiring is repeated in SpawnNine, and the two need to stay in
                // step.
                popup.GetComponent<Popup>().OnStart(6);
                popup.GetComponent<Popup>().curNine = customer.GetComponent<Nine>();
                customer.GetComponent<Nine>().curPop = popup;
                customer.GetComponent<Nine>().SetSpawnOptions();
            }

            // Waiting is set here and only cleared outside this class, so each spawn blocks the
            // next until something resets it.
            waiting = true;
            StartCoroutine(KapiAcKapa());

        }
    }
    

    /// <summary>
    /// Rolls the customer type, session length, wanted PC and event count for the café's current state.
    /// </summary>
    public CustSpawn SpawnOpt()
    {
        // Random.Range with ints excludes the upper bound, so the base type is 0–3. Only the state
        // roll below can raise it to 4 or 5.
        int id = Random.Range(0, 4);
        int randomForState = Random.Range(0, 100);
        int eventCount=1;
        float useTime=10f;
        int wantedPc =0;
        bool isThief =false;
        bool isBeggar = false;
        // Placeholder built from the current minTime and maxTime. It is always replaced before the
        // method returns.
        CustSpawn customer = new CustSpawn(id, Random.Range(minTime, maxTime), wantedPc, eventCount, isThief,isBeggar);
        // The state blocks are independent ifs checked in order, so the last matching block sets
        // the values. For example, ortaPcCount of 10 with curCash of 2000 matches both State 3 and
        // State 4, and State 4 wins.
        if (Gm.masaCount < 4 && Gm.masaCount>0&& Gm.curPeople>49)
        {
            Debug.Log("State 0");
            isThief = false;
            isBeggar = false;
            minTime = 5;
            maxTime = 15;
            useTime = Random.Range(minTime, maxTime);
            // eventCount is the session length divided by stateTimeRatio and then rounded. With a
            // length of 12 and a ratio of 4, eventCount is 3. Later states divide by ratio+1 or
            // ratio+2, which gives fewer events for the same length.
            eventCount = Mathf.RoundToInt(useTime/stateTimeRatio);
            wantedPc = 0;

        }
        
        if (Gm.masaCount >  3 && Gm.masaCount<7  )
        {
            Debug.Log("State 1");
            isThief = true;
            isBeggar = false;
            minTime = 5;
            maxTime = 15;
            useTime = Random.Range(minTime, maxTime);
            eventCount = Mathf.RoundToInt(useTime/stateTimeRatio);
            int randomPc =Random.Range(0, 100);
          // Values 0–10 ask for a mid PC, so about 11% of customers do.
          if (randomPc>10)
            {
                wantedPc = 0;
            }
          else if (randomPc <11)
            {
                wantedPc = 1;
            }
        }
        // The state blocks assign minTime and maxTime on the fields themselves. This also resets
        // any growth Update applied to maxTime.
        if (Gm.ortaPcCount < 4 && Gm.ortaPcCount > 0)
        {
            Debug.Log("State 2");
            isThief = true;
            isBeggar = true;
            minTime = 8;
            maxTime = 20;
            useTime = Random.Range(minTime, maxTime);
            eventCount = Mathf.RoundToInt(useTime/stateTimeRatio);
            int randomPc =Random.Range(0, 100);
            // Values 61–99 ask for a mid PC, about 39%.
            if (randomPc<61)
            {
                wantedPc = 0;
            }
            else if (randomPc > 60)
            {
                wantedPc = 1;
            }
        }
        if (Gm.ortaPcCount > 3)
        {
            Debug.Log("State 3");
            isThief = true;
            isBeggar = true;
            minTime = 10;
            maxTime = 25;
            useTime = Random.Range(minTime, maxTime);
            eventCount = Mathf.RoundToInt(useTime/(stateTimeRatio+1));
            int randomPc =Random.Range(0, 100);
            // Values 0–85 ask for a mid PC, about 86%; the rest a basic one.
            if (randomPc<86)
            {
                wantedPc = 1;
            }
            else if (randomPc >85)
            {
                wantedPc = 0;
            }
        }
        if (Gm.ortaPcCount==10 && Gm.curCash>1500)
        {
            Debug.Log("State 4");
            isThief = true;
            isBeggar = false;
            minTime = 10;
            maxTime = 25;
            useTime = Random.Range(minTime, maxTime);
            eventCount = Mathf.RoundToInt(useTime/(stateTimeRatio+1));
            int randomPc =Random.Range(0, 100);
            // Values 0–90 ask for a mid PC, about 91%. Values 91–99 ask for the best tier.
            if (randomPc<91)
            {
                wantedPc = 1;
            }
            else if (randomPc >90)
            {
                wantedPc = 2;
            }
        }
        if (Gm.iyiPcCount < 4 && Gm.iyiPcCount>0)
        {
            Debug.Log("State 5");
            isThief = true;
            isBeggar = true;
            minTime = 10;
            maxTime = 30;
            useTime = Random.Range(minTime, maxTime);
            eventCount = Mathf.RoundToInt(useTime/(stateTimeRatio+1));
            int randomPc =Random.Range(0, 100);
            // Values 0–60 ask for a mid PC and 61–99 for the best tier, about 61% against 39%.
            if (randomPc<61)
            {
                wantedPc = 1;
            }
            else if (randomPc >60)
            {
                wantedPc = 2;
            }
        }
        if (Gm.iyiPcCount > 3)
        {
            Debug.Log("State 6");
            isThief = true;
            isBeggar = false;
            minTime = 10;
            maxTime = 35;
            useTime = Random.Range(minTime, maxTime);
            eventCount = Mathf.RoundToInt(useTime/(stateTimeRatio+1));
            int randomPc =Random.Range(0, 100);
            // Values 0–85 ask for the best tier, about 86%. The rest ask for a mid PC.
            if (randomPc<86)
            {
                wantedPc = 2;
            }
            else if (randomPc >85)
            {
                wantedPc = 1;
            }
        }

        // An iyiPcCount of 10 or more also satisfies State 6. Because this block comes later, it
        // overrides that state.
        if (Gm.iyiPcCount >= 10  )
        {
            Debug.Log("State 7");
            isThief = true;
            isBeggar = true;
            minTime = 7;
            maxTime = 50;
            useTime = Random.Range(minTime, maxTime);
            eventCount = Mathf.RoundToInt(useTime/(stateTimeRatio+2));
            wantedPc = 2;
        }
        
        // If no state matched, the defaults stand: length 10, one event, a basic PC, and no special
        // customers.
        int state = Random.Range(0, 100);
        // One roll decides both special types. When both flags are set, 0–7 gives id 5, 8–14 gives
        // id 4, and 15–99 keeps the base type, because the beggar check runs second and
        // overwrites.
        if (isThief && state < 15)
        {
            id = 4;
        }
        if (isBeggar && state<8)
        {
            id = 5;
        }
        customer =  new CustSpawn(id, useTime, wantedPc, eventCount, isThief,isBeggar);
        Debug.LogWarning("ID "+ customer.customerID + " olay sayısı "+customer.eventCount+
                         " kullanım süresi "+customer.useTime+" istenen pc "+customer.wantedPc+" hırsız mı? "+customer.isThief+" dilenci mi? "+customer.isBeggar);
        return customer;
    }

    /// <summary>
    /// Calls KapiAc, waits half a second of scaled game time, then calls KapiKapat, so the entrance
    /// animates once per spawn.
    /// </summary>
    private IEnumerator KapiAcKapa()
    {
        giris.KapiAc();
        yield return new WaitForSeconds(.5f);
        giris.KapiKapat();
    }

    /// <summary>
    /// Places a customer of type 0–3 directly at masaPos rather than at the entrance. It hands the
    /// given length, event count and Masa to SetSpawnOptionsLoad. It bypasses the waiting gate, the
    /// timer and the door.
    /// </summary>
    public void SpawnCustomer(int _id, float _useTime, int eventCount ,Vector3 masaPos, Masa _curMasa)
    {
        GameObject customer = null;
        switch (_id)
        {
            case 0 :
                customer=Op.SpawnFromPool("normal", masaPos, Quaternion.identity); 
                break;
            case 1 :
                customer=Op.SpawnFromPool("liseli", masaPos, Quaternion.identity); 
                break;
            case 2 :
                customer=Op.SpawnFromPool("yasli", masaPos, Quaternion.identity); 
                break;
            case 3 :
                customer=Op.SpawnFromPool("bebe", masaPos, Quaternion.identity); 
                break;
        
           
        }
        customer.GetComponent<Customer>().customerSpawnPos = spawnPoint;
        customer.GetComponent<Customer>().cam = cam;
        customer.GetComponent<Customer>().SetSpawnOptionsLoad(_useTime,eventCount,_curMasa);
        // Forces the third sprite in the Customer's sprites array, so that array needs at least
        // three entries.
        customer.GetComponent<SpriteRenderer>().sprite = customer.GetComponent<Customer>().sprites[2];
        // Links the shared Baloncuk object so the customer can use it.
        customer.GetComponent<Customer>().balon = balon.gameObject;
        

    }
    [ContextMenu("NineSpawnla")]
    public void SpawnNine()
    {

        GameObject customer= Op.SpawnFromPool("nine", spawnPoint.position, Quaternion.identity);
        popup.SetActive(true);
        popup.GetComponent<Popup>().OnStart(6);
        popup.GetComponent<Popup>().curNine = customer.GetComponent<Nine>();
        customer.GetComponent<Nine>().curPop = popup;
        customer.GetComponent<Nine>().SetSpawnOptions();

    }
}
