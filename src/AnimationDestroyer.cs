/*
 * Removes its own GameObject when its public Destroy method is called.
 */
using UnityEngine;

public class AnimationDestroyer : MonoBehaviour
{
    public void Destroy()
    {
        Destroy(gameObject);
    }
}
