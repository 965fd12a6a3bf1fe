/*
 * Drives one reused coin object. Create grows it and sets it one unit above a given position.
 * Destroy spawns a blast at the coin, shrinks the coin to zero and then deletes the blast.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinManager : MonoBehaviour
{
    public static CoinManager instance = null;
    public GameObject coin;

    void Start()
    {
        instance = this;
    }

    public void Create(Vector3 pos)
    {
        coin.transform.DOScale(Vector3.one * 1.1f, 0.5f);
        coin.transform.position = new Vector3(pos.x,pos.y + 1,pos.z);
    }

    public void Destroy()
    {

        GameObject boom = Instantiate(Resources.Load("MoneyCoinBlast")) as GameObject;
        boom.transform.position = coin.transform.position;

        coin.transform.DOScale(Vector3.zero, 0.5f).OnComplete(()=> 
        { 
            Destroy(boom);
        });
        Debug.Log(123);
    }

   
}
