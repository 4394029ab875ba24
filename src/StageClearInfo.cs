using System;
using System.Collections.Generic;

[Serializable]
public class StageClearInfo {

    /* 현재 착용중인 드레스 */
    public string dressID;
    /* 스테이지 클리어 횟수 */
    public int clearCount;
    /* 스테이지 클리어에 따른 보상 */
    public int clearGold;

    /// <summary>
    /// Starts at infinity so the first clear time recorded always compares as better.
    /// </summary>
    public float bestClearTime = float.PositiveInfinity;
    public Dictionary<string, int> clearedFA = new Dictionary<string,int>();
    public Dictionary<string, int> clearedBomb = new Dictionary<string, int>();
}
