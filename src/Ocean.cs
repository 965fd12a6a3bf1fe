/*
 * Slides between its start x and 6 forever, and calls Jump.Die on any trigger entry.
 */
using DG.Tweening;
using UnityEngine;

public class Ocean : MonoBehaviour
{
    void Start()
    {
        transform.DOMoveX(6f, 2).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    void OnTriggerEnter(Collider other)
    {
        Jump.instance.Die();
    }
}
