/*
 * A per-table balloon that shows one of three layouts and counts down a wait time. SetWaitTime
 * starts the countdown, Update shrinks the saatF fill each frame, and when the time is used up the
 * balloon hides itself, activates child 5 of the customer's current Masa and plays a tick if sound
 * is on. The custom SetActive(bool) only pauses or resumes the countdown and leaves the object
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class MasaBalon : MonoBehaviour
{
    public GameObject[] layouts;
    bool active;
    float curWaitTime;
    float totalWaitTime;
    
    public Image saatF;
    int state;


    public Customer curCust;
    /// <summary>
    /// Indices 0–2 show one layout and hide the other two; any other index changes nothing.
    /// </summary>
    public void OnStart(int index)
    {
        switch (index)
        {
            case 0:
                layouts[0].SetActive(true);
                layouts[1].SetActive(false);
                layouts[2].SetActive(false);
                break;
            case 1:
                layouts[1].SetActive(true);
                layouts[0].SetActive(false);
                layouts[2].SetActive(false);
                break;
            case 2:
                layouts[2].SetActive(true);
                layouts[1].SetActive(false);
                layouts[0].SetActive(false);
                break;
        }
    }


    private void Update()
    {
        if (active)
        {
            if(curWaitTime > 0)
            {
                // Fill is the remaining fraction, e.g. total 10 and current 2.5 gives 0.25; it is
                // set before the decrement, so it lags one frame.
                saatF.fillAmount = curWaitTime / totalWaitTime;
                curWaitTime -= Time.deltaTime;
            }
            if (curWaitTime <= 0)
            {
                active = false;
                gameObject.SetActive(false);
                // curCust must be set, and its curMasa must have at least six children.
                curCust.curMasa.transform.GetChild(5).gameObject.SetActive(true);
                if (GameManager.Instance.sound)
                {
                    AudioManager.Instance.Play("clockTick");
                }
            }
        }
    }

    /// <summary>
    /// Hides every layout, so the next OnStart begins from a blank balloon.
    /// </summary>
    private void OnDisable()
    {
        for (int i = 0; i < layouts.Length; i++)
        {
            layouts[i].SetActive(false);
        }
    }

    /// <summary>
    /// A wait time of 0 or less ends the countdown on the next Update while the balloon is active.
    /// </summary>
    public void SetWaitTime(float _waitTime)
    {
        totalWaitTime = _waitTime;
        curWaitTime = _waitTime;
        active = true;
    }
    public void SetActive(bool x)
    {
        active = x;
    }

    public float GetTotalWaitTime()
    {
        return totalWaitTime;
    }
    public float GetCurrentWaitTime()
    {
        return curWaitTime;
    }
}
