/*
 * Runs one draggable thief. OnMouseDown and OnMouseDrag move the thief with the cursor and keep
 * its speech bubble above it. Releasing the thief away from a desk sends it back to the spawn
 * point. Releasing it over the exit door removes it through KapiyaBirak, which adds 5 people. A
 * thief left standing on a bought, free desk steals that desk's computer in a later
 * OnTriggerStay2D, and RunAway then subtracts 5 people and counts the theft. Cikis removes it with
 * no change to people. SetSpawnOptions must run first, because it creates the bubble the other
 * methods move and hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class Thief : MonoBehaviour
{
    Vector3 screenPoint;
    Vector3 offset;
    public GameObject duman;
    bool dragging = false;
    GameObject curMasa;
    bool mas = false;
    bool caldi = false;
    public GameObject balon;
    public GameObject baloncukPrefab;

    Vector2 balonOffset = new Vector2(-0.8f, 2.5f);
    public Transform customerSpawnPos;

    public Sprite[] sprites;
    public Sprite[] pcs;
    void OnMouseDown()
    {
        screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);

        // The offset between the thief and the cursor, taken at the thief's own screen depth,
        // keeps the grab point under the cursor while dragging.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        dragging = true;
        GetComponent<SpriteRenderer>().sprite = sprites[1];
    }

    void OnMouseDrag()
    {
        Vector3 cursorPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);

        Vector3 cursorPosition = Camera.main.ScreenToWorldPoint(cursorPoint) + offset;
        transform.position = cursorPosition;

        Vector3 balonCursor = new Vector3(transform.position.x + balonOffset.x, transform.position.y + balonOffset.y, transform.position.z);
        balon.transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, balonCursor);
        dragging = true;
    }

    private void OnMouseUp()
    {
        dragging = false;

        // mas is set by OnTriggerStay2D while the thief overlaps a desk, so a release over a desk
        // leaves the thief there for the steal check.
        if (!mas)
        {
            transform.position = customerSpawnPos.position;
            GetComponent<SpriteRenderer>().sprite = sprites[0];
        }

        // A 2-unit downward ray from the release point tests for the exit door. This runs after
        // the desk check, so a release over the door can start KapiyaBirak even after the thief
        // was sent to spawn.
        Ray2D ray = new Ray2D(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.down);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 2f);
        if (hit.collider != null && hit.collider.CompareTag("CikisKapi"))
        {
            StartCoroutine(KapiyaBirak());
        }

    }
    /// <summary>
    /// Shows the stolen computer's sprite on the first child, takes 5 people, and opens the exit
    /// door. After one second it closes the door, adds one to the stolen count and deactivates the
    /// thief.
    /// </summary>
    public IEnumerator RunAway(int pc)
    {
        GameManager.Instance.LosePeople(5);
        if (GameManager.Instance.sound)
        {
            AudioManager.Instance.Play("hirsizKacis");
        }
        transform.GetChild(0).gameObject.SetActive(true);

        transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = pcs[pc];
        transform.position = GameObject.Find("CikisPos").transform.position;
        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiAc();
        yield return new WaitForSeconds(1);
        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiKapat();
        transform.GetChild(0).gameObject.SetActive(false);
        GameManager.Instance.stolenComputerCount++;
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Re-enabling clears the theft flag so the thief can steal again, and forgets the desk it
        // stood at.
        caldi = false;
        mas = false;
        curMasa = null;
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        // During a drag, a desk is only enlarged as a highlight. The exit door is opened through
        // KapiAcSessiz on every overlapping frame.
        if (dragging)
        {
            if (collision.CompareTag("Masa"))
            {
                collision.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                mas = true;
            }
            if (collision.CompareTag("CikisKapi"))
            {
                if (collision.GetComponent<Kapi>() != null)
                {
                    collision.GetComponent<Kapi>().KapiAcSessiz();
                }
            }
        }

        else
        {
            if (collision.CompareTag("Masa"))
            {
                mas = true;
                if (collision.GetComponent<Masa>().isBought)
                {

                    curMasa = collision.gameObject;
                    if (!caldi)
                    {
                        if (!curMasa.GetComponent<Masa>().isTaken)
                        {
                            // The thief is placed 0.093 right of the desk and, through the double
                            // minus, 0.032 above it.
                            Vector3 pcPos = new Vector3(collision.gameObject.transform.position.x + 0.093f, collision.gameObject.transform.position.y - -0.032f, 0);
                            transform.position = pcPos;
                            collision.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                            int pc = curMasa.GetComponent<Masa>().pcIndex;
                            curMasa.GetComponent<Masa>().PcSteal();
                            Instantiate(duman, transform.position, Quaternion.identity);
                            StartCoroutine(RunAway(pc));
                            caldi = true;
                            // caldi is set so that later stay frames on the same desk do not steal
                            // again until OnEnable clears it.
                            balon.SetActive(false);
                        }
                        else
                        {
                            // An occupied desk sends the thief back to spawn without stealing, and is
                            // not remembered, so leaving it later does not free it.
                            transform.position = customerSpawnPos.position;
                            collision.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                            GetComponent<SpriteRenderer>().sprite = sprites[0];
                            mas = false;
                            curMasa = null;
                        }
                    }

                }
                else
                {
                    // A desk that has not been bought also sends the thief back to spawn and
                    // undoes the highlight.
                    transform.position = customerSpawnPos.position;
                    collision.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    GetComponent<SpriteRenderer>().sprite = sprites[0];
                    mas = false;
                }
            }

            // Outside a drag, the bubble is kept anchored above the spawn point on every
            // overlapping frame.
            Vector3 balonCursor = new Vector3(customerSpawnPos.position.x + balonOffset.x, customerSpawnPos.position.y + balonOffset.y, customerSpawnPos.position.z);
            balon.transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, balonCursor);
        }
        
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (dragging)
        {
            if (collision.CompareTag("Masa"))
            {
                collision.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                mas = false;
                // Leaving a desk during a drag clears the taken flag on the remembered desk,
                // curMasa, not necessarily on the collider being left.
                if (collision.GetComponent<Masa>().isTaken && curMasa != null)
                {
                    curMasa.GetComponent<Masa>().isTaken = false;
                }
            }

            if (collision.CompareTag("CikisKapi"))
            {
                if (collision.GetComponent<Kapi>() != null)
                {
                    collision.GetComponent<Kapi>().KapiKapat();
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (dragging)
        {
            if (collision.CompareTag("CikisKapi"))
            {
                if (collision.GetComponent<Kapi>() != null)
                {
                    // Dragging onto the exit door opens it. OnTriggerExit2D closes it again if the
                    // thief is dragged away.
                    collision.GetComponent<Kapi>().KapiAc();
                }
            }
        }
    }

    /// <summary>
    /// Does not open the door, since it was already opened while the thief was dragged over it. It
    /// waits one second, closes the door, adds 5 people and deactivates the thief.
    /// </summary>
    public IEnumerator KapiyaBirak()
    {
        balon.SetActive(false);
        transform.position = GameObject.Find("CikisPos").transform.position;
        if (GameManager.Instance.sound)
        {
            AudioManager.Instance.Play("hirsizGidis");
        }
        yield return new WaitForSeconds(1);
        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiKapat();
        GameManager.Instance.GetPeople(5);
        gameObject.SetActive(false);
    }
    public void Cikis()
    {
        StartCoroutine(CikisIE());
    }
    public IEnumerator CikisIE()
    {
        balon.SetActive(false);
        transform.position = GameObject.Find("CikisPos").transform.position;
        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiAc();
        if (GameManager.Instance.sound)
        {
            AudioManager.Instance.Play("hirsizGidis");
        }
        yield return new WaitForSeconds(1);
        GameObject.Find("cikisKapi").GetComponent<Kapi>().KapiKapat();
        gameObject.SetActive(false);
    }

    public void SetSpawnOptions()
    {
        if (GameManager.Instance.sound)
        {
            AudioManager.Instance.Play("hirsizGelis");
        }
        Vector3 balonCursor = new Vector3(transform.position.x + balonOffset.x, transform.position.y + balonOffset.y, transform.position.z);
        // The bubble is created at the screen point 0.8 left of and 2.5 above the thief, then
        // parented to MainCanvas. It keeps a link back to this thief through curThief.
        balon = Instantiate(baloncukPrefab, RectTransformUtility.WorldToScreenPoint(Camera.main, balonCursor), Quaternion.identity);
        balon.SetActive(true);
        balon.transform.SetParent(GameObject.Find("MainCanvas").transform);
        balon.GetComponent<Baloncuk>().OnStart(0);
        balon.GetComponent<Baloncuk>().SetWaitTime(10);
        balon.GetComponent<Baloncuk>().curThief = this;
        balon.GetComponent<Baloncuk>().isCustomer = 1;
    }
}
