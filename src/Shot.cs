/// <summary>
/// The parameters for one firing pattern: angles are in the same turn units that Bullet uses.
/// </summary>
public class Shot {

	public SHOT_TYPE shotType;
	public SHOT_FIRE shotFire;

	/// <summary>
	/// shotBullet and shotEnemy are keys into other tables.
	/// </summary>
	public string shotBullet;		// PK
	public string shotEnemy;		//PK

	public float shotAngle;			// FireType이 NWAY, SPREAD, RADIAL, SUBRADIAL, OPPOPOSE일 시
	public float shotAngleRate;		// 기본 각도

	public float shotAngleRate1;		// RADIAL 1ASYMMETRIC : 왼쪽, 오른쪽
	public float angleRange;		// ASYMMETRIC 일 시 각도 범위

	public float shotSpeed;			// 속도

	public int shotCount;		// n줄 n발 형식

	public float interval;	// 단일 단환 간격

	public float bulletAngleRate;	// 단일 단환의 회전율

	public float bulletSpeedRate;	// 단일 단환의 가감속

	public float waveAngleRate; // 회전 속도

	public int cycle;		// 순회

	public float groupSpeed;		// 그룹 간 간격(속도)
	/// <summary>
	/// groupCount is the number of shots per group, and groupSpeed is the speed step between
	/// groups.
	/// </summary>
	public int groupCount;			// 그룹 간 간격(발수)
	public float groupAngle;		// 발사 각이 있는 그룹 간 간격(각도)
	public float groupInterval;		// 발사 각이 있는 그룹 간 간격(시간)

	public bool isTarget;			// 플레이어를 타겟으로 하는 여부
}
