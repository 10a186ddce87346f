using UnityEngine;

/// <summary>
/// Plays a panel's hide animation; UIControllerStateMachine sends OnHide when it has played through.
/// </summary>
public class UIController : MonoBehaviour
{
    public void Hide()
    {
        GetComponent<Animator>().SetTrigger("Hide");
    }

    private void OnHide()
    {
        gameObject.SetActive(false);
    }
}
