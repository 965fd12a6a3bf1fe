/*
 * Gives the block's shared material a random HSV color on each call.
 */
using UnityEngine;

public class BlockColor : MonoBehaviour
{
    public void Set()
    {
        GetComponent<MeshRenderer>().sharedMaterial.SetColor("_Color",Random.ColorHSV());
    }
}
