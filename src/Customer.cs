/*
 * Controls one guest that is dragged with the mouse onto a desk (Masa). After release, trigger
 * callbacks decide the outcome. A bought, free desk with the wanted pcIndex seats the guest,
 * starts its use timer and opens a MasaBalonManager bubble. A wrong pcIndex, or a drop on the exit
 * door, sends the guest away through GameManager.LosePeople. While seated, Update counts down
 * curUseTime and fires random events at thresholds drawn in advance. KapiyaBirak, YanlisPc and Kov
 * each wait a second, close the door and deactivate the object, and OnEnable resets it for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Customer : MonoBehaviour
{
    /// <summary>
    /// Selects the voice in every sound switch below; 0 to 3 map to the four name prefixes, and
    /// other values play nothing.
    /// </summary>
    public int customerID;

    public Camera cam;

    /// <summary>
    /// Seconds of desk use set by the spawner; it is also the base of the payout in Kovdur.
    /// </summary>
    public float useTime;
    /// <summary>
    /// Counts down from useTime while seated and not in an event; reaching zero clears active.
    /// </summary>
    public float curUseTime;

    public Transform customerSpawnPos;

    private Vector3 screenPoint;
    private Vector3 offset;

    private bool dragging;
    /// <summary>
    /// True while over a desk or seated at one; OnMouseUp sends the guest back to customerSpawnPos
    /// when it is false.
    /// </summary>
    private bool mas;
    /// <summary>
    /// active gates the Update countdown; isMouse is copied onto the desk in Masada.
    /// </summary>
    public bool active, isMouse;

    /// <summary>
    /// sprites[0] is shown at the spawn point, [1] while dragged or after leaving a desk, and [2]
    /// while seated, so all three must be assigned.
    /// </summary>
    public Sprite[] sprites;

    /// <summary>
    /// stateCount is the number of event thresholds drawn into stateTimes.
    /// </summary>
    public int curState, stateCount;
    /// <summary>
    /// Remaining-time thresholds at which events fire; each fired event removes its entry, so at
    /// most stateCount events happen per visit.
    /// </summary>
    private List<float> stateTimes = new List<float>();

    public GameObject curMasa;
    public GameObject baloncukPrefab;
    /// <summary>
    /// The wait bubble created in SetSpawnOptions and parented to MainCanvas; the handlers below
    /// position it in screen space.
    /// </summary>
    public GameObject balon;

    /// <summary>
    /// World-space offset from the guest to its bubble, applied before conversion to screen
    /// coordinates.
    /// </summary>
    private Vector2 balonOffset = new Vector2(-0.8f, 2.5f);

    /// <summary>
    /// The desk pcIndex this guest accepts, also used as the layout index shown on its bubble.
    /// </summary>
    public int wantedPcI;

    /// <summary>
    /// While true, the countdown pauses; SetEvent sets it and EndEvent clears it.
    /// </summary>
    public bool isInEvent;

    /// <summary>
    /// Desk colliders entered during drags; desk handling in OnTriggerStay2D runs only while this
    /// is below 2, so a guest overlapping two desks at once is neither highlighted nor seated.
    /// </summary>
    private int collisionCount;


    //control
    private bool oturdu = false;
    /// <summary>
    /// Cleared when seated, so mouse down and drag are ignored until OnEnable restores it.
    /// </summary>
    private bool clickable = true;

    private void Awake()
    {
        
    }


    // Update is called once per frame
    void Update()
    {
        if(active)
        {
            // Countdown and events run only while time remains; an event freezes the countdown
            // until EndEvent.
            if(curUseTime > 0)
            {
                if(!isInEvent)
                {
                    curUseTime -= Time.deltaTime;

                    // Fires once curUseTime has passed the next event time, whatever the frame time.
                    // stateTimes is kept in descending order, so [0] is always the next one due.
                    if (stateTimes != null && stateTimes.Count > 0 && curUseTime < stateTimes[0])
                    {
                        // The int overload of Random.Range excludes the max, so ran is 2 or 3 with
                        // equal chance, and each case passes its own number to SetEvent.
                        int ran = Random.Range(2, 4);
                        
                        switch (ran)
                        {
                            case 2:
                                SetEvent(2);
                                break;
                            case 3:
                                SetEvent(3);
                                break;
                        }
                    }
                }
                    
            }

            else if (curUseTime <= 0)
            {
                // Only the countdown stops here; the guest is not moved.
                active = false;
            }
                
        }
          
    }

    /// <summary>
    /// Puts the desk into event state index, which is 2 or 3 from Update. It stores index as
    /// pcState and pops the due threshold. It shows desk child index+1, which is child 3 or 4, the
    /// same two EndEvent hides. It then switches the desk bubble to state index-1 and plays the
    /// guest's matching voice if sound is on.
    /// </summary>
    public void SetEvent(int index)
    {
        curMasa.GetComponent<Masa>().pcState = index;
        isInEvent = true;
        // Removing the head advances to the next threshold; without it, the same time would fire
        // again on the next unpaused frame.
        stateTimes.RemoveAt(0);
        curMasa.transform.GetChild(index+1).gameObject.SetActive(true);
        MasaBalonManager.Instance.SwitchState(curMasa.GetComponent<Masa>().masaID, index-1);
        curMasa.GetComponent<Masa>().UpdatePc();

        switch(index)
        {
            case 2:
                if (GameManager.Instance.sound)
                {
                    switch(customerID)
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
                break;

            case 3:
                if (GameManager.Instance.sound)
                {
                    switch (customerID)
                    {
                        case 0:
                            AudioManager.Instance.Play("normalSupheli");
                            break;
                        case 1:
                            AudioManager.Instance.Play("liseliSupheli");
                            break;
                        case 2:
                            AudioManager.Instance.Play("yasliSupheli");
                            break;
                        case 3:
                            AudioManager.Instance.Play("bebeSupheli");
                            break;
                    }
                    
                }
                break;
        }
    }

    /// <summary>
    /// Returns the desk to pcState 1, the seated state Masada sets, hides both event children and
    /// ends the bubble state; Update resumes the countdown on the next frame.
    /// </summary>
    public void EndEvent()
    {
        curMasa.GetComponent<Masa>().pcState = 1;
        isInEvent = false;

        curMasa.transform.GetChild(3).gameObject.SetActive(false);
        curMasa.transform.GetChild(4).gameObject.SetActive(false);
        MasaBalonManager.Instance.EndState(curMasa.GetComponent<Masa>().masaID);
        curMasa.GetComponent<Masa>().UpdatePc();
    }

    /// <summary>
    /// Closes the desk bubble for curMasa, which must be set.
    /// </summary>
    public void EndBalon()
    {
        MasaBalonManager.Instance.Close(curMasa.GetComponent<Masa>().masaID);
    }

    /// <summary>
    /// Resets the state for a reused, pooled object, stateTimes, mas and active included, so a guest
    /// turned off at a desk does not count its old use time. balon is not cleared here.
    /// </summary>
    private void OnEnable()
    {
        collisionCount = 0;
        mas = false;
        active = false;
        // Kov disables the Animator, so it is turned back on for a reused guest.
        GetComponent<Animator>().enabled = true;
        curMasa = null;
        oturdu = false;
        clickable = true;
        stateTimes.Clear();
    }

    private void OnMouseDown()
    {
        if(clickable)
        {
            GetComponent<SpriteRenderer>().sprite = sprites[1];
            screenPoint = cam.WorldToScreenPoint(gameObject.transform.position);
            // Keeps the grab point under the cursor: the guest's world position minus the cursor's
            // world position at the guest's screen depth.
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
            dragging = true;
            Havada();
            oturdu = false;
        }
        
    }

    void OnMouseDrag()
    {
        if(clickable)
        {
            Vector3 currentScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
            // The cursor is converted to world space at the depth captured on mouse down, and the
            // grab offset is added.
            Vector3 currentPosition = cam.ScreenToWorldPoint(currentScreenPoint) + offset;
            transform.position = currentPosition;

            dragging = true;
            Havada();

            Vector3 balonPos = new Vector3(transform.position.x + balonOffset.x, transform.position.y + balonOffset.y, transform.position.z);
            // The bubble sits on a canvas, so it follows in screen coordinates computed from the
            // offset world point.
            balon.transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, balonPos);

            oturdu = false;
        }
        
    }

    void OnMouseUp()
    {
        dragging = false;

        // Released away from any desk: snap back to the spawn point with sprites[0].
        if(!mas)
        {
            transform.position = customerSpawnPos.position;
            GetComponent<SpriteRenderer>().sprite = sprites[0];
           
        }

        Ray2D ray = new Ray2D(Camera.main.ScreenToWorldPoint(Input.mousePosition), -Vector2.up);
        // A 2-unit downward raycast from the cursor's world point checks for the exit door; a hit
        // ends the visit even if the guest was just moved back to spawn.
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 2f);

        if (hit.collider != null && hit.collider.CompareTag("CikisKapi"))
        {
            StartCoroutine(KapiyaBirak());
        }   
    }

    private void OnMouseExit()
    {
        
    }

    /// <summary>
    /// Called on each physics step for every overlap, so a drop onto a desk is resolved here after
    /// release, not in OnMouseUp.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(dragging)
        {
            
            // Highlights the desk by scaling it to 1.2; placement, rejection and trigger exit
            // scale it back to 1.
            if (collision.CompareTag("Masa") && collisionCount < 2)
            {
                collision.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                mas = true;
            }

            if(collision.CompareTag("CikisKapi"))
            {
                if (collision.GetComponent<Kapi>() != null)
                {
                    collision.GetComponent<Kapi>().KapiAcSessiz();
                }
            }

        }
        else
        {
            // After release, this runs while the guest still overlaps the desk; a seat, a move to
            // spawn, or YanlisPc ends the overlap or the repeated handling.
            if (collision.CompareTag("Masa") && collisionCount < 2)
            {
                
                mas = true;

                // Only bought desks can seat a guest; curMasa is recorded before the pcIndex and
                // isTaken checks.
                if(collision.GetComponent<Masa>().isBought)
                {
                    curMasa = collision.gameObject;

                    // The right pcIndex with a free desk seats the guest, and a taken desk sends
                    // it back to spawn; a wrong pcIndex ends the visit through YanlisPc.
                    if(curMasa.GetComponent<Masa>().pcIndex == wantedPcI)
                    {
                        if(!oturdu)
                        {
                            if (!curMasa.GetComponent<Masa>().isTaken)
                            {
                                // The seat is the desk position plus 0.093 in x, and subtracting
                                // -0.032 adds 0.032 in y, at z 0.
                                Vector3 pos = new Vector3(collision.gameObject.transform.position.x + 0.093f, collision.gameObject.transform.position.y - -0.032f, 0f);
                                transform.position = pos;
                                collision.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                                clickable = false;
                                Masada();
                                oturdu = true;
                                balon.SetActive(false);

                                // Stops any leaving coroutine started earlier on this guest, since
                                // KapiyaBirak, YanlisPc and Kov each deactivate it after their
                                // wait.
                                StopAllCoroutines();
                            }
                            else
                            {
                                transform.position = customerSpawnPos.position;
                                collision.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                                GetComponent<SpriteRenderer>().sprite = sprites[0];
                                mas = false;
                                // Not this guest's desk, so leaving it later must not free it.
                                curMasa = null;
                            }
                        }
                    }
                    else
                    {
                        collision.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                        mas = false;
                        // mas is cleared so the guest does not count as being at a desk while it
                        // walks out.
                        StartCoroutine(YanlisPc());
                    }
                }
                else
                {
                    transform.position = customerSpawnPos.position;
                    collision.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    GetComponent<SpriteRenderer>().sprite = sprites[0];
                    mas = false;
                }

               
            }

            // Runs for any overlap after release and keeps the bubble above the spawn point, where
            // an unseated guest returns.
            Vector3 balonPos = new Vector3(customerSpawnPos.position.x + balonOffset.x, customerSpawnPos.position.y + balonOffset.y, customerSpawnPos.position.z);
            balon.transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, balonPos);

            
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Also counted when not dragging: a guest sent back to the spawn point leaves the desk then.
        if (collision.CompareTag("Masa") && collisionCount > 0)
            collisionCount--;

        if(dragging)
        {
            if (collision.CompareTag("Masa"))
            {
                collision.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                mas = false;

                // Checks the desk being left, but frees curMasa and then undoes the seated state
                // through MasadanKalkti; curMasa itself is kept.
                if (collision.GetComponent<Masa>().isTaken)
                {
                    if (curMasa != null)
                        curMasa.GetComponent<Masa>().isTaken = false;

                    MasadanKalkti();
                }
            }
            // The door opened on enter is closed when the dragged guest moves off it.
            if (collision.CompareTag("CikisKapi"))
            {
                if (collision.GetComponent<Kapi>() != null)
                {
                    collision.GetComponent<Kapi>().KapiKapat();
                }
            }
        }
        
    }

    /// <summary>
    /// While dragging, this counts desks entered for collisionCount and opens the exit door with
    /// KapiAc; OnTriggerStay2D then keeps calling KapiAcSessiz while the guest is over the door.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (dragging)
        {
            if (collision.CompareTag("CikisKapi"))
            {
                if (collision.GetComponent<Kapi>() != null)
                {
                    collision.GetComponent<Kapi>().KapiAc();
                }
            }

            if (collision.CompareTag("Masa"))
            {
                collisionCount++;
            }

        }
    }

    /// <summary>
    /// Exit-door drop: calls LosePeople(2), hides the bubble, moves the guest to CikisPos and plays
    /// its voice, then after one second closes the door and deactivates the guest.
    /// </summary>
    public IEnumerator KapiyaBirak()
    {
        GameManager.Instance.LosePeople(2);
        balon.SetActive(false);
        // GameObject.Find searches by name on each call and finds only active objects, so CikisPos
        // and cikisKapi must be active in the scene.
        transform.position = GameObject.Find("CikisPos").transform.position;
        if (GameManager.Instance.sound)
        {
            switch (customerID)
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
        yield return new WaitForSeconds(1f);
        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiKapat();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called by Baloncuk when the wait runs out, with the same outcome as a wrong-PC drop.
    /// </summary>
    public void Cikis()
    {
        StartCoroutine(YanlisPc());
    }

    /// <summary>
    /// The same leaving sequence as KapiyaBirak, but it calls LosePeople(5) and opens the door
    /// itself before closing it a second later.
    /// </summary>
    public IEnumerator YanlisPc()
    {
        GameManager.Instance.LosePeople(5);
        balon.SetActive(false);
        transform.position = GameObject.Find("CikisPos").transform.position;
        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiAc();
        if (GameManager.Instance.sound)
        {
            switch (customerID)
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
        yield return new WaitForSeconds(1f);
        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiKapat();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// StartCoroutine runs Kov up to its first yield, so the desk is already freed here, but
    /// curMasa is still set for the payout. The payout is useTime rounded times 4 times
    /// (pcIndex+1): useTime 12.6 at pcIndex 1 earns 13*4*2 = 104.
    /// </summary>
    public void Kovdur()
    {
        StartCoroutine(Kov());
        GameManager.Instance.Earn(Mathf.RoundToInt(useTime) * 4 * (curMasa.GetComponent<Masa>().pcIndex + 1));
        GameManager.Instance.GetPeople(3);
    }

    /// <summary>
    /// Frees the desk with pcState 0 and isTaken false, and refreshes it before moving the guest
    /// out; with the Animator off, sprites[0] stays visible.
    /// </summary>
    public IEnumerator Kov()
    {
        GetComponent<Animator>().enabled = false;
        GetComponent<SpriteRenderer>().sprite = sprites[0];
        curMasa.GetComponent<Masa>().pcState = 0;
        curMasa.GetComponent<Masa>().isTaken = false;
        curMasa.GetComponent<Masa>().UpdatePc();
        transform.position = GameObject.Find("CikisPos").transform.position;
        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiAc();
        if (GameManager.Instance.sound)
        {
            AudioManager.Instance.Play("para");
        }
        yield return new WaitForSeconds(1f);
        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiKapat();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Undoes Masada for a guest pulled off a desk: it shows the drag sprite, stops the animation
    /// and countdown, clears mas and active, and redraws the desk. It does nothing for a guest that
    /// never touched a bought desk.
    /// </summary>
    public void MasadanKalkti()
    {
        if (curMasa != null)
        {
            GetComponent<SpriteRenderer>().sprite = sprites[1];
            GetComponent<Animator>().SetBool("IsActive", false);
            GetComponent<Animator>().enabled = false;
            mas = false;
            active = false;
            curMasa.GetComponent<Masa>().UpdatePc();
        }  
    }

    public void Havada()
    {
        GetComponent<SpriteRenderer>().sprite = sprites[1];
    }

    /// <summary>
    /// Seats the guest at curMasa, which must be set. It starts the countdown from useTime, links
    /// and marks the desk as taken, copies isMouse, and opens the desk bubble with the full use
    /// time.
    /// </summary>
    public void Masada()
    {
        GetComponent<SpriteRenderer>().sprite = sprites[2];
        GetComponent<Animator>().SetBool("IsActive", true);
        mas = true;
        active = true;
        curUseTime = useTime;
        curMasa.GetComponent<Masa>().curCus = this;
        if(isMouse)
            curMasa.GetComponent<Masa>().isMouse = true;
        else
            curMasa.GetComponent<Masa>().isMouse = false;

        curMasa.GetComponent<Masa>().isTaken = true;


        // A guest seated in the middle of an event keeps the event's pcState instead of being
        // reset to 1.
        if (!isInEvent)
        {
            curMasa.GetComponent<Masa>().pcState = 1;
        }   
        

        MasaBalonManager.Instance.OpenBalon(curMasa.GetComponent<Masa>().masaID, curUseTime, this);

        curMasa.GetComponent<Masa>().UpdatePc();
    }

    /// <summary>
    /// Prepares a fresh guest: it draws _stateCount event thresholds, creates a wait bubble with a
    /// 10-second timeout and the layout for _pc, and plays the arrival voice.
    /// </summary>
    public void SetSpawnOptions(float _useTime, int _stateCount, int _pc)
    {
        useTime = _useTime;
        wantedPcI = _pc;
        stateCount = _stateCount;

        for(int i = 0; i < _stateCount; i++)
        {
            // The float Random.Range includes both ends, so each threshold lies in 0 to useTime.
            // Sorting and then reversing gives descending order: draws 3, 9, 5 with useTime 10
            // become 9, 5, 3, which fire at 9, 5 and 3 seconds remaining.
            stateTimes.Add(Random.Range(0, useTime));
        }

        stateTimes.Sort();
        stateTimes.Reverse();

        Vector3 balonPos = new Vector3(transform.position.x + balonOffset.x, transform.position.y + balonOffset.y, transform.position.z);
        // Created at the screen point converted from the offset world position, then parented to
        // MainCanvas, which is found by name.
        balon = Instantiate(baloncukPrefab, RectTransformUtility.WorldToScreenPoint(Camera.main, balonPos), Quaternion.identity);
        balon.SetActive(true);
        balon.transform.SetParent(GameObject.Find("MainCanvas").transform);
        balon.GetComponent<Baloncuk>().OnStart(_pc);
        // The guest waits 10 seconds before Baloncuk calls Cikis.
        balon.GetComponent<Baloncuk>().SetWaitTime(10);
        balon.GetComponent<Baloncuk>().curCust = this;
        // 0 routes the timeout to curCust.
        balon.GetComponent<Baloncuk>().isCustomer = 0;

        if(GameManager.Instance.sound)
        {
            switch(customerID)
            {
                case 0:
                    AudioManager.Instance.Play("normalGelis");
                    break;
                case 1:
                    AudioManager.Instance.Play("liseliGelis");
                    break;
                case 2:
                    AudioManager.Instance.Play("yasliGelis");
                    break;
                case 3:
                    AudioManager.Instance.Play("bebeGelis");
                    break;
            }
        }
    }

    /// <summary>
    /// Restores a guest straight into a desk. With no bubble, balon is null until the spawner hands
    /// it one, and it is not clickable, so drag handlers do not run for it.
    /// </summary>
    public void SetSpawnOptionsLoad(float _useTime, int _stateCount, Masa _curMasa)
    {
        useTime = _useTime;
        stateCount = _stateCount;
        // wantedPcI is taken from the desk, so the restored guest always matches it.
        curMasa = _curMasa.gameObject;
        wantedPcI = _curMasa.pcIndex;

        for(int i = 0; i < _stateCount; i++)
        {
            stateTimes.Add(Random.Range(0, useTime));
        }

        stateTimes.Sort();
        stateTimes.Reverse();

        balon = null;
        // Masada needs curMasa, which is set above; it restarts the countdown from the full
        // useTime.
        Masada();
        oturdu = true;
        clickable = false;
        // Left as a guest seated by hand: oturdu and wantedPcI keep OnTriggerStay2D from seating the
        // restored guest a second time or sending it off for a wrong PC.
        dragging = false;
    }

}
