/*
 * Destroys its own GameObject when DestroyItself is called.
 */
using UnityEngine;

public class Duman : MonoBehaviour
{
    public void DestroyItself()
    {
        Destroy(this.gameObject);
    }
}
