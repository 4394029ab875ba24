using UnityEngine;

/// <summary>
/// An enemy that fires for the boss: its sprite and the ID of its pattern.
/// </summary>
public class Enemy : MonoBehaviour {

	public Sprite			enemySprite;
	public string			enemyPattern;
}
