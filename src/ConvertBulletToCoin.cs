/*
 * Turns every active bullet into a coin where it stands and clears the field. Each active Enemy is
 * moved under the pool parent and deactivated. Every Player-tagged object other than the main
 * player object is parented to the player and hidden. The whole change happens in OnEnter, which
 * then finishes at once.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

[ActionCategory("PelreNix")]
public class ConvertBulletToCoin : FsmStateAction
{


    Bullet[] bullets;
    Enemy[] enemys;
    GameObject[] finalActions;


    public override void OnEnter()
    {
        
        bullets = GameObject.FindObjectsOfType<Bullet>();
        enemys = GameObject.FindObjectsOfType<Enemy>();
        finalActions = GameObject.FindGameObjectsWithTag("Player");


        foreach (Bullet b in bullets)
        {
            // The bullet keeps its object. The sprite, property, speed 0.05, scale 0.3, layer 12
            // and "Coin" tag change together so it acts as a coin.
            b.GetComponent<SpriteRenderer>().sortingOrder = 0;
            b.GetComponent<SpriteRenderer>().sprite = DataManager.instance.coinSprite;
            b.GetComponent<Bullet>().bulletProperty = BULLET_PROPERTY.COIN;
            b.GetComponent<Bullet>().bulletSpeed = 0.05f;
            b.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
            b.gameObject.layer = 12;
            b.tag = "Coin";

        }
        foreach (Enemy e in enemys)
        {
            e.transform.SetParent(DataManager.instance.poolManager, false);
            e.gameObject.SetActive(false);
        }
        foreach (GameObject g in finalActions)
        {
            
            // The main player object also carries the Player tag. Without this skip it would be
            // parented under its own transform and deactivated.
            if (g == DataManager.instance.playerObject) continue;
            g.transform.SetParent(DataManager.instance.playerObject.transform, false);
            g.SetActive(false);
        }
        Finish();
    }


}
