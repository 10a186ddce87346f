/*
 * Looks up MasaBalon objects by table id: OpenBalon shows layout 0 and starts a countdown for a
 * customer, SwitchState pauses and shows another layout, EndState resumes on layout 0, and Close
 * pauses and hides.
 */
using UnityEngine;

public class MasaBalonManager : MonoBehaviour
{
    public static MasaBalonManager Instance { get; set; }

    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Every _id passed to the methods below must be a valid index into this array.
    /// </summary>
    public MasaBalon[] balonlar;

    public void OpenBalon(int _id, float _useTime, Customer _cur)
    {
        balonlar[_id].gameObject.SetActive(true);
        balonlar[_id].OnStart(0);
        balonlar[_id].SetWaitTime(_useTime);
        balonlar[_id].curCust = _cur;
    }
    public void SwitchState(int _id, int _state)
    {
        balonlar[_id].SetActive(false);
        balonlar[_id].OnStart(_state);
    }
    public void EndState(int _id)
    {
        balonlar[_id].SetActive(true);
        balonlar[_id].OnStart(0);
    }
    public void Close(int _id)
    {
        balonlar[_id].SetActive(false);
        balonlar[_id].gameObject.SetActive(false);
    }
}
