/*
 * Opens a shared popup when this object is clicked and passes the Popup layout number index plus
 * 3, so index 0 gives 3; an index outside 0 to 2 does nothing.
 */
using UnityEngine;

public class BizimAdam : MonoBehaviour
{
    public int index;
    public GameObject popup;

    private void OnMouseDown()
    {
        switch (index)
        {
            case 0:
                popup.SetActive(true);
                popup.GetComponent<Popup>().OnStart(3);
                break;
            case 1:
                popup.SetActive(true);
                popup.GetComponent<Popup>().OnStart(4);
                break;
            case 2:
                popup.SetActive(true);
                popup.GetComponent<Popup>().OnStart(5);
                break;
        }
    }
}
