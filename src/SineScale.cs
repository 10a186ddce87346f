/*
 * Pulses the object's scale with a sine wave. When a bar is assigned, it also runs a ten-second
 * timer shown as the bar growing from empty. Enabling the object restarts the bar. If the timer
 * runs out, the parent Masa's customer is sent out, the table is freed and 5 people are lost.
 * Clicking the object acts according to which. 0 and 1 end the customer's event, reset the bar and
 * add 2 people, and 0 also plays a fix sound when sound is on. 2 calls Kovdur, increments
 * customerCount and hides this object.
 */
using UnityEngine;

public class SineScale : MonoBehaviour
{
    private float ran;
    public int which;
    public GameObject bar;
    float totalTime = 10;
    float curTime = 10;
    bool active = false;
    Vector3 scale;

    void Start()
    {
        // The integer Random.Range gives only 1 or 2, used as a phase offset so objects do not
        // pulse in step.
        ran = Random.Range(1, 3);
    }

    private void OnEnable()
    {
        if (bar != null)
        {
            bar.SetActive(true);
            // The bar's y scale starts at 0 and grows to 1 as the timer runs.
            bar.transform.localScale = new Vector3(1, 0, 1);
            active = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Scale swings between 0.96 and 1.04. Real time keeps the pulse going even when timeScale
        // is 0.
        var sin = 1 + (Mathf.Sin((Time.realtimeSinceStartup + ran) * 8) / 25);
        transform.localScale = new Vector3(sin, sin, 1f);

        if (bar != null)
        {
            if (active)
            {
                if (curTime > 0)
                {
                    // Bar height is the elapsed fraction. Example: curTime 7.5 of 10 gives (10 −
                    // 7.5) / 10 = 0.25.
                    scale = new Vector3(bar.transform.localScale.x, (totalTime - curTime) / totalTime, bar.transform.localScale.z);
                    bar.transform.localScale = scale;
                    // Scaled deltaTime, so the timer stops while timeScale is 0 even though the
                    // pulse continues.
                    curTime -= Time.deltaTime;
                }
                if (curTime <= 0)
                {
                    active = false;
                    // Resets curTime before CustomerRage, so a later OnEnable starts a full ten
                    // seconds.
                    curTime = totalTime;
                    Debug.Log("süreBitti");
                    CustomerRage();
                }
            }

        }

    }

    void CustomerRage()
    {
        // Requires a Masa on the parent with curCus set; otherwise this throws.
        Customer cus = transform.parent.GetComponent<Masa>().curCus;
        ResetBar();
        cus.EndEvent();
        cus.Cikis();
        // Frees the table: clears its PC state and taken flag, refreshes the PC and closes the
        // table's bubble.
        cus.curMasa.GetComponent<Masa>().pcState = 0;
        cus.curMasa.GetComponent<Masa>().isTaken = false;
        cus.curMasa.GetComponent<Masa>().UpdatePc();
        MasaBalonManager.Instance.Close(cus.curMasa.GetComponent<Masa>().masaID);
        GameManager.Instance.LosePeople(5);
    }

    void ResetBar()
    {
        active = false;
        curTime = totalTime;
        bar.SetActive(false);
        bar.transform.localScale = new Vector3(1, 0, 1);
    }

    private void OnMouseDown()
    {
        switch (which)
        {
            case 0:
                // Cases 0 and 1 reset the bar, so its timer cannot also fire CustomerRage
                // afterward.
                transform.parent.GetComponent<Masa>().curCus.EndEvent();
                ResetBar();
                if (GameManager.Instance.sound)
                {
                    AudioManager.Instance.Play("fix");
                }
                GameManager.Instance.GetPeople(2);

                break;
            case 1:
                transform.parent.GetComponent<Masa>().curCus.EndEvent();
                ResetBar();

                GameManager.Instance.GetPeople(2);
                break;
            case 2:
                transform.parent.GetComponent<Masa>().curCus.Kovdur();
                GameManager.Instance.customerCount++;
                gameObject.SetActive(false);
                break;


        }
    }
}
