/*
 * When an enemy bullet leaves this object's 2D trigger, it is reparented to the pool, reset to
 * sorting order 0 and deactivated.
 */
using UnityEngine;

/* 총알이 화면 밖으로 튀어나가는 경우 */
public class DestroyByBoundary : MonoBehaviour {

	void OnTriggerExit2D(Collider2D other){
        if (other.tag.Contains("EnemyBullet"))
        {
			other.transform.SetParent(DataManager.instance.poolManager, false);	

			SpriteRenderer spriteRenderer = other.GetComponent<SpriteRenderer>();
			spriteRenderer.sortingOrder = 0;

			other.gameObject.SetActive(false);
		}
	}
}
