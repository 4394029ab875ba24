using UnityEngine;
using System;
using SimpleJSON;

[Serializable]
public class PlayerInfo {

    /* 구글, TestFlight 등에서 지급되는 회원고유번호. 최초 1회만 기록 */
    public string userID;
    /* 유저 닉네임 */
    public string userName;

    public bool enableBGM = true;
    public bool enableSE = true;
    /// <summary>
    /// The default target frame rate; Bullet scales its movement to a 60 fps baseline, so it stays
    /// correct at this rate.
    /// </summary>
    public int targetFramerate = 100;

    public int userGold;
    /// <summary>
    /// userBomb and userFA hold the ID of the equipped item, used as a key in DataManager.bomb and
    /// DataManager.finalAction.
    /// </summary>
    public string userBomb;
    public string userFA;

    public int panelPosition;
    public int buttonPosition;

    public float totalPlaytime;
}
