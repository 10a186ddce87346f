/*
 * Shows a signed amount that fades to transparent while sliding down by fadeOutDistance over
 * fadeOutTime seconds, then hides its text object. Start records the starting colour and position,
 * so it must run before either public method is called. Each call stops any running fade and
 * restarts it from those recorded values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class TextFadeOut : MonoBehaviour
{
    public TextMeshProUGUI fadeText;
    public float fadeOutTime;
    public float fadeOutDistance;
    Vector3 originalPos;

    Color originalColor;

    void Start(){
        originalColor = fadeText.color;
        originalPos = GetComponent<RectTransform>().position;
    }

    public void DecreaseFadeOut(int _amount)
    {
       
        fadeText.text = "-" + _amount;
        StopAllCoroutines();
        StartCoroutine(FadeOutRoutine());
   
    }
    public void IncreaseFadeOut(int _amount)
    {
        fadeText.text = "+" + _amount;
        StopAllCoroutines();
        StartCoroutine(FadeOutRoutine());
    }
    IEnumerator FadeOutRoutine()
    {
        fadeText.gameObject.SetActive(true);
        Vector3 newPos = new Vector3(originalPos.x, originalPos.y - fadeOutDistance, originalPos.z);
        // The fraction t / fadeOutTime drives both blends: with fadeOutTime 2 and t 1, the text is
        // half transparent and halfway down. If fadeOutTime is 0.01 or less, the loop never runs
        // and the text is shown and hidden in the same frame.
        for(float t=0.01f; t < fadeOutTime; t += Time.deltaTime)
        {
            fadeText.color = Color.Lerp(originalColor, Color.clear, Mathf.Min(1, t / fadeOutTime));
            GetComponent<RectTransform>().position = Vector3.Lerp(originalPos, newPos, Mathf.Min(1, t / fadeOutTime));
            yield return null;

        }
        fadeText.gameObject.SetActive(false);
    }
}
