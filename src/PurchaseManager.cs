/*
 * Runs the donation screen. As the slider moves, it shows the amount in lira, picks one of four
 * tea images and messages by amount band, replays two animations and plays one of five shake
 * sounds at random. Buy passes the slider amount, rounded to a whole number, to IAPManager.Donate.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseManager : MonoBehaviour
{

    public GameObject[] caylar;
    public TextMeshProUGUI miktarText;
    public Slider slider;
    public TextMeshProUGUI donateText;
    public GameObject donateButton;
    public string[] donateTexts;
    public string[] donateTextsEn;

    public void SliderValueChange()
    {
        miktarText.text = slider.value + "₺";
        // Bands are: below 6 gives entry 0, 6–10 gives 1, 11–15 gives 2, and 16–20 gives 3.
        // Example: 12 fails the first two tests and passes the third, so entry 2 shows. Values
        // above 20 match no branch and leave the previous image and text.
        if (slider.value < 6)
        {
            caylar[0].SetActive(true);
            caylar[1].SetActive(false);
            caylar[2].SetActive(false);
            caylar[3].SetActive(false);
            donateText.text = donateTexts[0];
        }
        else if (slider.value > 5 && slider.value < 11)
        {
            caylar[0].SetActive(false);
            caylar[1].SetActive(true);
            caylar[2].SetActive(false);
            caylar[3].SetActive(false);
            donateText.text = donateTexts[1];
        }
        else if (slider.value > 10 && slider.value < 16)
        {
            caylar[0].SetActive(false);
            caylar[1].SetActive(false);
            caylar[2].SetActive(true);
            caylar[3].SetActive(false);
            donateText.text = donateTexts[2];
        }
        else if (slider.value > 15 && slider.value < 21)
        {
            caylar[0].SetActive(false);
            caylar[1].SetActive(false);
            caylar[2].SetActive(false);
            caylar[3].SetActive(true);
            donateText.text = donateTexts[3];
        }

        // Both Animation components must exist; Play restarts their default clip on every slider
        // change.
        miktarText.gameObject.GetComponent<Animation>().Play();
        donateButton.GetComponent<Animation>().Play();

        // The integer Random.Range excludes its maximum, so this picks 0–4, one per shake clip.
        switch (Random.Range(0, 5))
        {
            case 0:
                AudioManager.Instance.Play("shake1");
                break;
            case 1:
                AudioManager.Instance.Play("shake2");
                break;
            case 2:
                AudioManager.Instance.Play("shake3");
                break;
            case 3:
                AudioManager.Instance.Play("shake4");
                break;
            case 4:
                AudioManager.Instance.Play("shake5");
                break;


        }
    }

    public void Buy()
    {
        // A whole-number slider passes its exact value. Otherwise Mathf.RoundToInt rounds to the
        // nearest integer.
        IAPManager.Instance.Donate(Mathf.RoundToInt(slider.value));
    }



}
