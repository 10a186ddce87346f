/*
 * Each time the popup is enabled, it copies GameManager's customer count, cash and stolen-computer
 * count into its three labels.
 */
using TMPro;
using UnityEngine;

public class GameOverPopup : MonoBehaviour
{
    public TextMeshProUGUI customerCount;
    public TextMeshProUGUI curCash;
    public TextMeshProUGUI stolenComputer;
    private void OnEnable()
    {
        customerCount.text = GameManager.Instance.customerCount.ToString();
        curCash.text = GameManager.Instance.curCash.ToString();
        stolenComputer.text = GameManager.Instance.stolenComputerCount.ToString();
    }
}
