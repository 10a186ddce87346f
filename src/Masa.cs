/*
 * A table slot that can be bought, carries a PC tier in pcIndex (0–2) and shows usage through
 * Animators on its first three children. UpdatePc sets clickability, layer and animator parameters
 * from isTaken, isBought, pcState and isMouse, while UpdateSprites shows the pcs object for the
 * current tier. A click opens the shared Popup in a mode chosen from isBought and pcIndex and
 * gives it this table; PcUpgrade raises the tier and PcSteal clears the purchase and decrements
 * GameManager's counters. GameManager switches isActive on every Masa to allow or block those
 * popups.
 */
using UnityEngine;

public class Masa : MonoBehaviour
{
    public int masaID;
    public GameObject canv;
    public GameObject popup;
    /// <summary>
    /// Switches here handle only 0, 1 and 2; the value picks both the animated child and the pcs
    /// element.
    /// </summary>
    public int pcIndex;
    public float curUsageTime;
    public float price;
    public bool isTaken;
    public bool isBought;
    /// <summary>
    /// Toggled for every Masa by GameManager.DisableTables and EnableTables.
    /// </summary>
    public bool isActive = true;
    /// <summary>
    /// Maintained by UpdatePc: false while a customer has the table, true once it is free and
    /// bought.
    /// </summary>
    public bool isClickable = true;
    public GameObject user;
    public GameObject[] pcs;
    /// <summary>
    /// Values 0–3 are passed to the Animator's "State" integer; above 1 a click also activates
    /// child 3.
    /// </summary>
    public int pcState;
    public bool isMouse;

    public Customer curCus;
    /// <summary>
    /// Taken tables become unclickable and move to layer 2, Unity's built-in Ignore Raycast layer,
    /// so they stop receiving mouse clicks; free bought tables go back to layer 0 and reset their
    /// animator; a table neither taken nor bought is left unchanged.
    /// </summary>
    public void UpdatePc()
    {
        if (isTaken)
        {
            isClickable = false;
            gameObject.layer = 2;
            // Tier 0's animator never receives IsActive, while tiers 1 and 2 get IsActive true for
            // states 1–3; e.g. pcIndex 1, pcState 3, isMouse true sets child 1 to State 3, IsMouse
            // true, IsActive true.
            switch (pcIndex)
            {
                case 0:
                    {
                        Animator anim = transform.GetChild(0).GetComponent<Animator>();
                        switch (pcState)
                        {
                            case 0:
                                {
                                    anim.SetInteger("State", 0);
                                }
                                break;
                            case 1:
                                {
                                    anim.SetInteger("State", 1);
                                    // isMouse is read only in states 1 and 3; other states leave
                                    // IsMouse as it was, except tier 2 state 0, which clears it.
                                    if (isMouse)
                                    {
                                        anim.SetBool("IsMouse", true);
                                    }
                                    else
                                    {
                                        anim.SetBool("IsMouse", false);
                                    }
                                }
                                break;
                            case 2:
                                {
                                    anim.SetInteger("State", 2);
                                }
                                break;
                            case 3:
                                {
                                    anim.SetInteger("State", 3);
                                    if (isMouse)
                                    {
                                        anim.SetBool("IsMouse", true);
                                    }
                                    else
                                    {
                                        anim.SetBool("IsMouse", false);
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case 1:
                    {
                        Animator anim = transform.GetChild(1).GetComponent<Animator>();
                        switch (pcState)
                        {
                            case 0:
                                {
                                    anim.SetInteger("State", 0);
                                }
                                break;
                            case 1:
                                {
                                    anim.SetInteger("State", 1);
                                    anim.SetBool("IsActive", true);
                                    if (isMouse)
                                    {
                                        anim.SetBool("IsMouse", true);
                                    }
                                    else
                                    {
                                        anim.SetBool("IsMouse", false);
                                    }
                                }
                                break;
                            case 2:
                                {
                                    anim.SetInteger("State", 2);
                                    anim.SetBool("IsActive", true);
                                }
                                break;
                            case 3:
                                {
                                    anim.SetInteger("State", 3);
                                    if (isMouse)
                                    {
                                        anim.SetBool("IsMouse", true);
                                    }
                                    else
                                    {
                                        anim.SetBool("IsMouse", false);
                                    }
                                    anim.SetBool("IsActive", true);
                                }
                                break;
                        }
                    }
                    break;
                case 2:
                    {
                        Animator anim = transform.GetChild(2).GetComponent<Animator>();
                        switch (pcState)
                        {
                            // Only tier 2 clears IsMouse and IsActive when the state drops to 0
                            // while the table is still taken.
                            case 0:
                                {
                                    anim.SetInteger("State", 0);
                                    anim.SetBool("IsMouse", false);
                                    anim.SetBool("IsActive", false);
                                }
                                break;
                            case 1:
                                {
                                    anim.SetInteger("State", 1);
                                    anim.SetBool("IsActive", true);
                                    if (isMouse)
                                    {
                                        anim.SetBool("IsMouse", true);
                                    }
                                    else
                                    {
                                        anim.SetBool("IsMouse", false);
                                    }
                                }
                                break;
                            case 2:
                                {
                                    anim.SetInteger("State", 2);
                                    anim.SetBool("IsActive", true);
                                }
                                break;
                            case 3:
                                {
                                    anim.SetInteger("State", 3);
                                    anim.SetBool("IsActive", true);
                                    if (isMouse)
                                    {
                                        anim.SetBool("IsMouse", true);
                                    }
                                    else
                                    {
                                        anim.SetBool("IsMouse", false);
                                    }
                                }
                                break;
                        }
                    }
                    break;
            }
        }
        else if (!isTaken && isBought)
        {
            // Also restores clicks so OnMouseDown can open the popup again.
            isClickable = true;
            gameObject.layer = 0;
            switch (pcIndex)
            {
                case 0:
                    {
                        transform.GetChild(0).GetComponent<Animator>().SetBool("IsMouse", false);
                        transform.GetChild(0).GetComponent<Animator>().SetInteger("State", 0);
                    }
                    break;
                case 1:
                    {
                        transform.GetChild(1).GetComponent<Animator>().SetBool("IsMouse", false);
                        transform.GetChild(1).GetComponent<Animator>().SetBool("IsActive", false);
                        transform.GetChild(1).GetComponent<Animator>().SetInteger("State", 0);
                    }
                    break;
                case 2:
                    {
                        transform.GetChild(2).GetComponent<Animator>().SetBool("IsMouse", false);
                        transform.GetChild(2).GetComponent<Animator>().SetBool("IsActive", false);
                        transform.GetChild(2).GetComponent<Animator>().SetInteger("State", 0);
                    }
                    break;
            }
        }
        else
        {
            return;
        }
    }
    /// <summary>
    /// Shows exactly one of the first three pcs entries, so pcs needs at least three elements; any
    /// other pcIndex leaves them untouched.
    /// </summary>
    public void UpdateSprites()
    {
        switch (pcIndex)
        {
            case 0:
                {
                    pcs[0].SetActive(true);
                    pcs[1].SetActive(false);
                    pcs[2].SetActive(false);
                }
                break;
            case 1:
                {
                    pcs[0].SetActive(false);
                    pcs[1].SetActive(true);
                    pcs[2].SetActive(false);
                }
                break;
            case 2:
                {
                    pcs[0].SetActive(false);
                    pcs[1].SetActive(false);
                    pcs[2].SetActive(true);
                }
                break;
            default:
                break;
        }
    }

    private void OnMouseDown()
    {
        if (isClickable)
        {
            if (isActive)
            {
                if (!isBought)
                {
                    popup.SetActive(true);
                    popup.GetComponent<Popup>().OnStart(0);
                    // OnStart runs before curMasa is assigned, so during OnStart the popup still
                    // refers to whichever table was set before.
                    popup.GetComponent<Popup>().curMasa = GetComponent<Masa>();
                }
                else
                {
                    switch (pcIndex)
                    {
                        case 0:
                            {
                                popup.SetActive(true);
                                popup.GetComponent<Popup>().OnStart(1);
                                popup.GetComponent<Popup>().curMasa = GetComponent<Masa>();
                            }
                            break;
                        case 1:
                            {
                                popup.SetActive(true);
                                popup.GetComponent<Popup>().OnStart(2);
                                popup.GetComponent<Popup>().curMasa = GetComponent<Masa>();
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            // Runs whenever the table is clickable, even if isActive blocked the popup.
            UpdatePc();
        }

        // Checked on every click, clickable or not: pcState 2 or 3 activates child 3.
        if (pcState > 1)
        {
            transform.GetChild(3).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Only 1 and 2 change the tier; UpdatePc runs but UpdateSprites does not, so the shown pcs
    /// object stays as it was until UpdateSprites is called.
    /// </summary>
    public void PcUpgrade(int index)
    {
        switch (index)
        {
            case 1:
                pcIndex = 1;
                break;
            case 2:
                pcIndex = 2;
                break;
        }

        UpdatePc();
    }

    /// <summary>
    /// The counter is decremented for the current tier before pcIndex is reset to 0; reversing the
    /// order would decrement masaCount for every tier.
    /// </summary>
    public void PcSteal()
    {
        isBought = false;
        switch (pcIndex)
        {
            case 0:
                GameManager.Instance.masaCount--;
                break;
            case 1:
                GameManager.Instance.ortaPcCount--;
                break;
            case 2:
                GameManager.Instance.iyiPcCount--;
                break;
        }
        pcIndex = 0;
        for (int i = 0; i < pcs.Length; i++)
        {
            pcs[i].SetActive(false);
        }
        // With isBought now false, UpdatePc changes nothing unless isTaken is still true, in which
        // case the taken branch runs with pcIndex 0.
        UpdatePc();
    }
}
