/*
 * Swaps the SpriteRenderer's sprite between acik and kapali and, when GameManager.sound is on,
 * plays the matching clip; KapiAcSessiz sets acik with no sound.
 */
using UnityEngine;

public class Kapi : MonoBehaviour
{
    public Sprite acik;
    public Sprite kapali;
    public bool cikis;
    public void KapiAc()
    {
        GetComponent<SpriteRenderer>().sprite = acik;
        if (GameManager.Instance.sound)
        {
            AudioManager.Instance.Play("kapiAc");
        }
        
    }
    public void KapiKapat()
    {
        if (GameManager.Instance.sound)
        {
            AudioManager.Instance.Play("kapiKapat");
        }

        GetComponent<SpriteRenderer>().sprite = kapali;
    }
    public void KapiAcSessiz()
    {
        GetComponent<SpriteRenderer>().sprite = acik;
    }
}
