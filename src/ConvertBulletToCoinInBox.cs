/*
 * Converts to coins only the active bullets inside a box centred on the player, using the same
 * coin settings as the full-field conversion. Enemies are left alone, and the action finishes
 * immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

[ActionCategory("PelreNix")]
public class ConvertBulletToCoinInBox : FsmStateAction
{



    public FsmFloat bombWidth;
    public FsmFloat bombHeight;

    Bullet[] bullets;
    Transform playerObject_tf;


    public override void OnEnter()
    {
        
        bullets = GameObject.FindObjectsOfType<Bullet>();
        playerObject_tf = DataManager.instance.playerObject.transform;

        foreach (Bullet b in bullets)
        {
            // bombWidth and bombHeight are half-extents. With width 2 and height 1, a bullet at
            // offset (1.5, 0.5) is converted, while one at (2.5, 0) is skipped. An offset exactly
            // equal to a bound still counts as inside.
            if (Mathf.Abs(playerObject_tf.position.x - b.transform.position.x) > bombWidth.Value || Mathf.Abs(playerObject_tf.position.y - b.transform.position.y) > bombHeight.Value) continue;
            b.GetComponent<SpriteRenderer>().sortingOrder = 0;
            b.GetComponent<SpriteRenderer>().sprite = DataManager.instance.coinSprite;
            b.GetComponent<Bullet>().bulletProperty = BULLET_PROPERTY.COIN;
            b.GetComponent<Bullet>().bulletSpeed = 0.05f;
            b.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
            b.gameObject.layer = 12;
            b.tag = "Coin";

        }

        
        Finish();
    }


}
