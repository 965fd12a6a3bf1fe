/*
 * Controls a round. Start builds the player from DataManager, waits for BlockPool, places the
 * first block, slides objectMove and drops the player in before enabling the jump button. Each
 * JumpAction spawns the next block, jumps the player forward by the given power, pans the camera
 * by the block gap and then recycles the oldest block. Three floor tiles leapfrog ahead every 30
 * units. checkDie reopens input and adds score unless isDie was set. Die opens a popup, and a
 * finished ad restarts the round on the newest block.
 */
using DG.Tweening;
using Ricimi;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Jump : MonoBehaviour
{
    /// <summary>
    /// Set in Start before its first yield; other scripts reach the round through it.
    /// </summary>
    public static Jump instance = null;

    public GameObject objectMove;

    public GameObject[] tiles;
    int tileIndex = 0;
    /// <summary>
    /// Distance left before the next floor tile is moved ahead; it starts at one 30-unit tile.
    /// </summary>
    float dist = 30;
    bool tileFlag = true;

    public Button jumpButton;
    public Text point;

    public GameObject player;
    public int gamePoint = 0;

    int jumpSuccessCount = 0;

    public bool isDie = false;

    Vector3 moveDir;

    IEnumerator Start()
    {
        player = CharAttach.LoadUnit(null, DataManager.instance.avatar, DataManager.instance.equips(DataManager.instance.avatar,"skin"));
        CharAttach.ChangeFace(player, DataManager.instance.equips(DataManager.instance.avatar, "face"));
        CharAttach.Equip(player);
        CharAttach.Crown(player,DataManager.instance.prevRank);
        point.text = "0";
        instance = this;

        jumpButton.interactable = false;
        yield return new WaitUntil(() => { return BlockPool.instance; });
        BlockPool.instance.Create();
        Vector3 objectMovePos = objectMove.transform.position;
        objectMovePos = new Vector3(objectMovePos.x, 1, objectMovePos.z - 2);
        objectMove.transform.DOMove(objectMovePos, 1f).OnComplete(()=> { 
            player.transform.position = new Vector3(-5, 18, 3);
            player.transform.DOMoveY(1.75f, 1f).OnComplete(()=>
            {
                jumpButton.interactable = true;
            });

            CapsuleCollider playerCol = player.AddComponent<CapsuleCollider>();
            playerCol.center = new Vector3(0, 0.25f, 0);
            playerCol.height = 0.5f;
            playerCol.radius = 0.15f;
            Rigidbody playerRgBody = player.AddComponent<Rigidbody>();
            playerRgBody.useGravity = true;
            // Only y stays free, so gravity can drop the player off a block while tweens alone
            // move it along z.
            playerRgBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        });

        Vector3 p1 = new Vector3(0, -0.5f, 1);
        Vector3 p2 = new Vector3(0, -0.5f, 2);
        moveDir = p2 - p1;
        moveDir.Normalize();
    }

    public void Move(float pos,Action cb)
    {
        Vector3 campos = Camera.main.transform.position;
        campos +=  moveDir * pos;
        // The camera waits 0.5 s, the length of the jump, then pans for 1 s before cb runs.
        Camera.main.transform.DOMove(campos, 1f).SetDelay(0.5f).OnComplete(()=>
        {
            cb();
        });
    }

    public void JumpAction(float power)
    {
        Move(BlockPool.instance.blockDist, () =>
        {
            BlockPool.instance.Remove();
        });
        BlockPool.instance.Create();
        // The jump keeps x and y and adds power to z, arcing 0.9 units high over 0.5 s.
        Vector3 jumpTo = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z + power);
        player.GetComponent<Animator>().SetInteger("animation", 9);
        player.transform.DOJump(jumpTo, 0.9f, 1, 0.5f).OnComplete(()=>
        {
            player.GetComponent<Animator>().SetInteger("animation", 1);
            StartCoroutine(checkDie());
        });


        // Example: with dist at 30 and gaps near 3, about ten jumps bring dist to zero. The
        // current tile then moves 90 units ahead, the length of three tiles, and dist gains 30
        // again.
        dist -= BlockPool.instance.blockDist;

        if(dist <= 0 && tileFlag)
        {
            GameObject curTile = tiles[tileIndex];
            Vector3 curPos = curTile.transform.position;
            curPos.z +=  90;
            curTile.transform.position = curPos;

            dist += 30;
            tileIndex++;

            if(tileIndex == 3)
            {
                tileIndex = 0;
            }
        }
        jumpSuccessCount++;
    }

    IEnumerator checkDie()
    {
        yield return new WaitForSeconds(0.3f);

        // The 0.3 s wait lets a fall into the Ocean trigger set isDie before scoring is checked.
        jumpButton.interactable = true;
        UIJumpButton.isJump = false;
        UIJumpButton.waitJump = false;

        if (!isDie)
        {
            int currentValue = gamePoint;

            // Example: after 4 jumps with a gap of 2.7, rounding gives 3, so 4*3/2 adds 6 points.
            // Integer division drops any half.
            gamePoint += jumpSuccessCount * Mathf.RoundToInt(BlockPool.instance.blockDist) / 2;

            point.text = gamePoint.ToString();
            point.transform.DOPunchScale(Vector3.one * 1.1f, 0.2f, 10, 1);

            DOTween.To(x => { currentValue = (int)x; point.text = currentValue.ToString(); }, currentValue, gamePoint, 0.2f);
        }
    }

    public void Restart()
    {
        instance.isDie = false;
        Rigidbody body = player.GetComponent<Rigidbody>();

        body.useGravity = false;
        body.constraints = RigidbodyConstraints.FreezeAll;
        // Puts the player back at height 1.75 over the newest block with physics frozen, then pans
        // and swaps blocks before gravity returns.
        player.transform.position = new Vector3(-5, 1.75f, BlockPool.instance.curBlockW.z);
        Move(BlockPool.instance.blockDist, () =>
        {
            BlockPool.instance.Remove();
            BlockPool.instance.Create();

            jumpButton.interactable = true;
            body.useGravity = true;
            body.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        });
    }

    public void Die()
    {
        instance.isDie = true;
        GetComponent<PopupOpener>().OpenPopup();

    }

    public static void HandleShowResult(ShowResult result)
    {
        switch(result)
        {
            // Only a finished ad restarts the round; skipped or failed results do nothing here.
            case ShowResult.Finished:
                instance.Restart();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;

        }
    }
}
