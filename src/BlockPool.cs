/*
 * Keeps a fixed set of child blocks and reuses them. Create takes a random pooled child, parents
 * it under startPosition, places it 2 to 3.5 units further along z and bounces it down into place.
 * Remove sends the oldest placed block back to the pool. curBlock holds the newest block's local
 * rest position, blockDist the gap from the previous block, and curBlockW its world position,
 * which Jump reads.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BlockPool : MonoBehaviour
{
    public static BlockPool instance = null;
    public GameObject startPosition;
    public Vector3 curBlock;
    public float blockDist;
    public Vector3 curBlockW;

    List<Transform> blocks = new List<Transform>();
    void Start()
    {
        instance = this;
        for(int i = 0; i < transform.childCount; ++i)
        {
            blocks.Add(transform.GetChild(i));
        }
        curBlock = new Vector3(0, -0.5f, 0);
    }

    Transform GetRandomBlock()
    {
        // With int bounds the upper value is excluded, so any index from 0 to Count minus one can
        // be picked.
        int selectIdx = Random.RandomRange(0, blocks.Count);
        Transform selectBlock = blocks[selectIdx];
        blocks.Remove(selectBlock);

        selectBlock.parent = startPosition.transform;
        selectBlock.position = Vector3.zero;
        selectBlock.gameObject.SetActive(true);
        selectBlock.GetComponent<BlockColor>().Set();
        return selectBlock;
    }

    public void Create()
    {
        Transform block = GetRandomBlock();
        float  prevBlockZ = curBlock.z;

        curBlock.x = 0;
        curBlock.z += Random.RandomRange(2.0f, 3.5f);
        // The block is placed 10 units above its rest height. Subtracting 10 afterwards keeps
        // curBlock at y -0.5, while the tween drops the block from 9.5 to -1.5 and then back to
        // -0.5.
        curBlock.y += 10;

        // Example: a previous z of 0 and a step of 2.7 give a blockDist of 2.7.
        blockDist = curBlock.z - prevBlockZ;
        block.parent = startPosition.transform;
        block.localPosition = curBlock;
        curBlock.y -= 10;
        block.localScale = new Vector3(1, 0.5f, 1);
        curBlockW = block.position;

        block.DOLocalMoveY(-1.5f, 1f).OnComplete(() =>
        {
            block.DOLocalMoveY(-0.5f, 0.3f).OnComplete(()=>
            {
                if(Random.RandomRange(0,100) < 9 && Jump.instance.gamePoint > 10)
                {
                    CoinManager.instance.Create(block.position);
                }
            });
        });
        
    }

    public void Remove()
    {
        // Child 0 is the oldest block because each reparented block is appended as the last child.
        Transform first = startPosition.transform.GetChild(0);
        first.parent = transform;
        first.position = new Vector3(1000,1000,1000);
        first.gameObject.SetActive(false);
        blocks.Add(first);
    }

}
