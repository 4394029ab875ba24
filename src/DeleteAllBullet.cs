/*
 * Returns bullets to the pool. Each matched bullet is reparented under the pool manager, given the
 * EnemyBullet tag, layer 10 and sorting order 0, then deactivated. Every active Enemy is pooled
 * whatever the filter.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("PelreNix")]
public class DeleteAllBullet : FsmStateAction
{

    public FsmBool deleteAll = true;
    public BULLET_PROPERTY bulletProperty = BULLET_PROPERTY.GREEN;

    Bullet[] bullets;
    Enemy[] enemys;


    public override void OnEnter()
    {
        
        bullets = GameObject.FindObjectsOfType<Bullet>();
        enemys = GameObject.FindObjectsOfType<Enemy>();

        foreach (Bullet b in bullets)
        {
            // With deleteAll true, every bullet matches. Otherwise only bullets whose property
            // equals bulletProperty (GREEN by default) match.
            if (bulletProperty == b.bulletProperty || deleteAll.Value == true)
            {
                // A bullet on the DataManager's own object is never pooled.
                if (b.gameObject == DataManager.instance.gameObject) continue;
                b.transform.SetParent(DataManager.instance.poolManager, false);
                // The tag is reset here, so a bullet that was turned into a coin goes back to the
                // pool as an enemy bullet.
                b.tag = "EnemyBullet";
                b.gameObject.layer = 10;
                b.GetComponent<SpriteRenderer>().sortingOrder = 0;
                b.gameObject.SetActive(false);
            }

        }
        foreach(Enemy e in enemys)
        {
            e.transform.SetParent(DataManager.instance.poolManager, false);
            e.gameObject.SetActive(false);
        }
        Finish();

    }

}
