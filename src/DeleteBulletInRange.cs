/*
 * Pools every active bullet within bombRange of the player, measured as 3D distance. Each one gets
 * the same tag, layer and sorting reset as the other clearing actions.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

[ActionCategory("PelreNix")]
public class DeleteBulletInRange : FsmStateAction
{


    public FsmFloat bombRange;

    Bullet[] bullets;

    public override void OnEnter()
    {


        bullets = GameObject.FindObjectsOfType<Bullet>();

        foreach (Bullet b in bullets)
        {
            if (b.gameObject == DataManager.instance.gameObject) continue;
            // A distance equal to bombRange still removes the bullet. With range 2, a bullet at
            // offset (1.2, 1.6, 0) is exactly 2 away and gets pooled.
            if (Vector3.Distance(DataManager.instance.playerObject.transform.position, b.transform.position) > bombRange.Value) continue;
            b.transform.SetParent(DataManager.instance.poolManager, false);
            b.tag = "EnemyBullet";
            b.gameObject.layer = 10;
            b.GetComponent<SpriteRenderer>().sortingOrder = 0;
            b.gameObject.SetActive(false);

        }
        Finish();

    }

}
