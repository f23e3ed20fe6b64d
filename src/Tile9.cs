/*
 * Records a tile's type and its starting z rotation in whole degrees.
 */
using UnityEngine;

public class Tile9 : MonoBehaviour
{
    public int type;
    public int rotation;

    // Use this for initialization
    void Awake()
    {
        rotation = Mathf.RoundToInt(transform.localRotation.eulerAngles.z) % 360;
    }
}
