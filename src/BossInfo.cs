using UnityEngine;

/// <summary>
/// A boss: its image, first stage, name and description keys, shadow image, and lock.
/// </summary>
public class BossInfo {

	public Sprite			bossImage;

	public string			stageStart;
	public string			bossName;
	public string			bossDesc;
	public string			bossShadow;

	public bool				isUnlock;
}
