/*
 * Moves a pooled bullet each frame from a speed and an angle measured in turns, and tests its
 * distance to the player. Ordinary bullets send DEAD to the player's FSM on contact and return to
 * the pool once they leave the play area. Coin bullets home on the player, add coins when touched,
 * and are restored from the bullet table before pooling. x and y are seeded in OnEnable and
 * written to the transform every frame.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	const float PI = 3.1415926535897932f;

	public BULLET_PROPERTY bulletProperty;

	public Sprite bulletImage;		// 스프라이트 이미지
	public string bulletID;			// 00000-00000
	public float bulletSpeed;		// 단일 탄환 속도
	public float bulletAngle;		// 단일 탄환 최초 각도
	public float bulletAngleRate;		// 단일 탄환 각도 변화
	public float bulletSpeedRate;		// 단일 탄환 속도 변화

	public float bulletSizeX;		// 탄환 크기
	public float bulletSizeY;

	public float x;				// 탄환 좌표
	public float y;

	float rad;				// cos, sin용 라디안

	Vector3 direction;			// 조준탄의 목표 방향
	Vector3 targetPosition;			// 조준탄의 목표 좌표

	SpriteRenderer spriteRenderer;		// 탄환 이미지

	Transform playerTransform;		// Player 위치 저장용
	PlayMakerFSM playerFSM;			// Player 충돌 이벤트용

	float frameSync;

	void OnEnable(){
		// playerTransform is only assigned here, and IsHit and GetMyShipAngle read it every frame,
		// so a player object should exist when the bullet is enabled.
		if(DataManager.instance.playerObject != null){
			playerTransform = DataManager.instance.playerObject.transform;
			playerFSM = playerTransform.GetComponent<PlayMakerFSM>();
		}
		
		spriteRenderer = GetComponent<SpriteRenderer>();

		// From here on x and y drive the transform, so the bullet must be positioned before it is
		// activated.
		x = transform.position.x;
		y = transform.position.y;
	}

	void Update () {
		// The angle is in turns, so 0.25 gives 0.25 × 2π = π/2 radians and the bullet moves
		// straight up along +y.
		rad = bulletAngle * PI * 2f;

		// Movement is scaled to a 60 fps step: at 30 fps unscaledDeltaTime is about 0.033,
		// frameSync is about 2, and each Update moves twice as far; timeScale then slows or stops
		// it.
		frameSync = 60f * Time.unscaledDeltaTime;
		x += bulletSpeed * Mathf.Cos (rad) * Time.timeScale * frameSync;
		y += bulletSpeed * Mathf.Sin (rad) * Time.timeScale * frameSync;

		bulletAngle += bulletAngleRate * Time.timeScale;

		bulletSpeed += bulletSpeedRate * Time.timeScale;

		transform.position = new Vector2 (x, y);
		// Mathf.Rad2Deg converts radians to degrees so the sprite faces its direction of travel.
		transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y, rad * Mathf.Rad2Deg);

		if(bulletProperty.Equals(BULLET_PROPERTY.COIN)){
			// Coins re-aim at the player on every frame and use a wider hit threshold of 1.5
			// instead of the default 0.3.
			bulletAngle = GetMyShipAngle(x,y);

			if (IsHit(1.5f)) {
				DataManager.instance.currentCoinInStage += DataManager.instance.currentCoinPerChip;
				DataManager.instance.currentCoinText.text = DataManager.instance.currentCoinInStage.ToString();
				
				SoundManager.instance.Play("coin");
				
				transform.SetParent (DataManager.instance.poolManager, false);
				
                gameObject.layer = 10;
				// The sprite and property come back from the bullet table entry for bulletID, so
				// the pooled object can be reused as an ordinary bullet.
				spriteRenderer.sprite = DataManager.instance.bullet[bulletID].bulletImage;
				bulletProperty = DataManager.instance.bullet[bulletID].bulletProperty;

				spriteRenderer.sortingOrder = 0;

				gameObject.SetActive(false);
			}
		}else{
			if (IsHit ()) {
				// A hit is ignored while the player is invincible or when this bullet's property
				// equals ignoreBulletProperty.
				if (!DataManager.instance.isPlayerInvincible && DataManager.instance.ignoreBulletProperty != bulletProperty) {
					playerFSM.Fsm.Event("DEAD");
				}
			}
			// A bullet is pooled when x leaves -2..2 or y leaves -2..3.
			if (transform.position.x > 2f || transform.position.x < -2f ||
			    transform.position.y < -2f || transform.position.y > 3f) {
				transform.SetParent (DataManager.instance.poolManager, false);

				spriteRenderer.sortingOrder = 0;

				gameObject.SetActive (false);
			}
		}
	}

	public float GetMyShipAngle(float x, float y){
		// Atan2 returns radians in -π..π, and dividing by 2π turns that into -0.5..0.5 turns; a
		// player straight above gives 0.25.
		return Mathf.Atan2(playerTransform.position.y - y, playerTransform.transform.position.x - x) / PI / 2f;
	}

	float distanceX;
	float distanceY;
	float hit;
	public bool IsHit(float threshold = 0.3f){
		distanceX = playerTransform.transform.position.x - transform.position.x;
		distanceY = playerTransform.transform.position.y - transform.position.y;
		// The radius grows with the smaller scale axis. The test below is squared distance < hit²
		// / 2, so the effective radius is hit / √2. With distanceOfPlayerDeath 0.1, scale 1 and
		// threshold 0.3, hit is 0.4 and the radius is about 0.28.
		hit = DataManager.instance.distanceOfPlayerDeath + (transform.localScale.x > transform.localScale.y ? transform.localScale.y : transform.localScale.x) * threshold;

		if(distanceX * distanceX + distanceY * distanceY < hit * hit * 0.5f){
			return true;
		}
		return false;
	}
		
}
