using UnityEngine;

/// <summary>
/// A final action (FA): its icon, prefabs, name and description keys, cooldown, price, and locks.
/// </summary>
public class FinalAction {

	public Sprite			faImage;
	public GameObject		faPrefab;
	public GameObject		faDamagedPrefab;

	public string			faName;
	public string			faDesc;

	public FA_TYPE			faType;

	public float			coolTime;

	public int				stageUnlock;
	public int				priceGold;
	public int				priceCash;

	public bool				isUnlock;
	public bool				isGod;
}
