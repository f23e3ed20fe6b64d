using UnityEngine;

public class Tile9 : MonoBehaviour
{
    public int type;
    public int rotation;

    // Use this for initialization
    void Start()
    {
        rotation = (int)transform.localRotation.eulerAngles.z;
    }
}
