/*
 * Slides the first child bar vertically to show _value as a percentage: _value 50 on a 200-high
 * bar gives value 100 and y −100.
 */
using UnityEngine;

public class KumSaati : MonoBehaviour
{
    GameObject barF;
    float height;
    public float value;

    public void UpdateValue(float _value)
    {
        barF = transform.GetChild(0).gameObject;
        height = barF.GetComponent<RectTransform>().rect.height;
        Vector3 vec = Vector3.zero;
        float calc = height / 100;
        value = calc * _value;
        vec.y = -height + value;
        barF.GetComponent<RectTransform>().anchoredPosition = vec;
    }
}
