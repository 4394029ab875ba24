using UnityEngine;

/// <summary>
/// A bomb: its icon, name and description keys, effect time, charge times, count, price, and locks.
/// </summary>
public class Bomb {

	public Sprite			bombImage;

	public string			name;
	public string			desc;

	public BOMB_TYPE		bombType;

	public float			bombTime;
	public float			timeCharge;
	public float			timeChargeInc;

	public int				timeCount;
	public int				stageUnlock;
	public int				priceGold;
	public int				priceCash;

	public bool				isUnlock;
	public bool				isGod;
}
