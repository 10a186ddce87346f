/*
 * Controls a special visitor that leaves through the exit in one of three ways. SetSpawnOptions
 * must run first, because it creates the speech bubble that every exit later hides. KapiyaBirak
 * and CikisIE subtract 20 people, while CikisIEEarn adds 20. Each exit hides the bubble, moves
 * this object to the scene object named CikisPos, closes the door on the object named cikisKapi
 * and then deactivates this object. CikisIE and CikisIEEarn also open that door first and hide
 * curPop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Nine : MonoBehaviour
{
    /// <summary>
    /// World-space offset of the bubble anchor from this object: 0.8 units left and 2.5 units up.
    /// </summary>
    Vector2 balonOffset = new Vector2(-0.8f, 2.5f);
    GameObject balon;
    public GameObject baloncukPrefab;
    public GameObject curPop;

    public IEnumerator KapiyaBirak()
    {

        balon.SetActive(false);
        transform.position = GameObject.Find("CikisPos").transform.position;
        // The one-second pause happens only while sound is on. With sound off, the coroutine runs
        // to its end in the same frame it starts.
        if (GameManager.Instance.sound)
        {
            yield return new WaitForSeconds(1);
        }
        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiKapat();
        GameManager.Instance.LosePeople(20);
        gameObject.SetActive(false);
    }

    public void Cikis()
    {
        // Runs as a coroutine so the optional pause can happen between opening and closing the
        // door.
        StartCoroutine(CikisIE());
    }

    public IEnumerator CikisIE()
    {
        balon.SetActive(false);
        transform.position = GameObject.Find("CikisPos").transform.position;
        GameManager.Instance.LosePeople(20);

        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiAc();
        if (GameManager.Instance.sound)
        {
            yield return new WaitForSeconds(1);
        }
        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiKapat();
        curPop.SetActive(false);
        gameObject.SetActive(false);
    }
    public void CikisEarn()
    {
        StartCoroutine(CikisIEEarn());
    }

    public IEnumerator CikisIEEarn()
    {
        balon.SetActive(false);
        transform.position = GameObject.Find("CikisPos").transform.position;
        GameManager.Instance.GetPeople(20);
        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiAc();
        if (GameManager.Instance.sound)
        {
            yield return new WaitForSeconds(1);
        }
        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiKapat();
        curPop.SetActive(false);
        gameObject.SetActive(false);
    }

    public void SetSpawnOptions()
    {
        // Example: at (2, 1, 0) this gives (1.2, 3.5, 0), keeping this object's z.
        Vector3 pos = new Vector3(transform.position.x + balonOffset.x, transform.position.y + balonOffset.y, transform.position.z);

        // Converts the world point to screen pixels through Camera.main and creates the bubble
        // there. SetParent then keeps that position under MainCanvas.
        balon = Instantiate(baloncukPrefab, RectTransformUtility.WorldToScreenPoint(Camera.main, pos), Quaternion.identity);
        balon.SetActive(true);
        balon.transform.SetParent(GameObject.Find("MainCanvas").transform);
        balon.GetComponent<Baloncuk>().OnStart(3);
        balon.GetComponent<Baloncuk>().SetWaitTime(30);
        // Links the bubble back to this object.
        balon.GetComponent<Baloncuk>().curNine = this;
        balon.GetComponent<Baloncuk>().isCustomer = 2;

    }
}
