/// <summary>
/// A shop item: its name and description keys, the buffs it gives for one run, price, and locks.
/// </summary>
public class Item {

	public string			itemName;
	public string			itemDesc;

	public int				itemCount;
	public int				itemBomb;
	public int				priceGold;
	public int				priceCash;

	public float			itemCoin;
	public float			itemHitPoint;
	public float			itemTime;

	public bool				isUnlock;
	public bool				isGod;
}
