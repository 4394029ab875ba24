/*
 * Pools the active bullets in a vertical strip at or above the player, within bombWidth
 * horizontally. They get the same tag, layer and sorting reset as the other clearing actions.
 * Enemies are untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

[ActionCategory("PelreNix")]
public class DeleteBulletFront : FsmStateAction
{


    
    public FsmFloat bombWidth;

    Bullet[] bullets;
    Transform playerObject_tf;


    public override void OnEnter()
    {
        playerObject_tf = DataManager.instance.playerObject.transform;

        bullets = GameObject.FindObjectsOfType<Bullet>();

        foreach (Bullet b in bullets)
        {

            if (b.gameObject == DataManager.instance.gameObject) continue;
            // Take a player at (0,0) and width 1. A bullet at (0.5, 2) is removed, while bullets
            // at (0.5, -1) or (1.5, 2) are kept. A bullet level with the player is removed.
            if (Mathf.Abs(playerObject_tf.position.x - b.transform.position.x) > bombWidth.Value || playerObject_tf.position.y > b.transform.position.y) continue;
            b.transform.SetParent(DataManager.instance.poolManager, false);
            b.tag = "EnemyBullet";
            b.gameObject.layer = 10;
            b.GetComponent<SpriteRenderer>().sortingOrder = 0;
            b.gameObject.SetActive(false);

        }
        Finish();

    }

}
