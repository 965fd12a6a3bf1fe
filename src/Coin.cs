/*
 * On any trigger entry, removes the coin through CoinManager and awards five points.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        CoinManager.instance.Destroy();
        Jump.instance.gamePoint += 5;
    }
}
