/*
 * Loads the game's fixed data tables from CSV text assets under Resources into ID-keyed
 * dictionaries during Awake. It also holds the state of the current run and the player's save
 * document. Awake loads the sprite sheets first, because the bullet, enemy, final-action and bomb
 * loaders match sprites by name, and it loads patterns before stages because each stage row looks
 * up pattern IDs. Each loader reads row 0 as column names and turns every later row into one
 * record keyed by its ID column. Save data lives in saveJSON: the Set methods write sections into
 * it, the Get methods read those sections back into fields and dictionaries, and SaveMergedJSON
 * persists it. ResetPlayerEquip, CalculateBuff and CalculateCoinsInStage set up, apply and settle
 * the counters of each run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ideafixxxer.CsvParser;
using Fungus;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.IO;
using System.Text;
using UnityEngine.SocialPlatforms.GameCenter;

/// <summary>
/// Keeps the parsed tables and the mutable run and save state in one component, so everything that
/// reads game data or writes progress goes through the same instance.
/// </summary>
public class DataManager : MonoBehaviour
{
    public GameInfo gameInfo;
    public PlayerInfo playerInfo;

    /// <summary>
    /// Cached result of the instance getter. Unity's overloaded bool test treats a destroyed
    /// component as false, so after the object is destroyed the getter searches again instead of
    /// returning the dead reference.
    /// </summary>
    private static DataManager _instance;
    // Time.realtimeSinceStartup at the last SetPlayerDataToJson; static, as a reloaded scene keeps
    // the run's time.
    private static float playtimeSavedAt;
    /// <summary>
    /// Returns the cached component, else the first DataManager found in the loaded scenes, else a
    /// new GameObject with one added. AddComponent on an active object runs Awake at once, so a
    /// manager created here has already loaded every CSV table when the getter returns.
    /// </summary>
    public static DataManager instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(DataManager)) as DataManager;

                if (!_instance)
                {
                    GameObject dataManager = new GameObject("DataManager");
                    _instance = dataManager.AddComponent<DataManager>();
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Alias for playerInfo.userGold with no storage of its own, so writing totalCoin changes the
    /// gold that SetPlayerDataToJson saves. It needs playerInfo, which Awake creates.
    /// </summary>
    [HideInInspector]
    public int totalCoin
    {
        get { return playerInfo.userGold; }
        set { playerInfo.userGold = value; }
    }

    /// <summary>
    /// Folder paths relative to a Resources folder; the loaders append an asset name to them.
    /// BOSS_INFO_PATH, ENEMY_IMAGE_PATH and DRESS_INGAME_IMAGE_PATH point at the same folder.
    /// </summary>
    [HideInInspector]
    public readonly string CSV_FILE_PATH = "CSV/";
    [HideInInspector]
    public readonly string BOSS_INFO_PATH = "Images/Enemy/";
    [HideInInspector]
    public readonly string ENEMY_IMAGE_PATH = "Images/Enemy/";
    [HideInInspector]
    public readonly string FINAL_ACTION_PREFAB_PATH = "Prefabs/FA/";
    [HideInInspector]
    public readonly string FINAL_ACTION_DAMAGE_PREFAB_PATH = "Prefabs/Dead/";
    [HideInInspector]
    public readonly string BULLET_IMAGE_PATH = "Images/Bullet/";
    [HideInInspector]
    public readonly string DRESS_IMAGE_PATH = "Images/Illust/";
    [HideInInspector]
    public readonly string DRESS_INGAME_IMAGE_PATH = "Images/Enemy/";
    [HideInInspector]
    public readonly string BUTTON_IMAGE_PATH = "Images/Buttons/";
    [HideInInspector]
    public readonly string COIN_IMAGE_PATH = "Images/Bullet/coin";
    [HideInInspector]
    public readonly string STAGE_IMAGE_PATH = "Images/Background/";

    /// <summary>
    /// Set back to zero by ResetPlayerEquip at the start of each run.
    /// </summary>
    [HideInInspector]
    public int firedBulletCount = 0;

    /// <summary>
    /// poolManager and backKeyManager are looked up by child name in Awake only when the Inspector
    /// left them empty.
    /// </summary>
    [HideInInspector]
    public Transform poolManager;
    [HideInInspector]
    public Transform backKeyManager;
    public Transform shootingScene;
    /// <summary>
    /// playerObject and bossObject are found by tag in Awake when unset; both stay null if no
    /// object carries the tag at that moment.
    /// </summary>
    [HideInInspector]
    public GameObject playerObject;
    [HideInInspector]
    public GameObject bossObject;
    public GameObject bulletPrefab;
    public GameObject enemyPrefab;

    [HideInInspector]
    public Sprite coinSprite;
    /// <summary>
    /// Sub-sprites of the sliced sheets loaded in Awake. The bullet, enemy, final-action and bomb
    /// loaders search these arrays by sprite name, so Awake fills them before it parses any table.
    /// </summary>
    [HideInInspector]
    public Sprite[] bullets;
    [HideInInspector]
    public Sprite[] enemys;
    [HideInInspector]
    public Sprite[] buttons;
	public Text currentCoinText;

	public Localization localization;

    /// <summary>
    /// Awake reads stageInfo[currentStageID], so this default must be a stageID row of the
    /// StageInfo table, or Awake throws KeyNotFoundException.
    /// </summary>
    public string currentStageID = "stage001_001";
    /// <summary>
    /// Overwritten at the end of Awake with the boss resolved from the current stage, so the value
    /// set here and in the Inspector only matters if Awake fails before that step.
    /// </summary>
    public string currentBossID = "boss001";

    // csv table
    TextAsset tempTextAsset;
    /// <summary>
    /// Jagged array of rows as returned by GetTableFromCSV; rows can differ in length, which is why
    /// each loader bounds its column loop by the row's own length.
    /// </summary>
    string[][] csvTable;

    /// <summary>
    /// Text tables keyed by their ID column. Every loader uses Dictionary.Add, so a duplicate ID in
    /// a CSV, or running a loader a second time without clearing its dictionary, throws
    /// ArgumentException.
    /// </summary>
    public Dictionary<string, Names> names = new Dictionary<string, Names>();
    public Dictionary<string, Descriptions> descriptions = new Dictionary<string, Descriptions>();
    public Dictionary<string, Terms> terms = new Dictionary<string, Terms>();

    /// <summary>
    /// Gameplay tables keyed by each row's ID column. stageInfo holds references to the same
    /// Pattern objects stored in patterns, so a change to a pattern also shows through every stage
    /// that uses it.
    /// </summary>
    public Dictionary<string, Pattern> patterns = new Dictionary<string, Pattern>();
    public Dictionary<string, Bullet> bullet = new Dictionary<string, Bullet>();
    public Dictionary<string, Enemy> enemy = new Dictionary<string, Enemy>();
    public Dictionary<string, Shot> shot = new Dictionary<string, Shot>();
    public Dictionary<string, Move> move = new Dictionary<string, Move>();
    public Dictionary<string, FinalAction> finalAction = new Dictionary<string, FinalAction>();
    public Dictionary<string, Bomb> bomb = new Dictionary<string, Bomb>();
    public Dictionary<string, Dress> dress = new Dictionary<string, Dress>();
    public Dictionary<string, Item> item = new Dictionary<string, Item>();
    public Dictionary<string, BossInfo> bossInfo = new Dictionary<string, BossInfo>();
    public Dictionary<string, StageInfo> stageInfo = new Dictionary<string, StageInfo>();
    /// <summary>
    /// Number of failed attempts per stage ID; SetFailedStage increments it and GetFailedStage
    /// replaces it from the save.
    /// </summary>
    public Dictionary<string, int> failedStage = new Dictionary<string, int>();
    /// <summary>
    /// Per-stage clear records keyed by stage ID; SetClearedStage updates them and GetClearedStage
    /// merges saved values into them.
    /// </summary>
    public Dictionary<string, StageClearInfo> stageClearInfo = new Dictionary<string, StageClearInfo>();

    /// <summary>
    /// IDs of the items held for the next run. CalculateBuff applies and then empties this list,
    /// and ResetPlayerEquip also empties it.
    /// </summary>
    public List<string> userItem = new List<string>();

    // GameInfo
    public int costForContinue = 300;
    /// <summary>
    /// Lives; CalculateBuff adds each held item's itemCount to it.
    /// </summary>
    public int live = 1;

    public float totalClearTime;
    /// <summary>
    /// Starts at positive infinity. SetClearedStage copies it as the best time on a stage's first
    /// clear and keeps the lower value after that, so callers set it to the run's time before
    /// calling.
    /// </summary>
    public float currentClearTime = float.PositiveInfinity;

    [HideInInspector]
    public int currentCoinInStage;
    [HideInInspector]
    public int currentCoinPerChip = 1;
    [HideInInspector]
    public int lastCoinInStage;

    [HideInInspector]
    public bool isPlayerInvincible;
    public bool makePlayerInvinsible;

    /// <summary>
    /// Starts at 0.05 and is reset to it by ResetPlayerEquip; CalculateBuff multiplies it by each
    /// item's itemHitPoint.
    /// </summary>
    public float distanceOfPlayerDeath = 0.05f;

    [HideInInspector]
    public int clearedStageCount;

    [HideInInspector]
    public BULLET_PROPERTY ignoreBulletProperty = BULLET_PROPERTY.NONE;

    [HideInInspector]
    public bool isGuestPlay;
    public bool isGodVersion;

    /// <summary>
    /// The whole save document. Its sections are playerInfo, clearedStage, failedStage, userItem
    /// and unlockedItem. The Set methods, GetUnlockedItem and SaveMergedJSON dereference it without
    /// a null check, so it must be assigned, for example by MakeNewPlayer, before they run.
    /// </summary>
    public JSONObject saveJSON;

    /// <summary>
    /// bombIDs and faIDs collect the IDs in CSV row order as the bomb and final-action tables load;
    /// they are never cleared, so loading a table twice would repeat them.
    /// </summary>
    List<string> bombIDs = new List<string>();
    int currentBombNumber;
    List<string> faIDs = new List<string>();
    int currentFANumber;

    /// <summary>
    /// Order matters here: the sprite arrays come before the tables that match sprites by name,
    /// localization comes before the GameInfo loader that sets the language, patterns come before
    /// stages, and dress and stages come before the boss lookup on the last line.
    /// </summary>
    void Awake()
    {
        if (poolManager == null)
        {
            // Transform.FindChild searches only direct children by exact name and returns null if
            // none matches.
            poolManager = transform.FindChild("PoolManager");
        }

        if (backKeyManager == null)
        {
            backKeyManager = transform.FindChild("BackKeyManager");
        }

        if (playerObject == null)
        {
            playerObject = GameObject.FindGameObjectWithTag("Player");
        }

        if (bossObject == null)
        {
            bossObject = GameObject.FindGameObjectWithTag("Boss");
        }
		// The GameInfo loader calls localization.SetActiveLanguage, so this lookup has to happen
		// before that loader runs.
		if (localization == null)
		{
			localization = Object.FindObjectOfType<Localization>();
		}

        // Resources.LoadAll on a sliced texture returns its sub-sprites. If more than one sprite
        // is named coin, the last one found is kept as coinSprite.
        bullets = Resources.LoadAll<Sprite>(BULLET_IMAGE_PATH + "bullets");
        for (int i = 0; i < bullets.Length; i++)
        {
            if (bullets[i].name == "coin")
            {
                coinSprite = bullets[i];
            }
        }
        enemys = Resources.LoadAll<Sprite>(ENEMY_IMAGE_PATH + "enemies");
        buttons = Resources.LoadAll<Sprite>(BUTTON_IMAGE_PATH + "icons");

        // GameInfo is attached as a component of this object, while PlayerInfo is a plain object
        // that the save methods fill later.
        gameInfo = gameObject.AddComponent<GameInfo>();
        playerInfo = new PlayerInfo();
        
        GetGameInfoFromCSV();

        GetNamesFromCSV();
        GetDescriptionsFromCSV();
        GetTermsFromCSV();

        // The final-action and bomb loaders take their icons from buttons, loaded just above.
        GetFinalActionFromCSV();
        GetBombFromCSV();

        // Move has to load before Patterns only if Pattern uses it, but Patterns must load before
        // StageInfo, because each stage row looks up its pattern IDs in patterns.
        GetBulletFromCSV();
        GetMoveFromCSV();
        GetPatternsFromCSV();
        GetEnemyFromCSV();
        GetShotFromCSV();

        GetBossInfoFromCSV();

        GetDressFromCSV();

        GetStageInfoFromCSV();
        GetItemFromCSV();

        // The stage's stageBoss is used as a dress ID, and that dress's dressBoss becomes the boss
        // ID. For example, a stageBoss of D gives dress[D].dressBoss. A missing stage or dress
        // throws KeyNotFoundException.
        currentBossID = dress[stageInfo[currentStageID].stageBoss].dressBoss;
    }

    /// <summary>
    /// Every data row writes the same gameInfo fields, so with several rows the last row's values
    /// win. The cell under the language column is never read: the language comes from
    /// Application.systemLanguage, and it is set once for each data row.
    /// </summary>
    public void GetGameInfoFromCSV()
    {
        tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "GameInfo");
        csvTable = GetTableFromCSV(tempTextAsset);

        string[] firstLine = csvTable[0];

        // Row 0 is the header row, so the data rows start at 1. Numeric cells go through int.Parse
        // or float.Parse and throw FormatException if they are blank or not numbers.
        for (int i = 1; i < csvTable.Length; i++)
        {
            for (int j = 0; j < csvTable[i].Length; j++)
            {
                switch (firstLine[j])
                {
                    case "gameVersion":
                        gameInfo.gameVersion = csvTable[i][j];
                        break;
                    case "dataVersion":
                        gameInfo.dataVersion = csvTable[i][j];
                        break;
                    case "maxCoins":
                        gameInfo.maxCoins = int.Parse(csvTable[i][j]);
                        break;
                    case "maxDress":
                        gameInfo.maxDress = int.Parse(csvTable[i][j]);
                        break;
                    case "defaultHit":
                        gameInfo.defaultHit = float.Parse(csvTable[i][j]);
                        break;
                    case "frameRate":
                        gameInfo.frameRate = int.Parse(csvTable[i][j]);
                        break;
                    case "language":
                        // Korean selects KR, Japanese selects JP, and English or any other system
                        // language selects EN.
                        if (Application.systemLanguage.Equals(SystemLanguage.Korean))
                        {
                            gameInfo.language = LANGUAGE.KOREAN;
                            localization.SetActiveLanguage("KR", true);
                        }
                        else if (Application.systemLanguage.Equals(SystemLanguage.Japanese))
                        {
                            gameInfo.language = LANGUAGE.JAPANESE;
                            localization.SetActiveLanguage("JP", true);
                        }
                        else if (Application.systemLanguage.Equals(SystemLanguage.English))
                        {
                            gameInfo.language = LANGUAGE.ENGLISH;
                            localization.SetActiveLanguage("EN", true);
                        }
                        else
                        {
                            gameInfo.language = LANGUAGE.ENGLISH;
                            localization.SetActiveLanguage("EN", true);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Each row becomes one BossInfo keyed by the bossID cell, and the same ID names the sprite
    /// loaded from BOSS_INFO_PATH, which is null when no asset has that name.
    /// </summary>
    public void GetBossInfoFromCSV()
    {
        tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "BossInfo");
        csvTable = GetTableFromCSV(tempTextAsset);

        string[] firstLine = csvTable[0];
        BossInfo bossInfoTemp;
        // Declared outside the row loop, so a row that is too short to reach the bossID column
        // reuses the previous row's ID, and the Add below then throws on the duplicate key.
        string bossNum = string.Empty;

        for (int i = 1; i < csvTable.Length; i++)
        {
            bossInfoTemp = new BossInfo();
            for (int j = 0; j < csvTable[i].Length; j++)
            {
                switch (firstLine[j])
                {
                    case "bossID":
                        bossNum = csvTable[i][j];
                        bossInfoTemp.bossImage = Resources.Load(BOSS_INFO_PATH + csvTable[i][j]) as Sprite;
                        break;
                    case "stageStart":
                        bossInfoTemp.stageStart = csvTable[i][j];
                        break;
                    case "bossName":
                        bossInfoTemp.bossName = csvTable[i][j];
                        break;
                    case "bossDesc":
                        bossInfoTemp.bossDesc = csvTable[i][j];
                        break;
                    case "bossShadow":
                        bossInfoTemp.bossShadow = csvTable[i][j];
                        break;
                    case "isUnlock":
                        // Only the exact text 1 unlocks. A blank cell, 0, true or 1 with a space
                        // around it all give false.
                        if (csvTable[i][j] == string.Empty || csvTable[i][j] != "1")
                        {
                            bossInfoTemp.isUnlock = false;
                        }
                        else
                        {
                            bossInfoTemp.isUnlock = true;
                        }
                        break;
                }
            }
            bossInfo.Add(bossNum, bossInfoTemp);
            bossInfoTemp = null;
        }
    }

    /// <summary>
    /// Column 0 is skipped, since j starts at 1. The first empty cell ends the row, so no column
    /// after a gap is read. Cells under headers that start with wholeShot, wholeMove and wholeTime
    /// are appended left to right. For example, the cells s1, m1 and 2.5 give patternShot [s1],
    /// patternMove [m1] and patternTime [2.5]. The three lists can end up with different lengths.
    /// </summary>
    public void GetPatternsFromCSV()
    {
        tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "Patterns");
        csvTable = GetTableFromCSV(tempTextAsset);

        string[] firstLine = csvTable[0];
        Pattern pattern;
        string patternID = string.Empty;

        for (int i = 1; i < csvTable.Length; i++)
        {
            pattern = new Pattern();
            pattern.patternMove = new List<string>();
            pattern.patternShot = new List<string>();
            pattern.patternTime = new List<float>();
            for (int j = 1; j < csvTable[i].Length; j++)
            {
                // Unlike the other loaders, which skip a blank cell with continue, this one stops
                // reading the row at the first blank cell.
                if (csvTable[i][j].Length == 0)
                {
                    break;
                }
                if (firstLine[j] == "patternID")
                {
                    patternID = csvTable[i][j];
                }
                else if (firstLine[j].StartsWith("wholeShot"))
                {
                    pattern.patternShot.Add(csvTable[i][j]);
                }
                else if (firstLine[j].StartsWith("wholeMove"))
                {
                    pattern.patternMove.Add(csvTable[i][j]);
                }
                else if (firstLine[j].StartsWith("wholeTime"))
                {
                    // A wholeTime cell that is not a number makes float.Parse throw
                    // FormatException, which stops the whole load.
                    pattern.patternTime.Add(float.Parse(csvTable[i][j]));
                }
            }
            patterns.Add(patternID, pattern);
            pattern = null;
        }
    }

    /// <summary>
    /// Bullet is a component, so each record is created with AddComponent on this object rather
    /// than with new. Column 0 is skipped and blank cells are skipped, which leaves those fields at
    /// their defaults.
    /// </summary>
    public void GetBulletFromCSV()
    {
        tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "Bullet");
        csvTable = GetTableFromCSV(tempTextAsset);

        string[] firstLine = csvTable[0];
        string bulletID = string.Empty;

        for (int i = 1; i < csvTable.Length; i++)
        {
            Bullet bulletTemp = gameObject.AddComponent<Bullet>();

            for (int j = 1; j < csvTable[i].Length; j++)
            {
                if (csvTable[i][j].Length == 0)
                {
                    continue;
                }
                switch (firstLine[j])
                {
                    case "bulletID":
                        bulletID = csvTable[i][j];
                        bulletTemp.bulletID = bulletID;
                        break;
                    case "bulletImage":
                        // Scans every sliced bullet sprite; the last one whose name equals the
                        // cell is kept, and bulletImage stays null when no sprite matches.
                        foreach (Sprite temp in bullets)
                        {
                            if (temp.name == csvTable[i][j])
                            {
                                bulletTemp.bulletImage = temp;
                            }
                        }
                        break;
                    case "bulletSizeX":
                        bulletTemp.bulletSizeX = float.Parse(csvTable[i][j]);
                        break;
                    case "bulletSizeY":
                        bulletTemp.bulletSizeY = float.Parse(csvTable[i][j]);
                        break;
                    case "bulletProperty":
                        // Matching is exact and case-sensitive: RED, BLUE and GREEN map to their
                        // values, and any other text, including red, maps to OTHER. A blank cell
                        // is skipped earlier, so the field keeps its default.
                        if (csvTable[i][j] == "RED")
                        {
                            bulletTemp.bulletProperty = BULLET_PROPERTY.RED;
                        }
                        else if (csvTable[i][j] == "BLUE")
                        {
                            bulletTemp.bulletProperty = BULLET_PROPERTY.BLUE;
                        }
                        else if (csvTable[i][j] == "GREEN")
                        {
                            bulletTemp.bulletProperty = BULLET_PROPERTY.GREEN;
                        }
                        else
                        {
                            bulletTemp.bulletProperty = BULLET_PROPERTY.OTHER;
                        }
                        break;
                }
            }
            bullet.Add(bulletID, bulletTemp);
            // The component only serves as a data holder. Destroy detaches it from this GameObject
            // at the end of the frame, while the dictionary keeps the managed reference and its
            // field values. Unity's null test on that reference returns true once the component is
            // destroyed.
            Destroy(bulletTemp);
        }
    }

    /// <summary>
    /// Like the bullet loader, each record is a component added and then destroyed, but here column
    /// 0 is read and blank cells are not skipped. An enemyImage with no matching sprite leaves
    /// enemySprite unset.
    /// </summary>
    public void GetEnemyFromCSV()
    {
        tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "Enemy");
        csvTable = GetTableFromCSV(tempTextAsset);

        string[] firstLine = csvTable[0];
        Enemy enemyTemp;
        string enemyID = string.Empty;

        for (int i = 1; i < csvTable.Length; i++)
        {
            enemyTemp = gameObject.AddComponent<Enemy>();

            for (int j = 0; j < csvTable[i].Length; j++)
            {
                switch (firstLine[j])
                {
                    case "enemyID":
                        enemyID = csvTable[i][j];
                        break;
                    case "enemyImage":
                        foreach (Sprite temp in enemys)
                        {
                            if (temp.name == csvTable[i][j])
                            {
                                enemyTemp.enemySprite = temp;
                            }
                        }
                        break;
                    case "enemyPattern":
                        enemyTemp.enemyPattern = csvTable[i][j];
                        break;
                }
            }
            enemy.Add(enemyID, enemyTemp);
            Destroy(enemyTemp);
        }
    }

    /// <summary>
    /// Column 0 is read. Blank cells are skipped except under shotType, and a blank or unknown
    /// shotType matches no branch, so the field keeps its default value.
    /// </summary>
    public void GetShotFromCSV()
    {
        tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "Shot");
        csvTable = GetTableFromCSV(tempTextAsset);

        string[] firstLine = csvTable[0];
        string shotID = string.Empty;

        for (int i = 1; i < csvTable.Length; i++)
        {
            Shot shotTemp = new Shot();

            for (int j = 0; j < csvTable[i].Length; j++)
            {
                if (csvTable[i][j].Length == 0 && firstLine[j] != "shotType")
                {
                    continue;
                }
                switch (firstLine[j])
                {
                    case "shotID":
                        shotID = csvTable[i][j];
                        break;
                    case "shotType":
                        // Each keyword is accepted only as all capitals or as the listed lowercase
                        // text; mixed case such as Spiral matches no branch.
                        if (csvTable[i][j] == "NOSHOT" || csvTable[i][j] == "noshot")
                        {
                            shotTemp.shotType = SHOT_TYPE.NOSHOT;
                        }
                        else if (csvTable[i][j] == "DIRECTIONAL" || csvTable[i][j] == "directional")
                        {
                            shotTemp.shotType = SHOT_TYPE.DIRECTIONAL;
                        }
                        else if (csvTable[i][j] == "SPIRAL" || csvTable[i][j] == "spiral")
                        {
                            shotTemp.shotType = SHOT_TYPE.SPIRAL;
                        }
                        else if (csvTable[i][j] == "MULTIPLESPIRAL" || csvTable[i][j] == "multiplespiral")
                        {
                            shotTemp.shotType = SHOT_TYPE.MULTIPLESPIRAL;
                        }
                        else if (csvTable[i][j] == "INTERVALMULTIPLESPIRAL" || csvTable[i][j] == "invervalmultiplespiral")
                        {
                            shotTemp.shotType = SHOT_TYPE.INTERVALMULTIPLESPIRAL;
                        }
                        else if (csvTable[i][j] == "BIDIRECTIONALSPIRAL" || csvTable[i][j] == "bidirectionalspiral")
                        {
                            shotTemp.shotType = SHOT_TYPE.BIDIRECTIONALSPIRAL;
                        }
                        else if (csvTable[i][j] == "NWAY" || csvTable[i][j] == "nway")
                        {
                            shotTemp.shotType = SHOT_TYPE.NWAY;
                        }
                        else if (csvTable[i][j] == "RANDOMNWAY" || csvTable[i][j] == "randomnway")
                        {
                            shotTemp.shotType = SHOT_TYPE.RANDOMNWAY;
                        }
                        else if (csvTable[i][j] == "ROLLINGNWAY" || csvTable[i][j] == "rollingnway")
                        {
                            shotTemp.shotType = SHOT_TYPE.ROLLINGNWAY;
                        }
                        else if (csvTable[i][j] == "WAVINGNWAY" || csvTable[i][j] == "wavingnway")
                        {
                            shotTemp.shotType = SHOT_TYPE.WAVINGNWAY;
                        }
                        else if (csvTable[i][j] == "SPREAD" || csvTable[i][j] == "spread")
                        {
                            shotTemp.shotType = SHOT_TYPE.SPREAD;
                        }
                        else if (csvTable[i][j] == "OVERTAKING" || csvTable[i][j] == "overtaking")
                        {
                            shotTemp.shotType = SHOT_TYPE.OVERTAKING;
                        }
                        break;
                    case "shotFire":
                        // Only BULLET or ENEMY, in capitals or in lowercase, are recognized;
                        // anything else leaves shotFire at its default.
                        if (csvTable[i][j] == "BULLET" || csvTable[i][j] == "bullet")
                        {
                            shotTemp.shotFire = SHOT_FIRE.BULLET;
                        }
                        else if (csvTable[i][j] == "ENEMY" || csvTable[i][j] == "enemy")
                        {
                            shotTemp.shotFire = SHOT_FIRE.ENEMY;
                        }
                        break;
                    case "shotBullet":
                        shotTemp.shotBullet = csvTable[i][j];
                        break;
                    case "shotEnemy":
                        shotTemp.shotEnemy = csvTable[i][j];
                        break;
                    case "shotAngle":
                        shotTemp.shotAngle = float.Parse(csvTable[i][j]);
                        break;
                    case "shotAngleRate":
                        shotTemp.shotAngleRate = float.Parse(csvTable[i][j]);
                        break;
                    case "shotAngleRate1":
                        shotTemp.shotAngleRate1 = float.Parse(csvTable[i][j]);
                        break;
                    case "angleRange":
                        shotTemp.angleRange = float.Parse(csvTable[i][j]);
                        break;
                    case "shotSpeed":
                        shotTemp.shotSpeed = float.Parse(csvTable[i][j]);
                        break;
                    case "shotCount":
                        shotTemp.shotCount = int.Parse(csvTable[i][j]);
                        break;
                    case "interval":
                        shotTemp.interval = float.Parse(csvTable[i][j]);
                        break;
                    case "bulletAngleRate":
                        shotTemp.bulletAngleRate = float.Parse(csvTable[i][j]);
                        break;
                    case "bulletSpeedRate":
                        shotTemp.bulletSpeedRate = float.Parse(csvTable[i][j]);
                        break;
                    case "waveAngleRate":
                        shotTemp.waveAngleRate = float.Parse(csvTable[i][j]);
                        break;
                    case "cycle":
                        shotTemp.cycle = int.Parse(csvTable[i][j]);
                        break;
                    case "groupSpeed":
                        shotTemp.groupSpeed = float.Parse(csvTable[i][j]);
                        break;
                    case "groupCount":
                        shotTemp.groupCount = int.Parse(csvTable[i][j]);
                        break;
                    case "groupAngle":
                        shotTemp.groupAngle = float.Parse(csvTable[i][j]);
                        break;
                    case "groupInterval":
                        shotTemp.groupInterval = float.Parse(csvTable[i][j]);
                        break;
                    case "isTarget":
                        // TRUE or true gives true, and any other non-blank text gives false. A
                        // blank cell never reaches this case, so it keeps the default.
                        if (csvTable[i][j] == "TRUE" || csvTable[i][j] == "true")
                        {
                            shotTemp.isTarget = true;
                        }
                        else
                        {
                            shotTemp.isTarget = false;
                        }
                        break;
                }
            }
            // A shot row is stored under the most recent shotID, which is declared outside the
            // loop, so a row without its own shotID reuses the previous ID and Add throws.
            shot.Add(shotID, shotTemp);
            shotTemp = null;
        }
    }

    /// <summary>
    /// Column 0 is skipped, so the moveID column has to be at index 1 or later. Blank cells are
    /// skipped, leaving moveType, moveX, moveY and distance at their defaults.
    /// </summary>
    public void GetMoveFromCSV()
    {
        tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "Move");
        csvTable = GetTableFromCSV(tempTextAsset);

        string[] firstLine = csvTable[0];
        Move moveTemp;
        string moveID = string.Empty;

        for (int i = 1; i < csvTable.Length; i++)
        {
            moveTemp = new Move();
            for (int j = 1; j < csvTable[i].Length; j++)
            {
                if (csvTable[i][j].Length == 0)
                {
                    continue;
                }
                switch (firstLine[j])
                {
                    case "moveID":
                        moveID = csvTable[i][j];
                        break;
                    case "moveType":
                        // Five keywords are accepted, each in all capitals or all lowercase; other
                        // text leaves moveType unchanged.
                        if (csvTable[i][j] == "MOVETOPOINT" || csvTable[i][j] == "movetopoint")
                        {
                            moveTemp.moveType = MOVE_TYPE.MOVETOPOINT;
                        }
                        else if (csvTable[i][j] == "MOVETOPLAYER" || csvTable[i][j] == "movetoplayer")
                        {
                            moveTemp.moveType = MOVE_TYPE.MOVETOPLAYER;
                        }
                        else if (csvTable[i][j] == "REMOVE" || csvTable[i][j] == "remove")
                        {
                            moveTemp.moveType = MOVE_TYPE.REMOVE;
                        }
                        else if (csvTable[i][j] == "MOVETOBOSS" || csvTable[i][j] == "movetoboss")
                        {
                            moveTemp.moveType = MOVE_TYPE.MOVETOBOSS;
                        }
                        else if (csvTable[i][j] == "WAIT" || csvTable[i][j] == "wait")
                        {
                            moveTemp.moveType = MOVE_TYPE.WAIT;
                        }
                        break;
                    case "moveX":
                        moveTemp.moveX = float.Parse(csvTable[i][j]);
                        break;
                    case "moveY":
                        moveTemp.moveY = float.Parse(csvTable[i][j]);
                        break;
                    case "distance":
                        moveTemp.distance = float.Parse(csvTable[i][j]);
                        break;
                }
            }
            move.Add(moveID, moveTemp);
            moveTemp = null;
        }
    }

    /// <summary>
    /// Column 0 is skipped. The named headers are compared exactly, and any remaining header that
    /// starts with pattern adds that cell's pattern to the stage's list in column order.
    /// </summary>
    public void GetStageInfoFromCSV()
    {
        tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "StageInfo");
        csvTable = GetTableFromCSV(tempTextAsset);

        string[] firstLine = csvTable[0];
        StageInfo stageInfoTemp;
        Pattern patternTemp;
        string stageID = string.Empty;

        for (int i = 1; i < csvTable.Length; i++)
        {
            stageInfoTemp = new StageInfo();
            stageInfoTemp.pattern = new List<Pattern>();
            for (int j = 1; j < csvTable[i].Length; j++)
            {
                if (firstLine[j] == "stageID")
                {
                    stageID = csvTable[i][j];
                }
                else if (firstLine[j] == "stageBoss")
                {
                    stageInfoTemp.stageBoss = csvTable[i][j];
                }
                else if (firstLine[j] == "stageBossID")
                {
                    stageInfoTemp.stageBossID = csvTable[i][j];
                }
                else if (firstLine[j] == "stageBGM")
                {
                    stageInfoTemp.stageBGM = csvTable[i][j];
                }
                else if (firstLine[j] == "stageBack")
                {
                    stageInfoTemp.stageBack = csvTable[i][j];
                }
                else if (firstLine[j] == "stageNext")
                {
                    stageInfoTemp.stageNext = csvTable[i][j];
                }
				else if (firstLine[j] == "clearImage")
				{
					stageInfoTemp.clearImage = csvTable[i][j];
				}
                else if (firstLine[j].StartsWith("pattern"))
                {
                    // Each pattern column adds its own pattern; a blank cell adds none.
                    if (csvTable[i][j] != string.Empty)
                    {
                        patternTemp = new Pattern();
                        // The list entry is the Pattern object already stored in patterns, not a
                        // copy. An ID that is missing from that table throws KeyNotFoundException,
                        // which is why Awake loads patterns before this table.
                        patternTemp = patterns[csvTable[i][j]];
                        stageInfoTemp.pattern.Add(patternTemp);
                    }
                }
            }
            stageInfo.Add(stageID, stageInfoTemp);
            stageInfoTemp = null;
        }
    }

    /// <summary>
    /// Reads every column from index 0 and keeps cells as plain strings; dressBoss is what Awake
    /// uses to find the current boss.
    /// </summary>
    public void GetDressFromCSV()
    {
        tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "Dress");
        csvTable = GetTableFromCSV(tempTextAsset);

        string[] firstLine = csvTable[0];
        Dress dressTemp;
        string dressID = string.Empty;

        for (int i = 1; i < csvTable.Length; i++)
        {
            dressTemp = new Dress();
            for (int j = 0; j < csvTable[i].Length; j++)
            {
                switch (firstLine[j])
                {
                    case "dressID":
                        dressID = csvTable[i][j];
                        break;
                    case "dressName":
                        dressTemp.dressName = csvTable[i][j];
                        break;
                    case "dressDesc":
                        dressTemp.dressDesc = csvTable[i][j];
                        break;
                    case "dressBoss":
                        dressTemp.dressBoss = csvTable[i][j];
                        break;
                }
            }
            dress.Add(dressID, dressTemp);
            dressTemp = null;
        }
    }

    /// <summary>
    /// The ID column gives the key, and the three text columns are stored as they appear in the
    /// CSV, with no unescaping.
    /// </summary>
    public void GetNamesFromCSV()
    {
        tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "Names");
        csvTable = GetTableFromCSV(tempTextAsset);

        string[] firstLine = csvTable[0];
        Names nameTemp;
        string nameID = string.Empty;

        for (int i = 1; i < csvTable.Length; i++)
        {
            nameTemp = new Names();
            for (int j = 0; j < csvTable[i].Length; j++)
            {
                switch (firstLine[j])
                {
                    case "ID":
                        nameID = csvTable[i][j];
                        break;
                    case "text_k":
                        nameTemp.text_k = csvTable[i][j];
                        break;
                    case "text_e":
                        nameTemp.text_e = csvTable[i][j];
                        break;
                    case "text_j":
                        nameTemp.text_j = csvTable[i][j];
                        break;
                }
            }
            names.Add(nameID, nameTemp);
            nameTemp = null;
        }
    }

    /// <summary>
    /// Column 0 is skipped, so the ID column must sit at index 1 or later. Each text cell goes
    /// through Fungus's CSVSupport.Unescape before it is stored, unlike the Names loader.
    /// </summary>
    public void GetDescriptionsFromCSV()
    {
        tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "Descriptions");
        csvTable = GetTableFromCSV(tempTextAsset);

        string[] firstLine = csvTable[0];
        Descriptions descriptionsTemp;
        string descriptionID = string.Empty;
        string temp = string.Empty;

        for (int i = 1; i < csvTable.Length; i++)
        {
            descriptionsTemp = new Descriptions();
            for (int j = 1; j < csvTable[i].Length; j++)
            {
                switch (firstLine[j])
                {
                    case "ID":
                        descriptionID = csvTable[i][j];
                        break;
                    case "text_k":
                        temp = csvTable[i][j];
                        descriptionsTemp.text_k = Fungus.CSVSupport.Unescape(temp);
                        break;
                    case "text_e":
                        temp = csvTable[i][j];
                        descriptionsTemp.text_e = Fungus.CSVSupport.Unescape(temp);
                        break;
                    case "text_j":
                        temp = csvTable[i][j];
                        descriptionsTemp.text_j = Fungus.CSVSupport.Unescape(temp);
                        break;
                }
            }
            descriptions.Add(descriptionID, descriptionsTemp);
            descriptionsTemp = null;
        }
    }

	/// <summary>
	/// Works like the Descriptions loader: column 0 is skipped, the ID column names the key, and
	/// each text cell is unescaped through Fungus's CSVSupport before storing.
	/// </summary>
	public void GetTermsFromCSV()
	{
		tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "Terms");
		csvTable = GetTableFromCSV(tempTextAsset);

		string[] firstLine = csvTable[0];
		Terms termsTemp;
		string termID = string.Empty;
		string temp = string.Empty;

		for (int i = 1; i < csvTable.Length; i++)
		{
			termsTemp = new Terms();
			for (int j = 1; j < csvTable[i].Length; j++)
			{
				switch (firstLine[j])
				{
				case "ID":
					termID = csvTable[i][j];
					break;
				case "text_k":
					temp = csvTable[i][j];
					termsTemp.text_k = Fungus.CSVSupport.Unescape(temp);
					break;
				case "text_e":
					temp = csvTable[i][j];
					termsTemp.text_e = Fungus.CSVSupport.Unescape(temp);
					break;
				case "text_j":
					temp = csvTable[i][j];
					termsTemp.text_j = Fungus.CSVSupport.Unescape(temp);
					break;
				}
			}
			terms.Add(termID, termsTemp);
			termsTemp = null;
		}
	}

    /// <summary>
    /// Column 0 is skipped. Blank cooltime, stageUnlock, priceGold and priceCash cells become 0,
    /// and faType accepts only exact uppercase keywords, leaving its default for any other text.
    /// </summary>
    public void GetFinalActionFromCSV()
    {
        tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "FinalAction");
        csvTable = GetTableFromCSV(tempTextAsset);

        string[] firstLine = csvTable[0];
        FinalAction finalActionTemp;
        string finalActionID = string.Empty;

        for (int i = 1; i < csvTable.Length; i++)
        {
            finalActionTemp = new FinalAction();
            for (int j = 1; j < csvTable[i].Length; j++)
            {
                switch (firstLine[j])
                {
                    // The ID does four jobs: it keys the record, it is appended to faIDs, it names
                    // the icon in buttons, and it names both prefabs. A prefab with no asset of
                    // that name loads as null.
                    case "faID":
                        finalActionID = csvTable[i][j];
                        faIDs.Add(csvTable[i][j]);
                        for(int k = 0; k < buttons.Length; k++)
                        {
                            if(buttons[k].name.Equals(csvTable[i][j]))
                            {
                                finalActionTemp.faImage = buttons[k];
                            }
                        }
                        finalActionTemp.faPrefab = Resources.Load(FINAL_ACTION_PREFAB_PATH + csvTable[i][j]) as GameObject;
                        finalActionTemp.faDamagedPrefab = Resources.Load<GameObject>(FINAL_ACTION_DAMAGE_PREFAB_PATH + csvTable[i][j]);
                        break;
                    case "faName":
                        finalActionTemp.faName = csvTable[i][j];
                        break;
                    case "faDesc":
                        finalActionTemp.faDesc = csvTable[i][j];
                        break;
                    case "faType":
                        if (csvTable[i][j] == "DECLARE")
                        {
                            finalActionTemp.faType = FA_TYPE.DECLARE;
                        }
                        else if (csvTable[i][j] == "MOVE")
                        {
                            finalActionTemp.faType = FA_TYPE.MOVE;
                        }
                        else if (csvTable[i][j] == "SHOOT")
                        {
                            finalActionTemp.faType = FA_TYPE.SHOOT;
                        }
                        else if (csvTable[i][j] == "SPECIAL")
                        {
                            finalActionTemp.faType = FA_TYPE.SPECIAL;
                        }
                        else if (csvTable[i][j] == "REFLECT")
                        {
                            finalActionTemp.faType = FA_TYPE.REFLECT;
                        }
                        break;
                    case "cooltime":
                        if (csvTable[i][j] == string.Empty)
                        {
                            finalActionTemp.coolTime = 0.0f;
                        }
                        else
                        {
                            finalActionTemp.coolTime = float.Parse(csvTable[i][j]);
                        }
                        break;
                    case "stageUnlock":
                        if (csvTable[i][j] == string.Empty)
                        {
                            finalActionTemp.stageUnlock = 0;
                        }
                        else
                        {
                            finalActionTemp.stageUnlock = int.Parse(csvTable[i][j]);
                        }
                        break;
                    case "isUnlock":
                        // isUnlock and isGod are true only for the exact text 1.
                        if (csvTable[i][j] == string.Empty || csvTable[i][j] != "1")
                        {
                            finalActionTemp.isUnlock = false;
                        }
                        else
                        {
                            finalActionTemp.isUnlock = true;
                        }
                        break;
                    case "isGod":
                        if (csvTable[i][j] == string.Empty || csvTable[i][j] != "1")
                        {
                            finalActionTemp.isGod = false;
                        }
                        else
                        {
                            finalActionTemp.isGod = true;
                        }
                        break;
                    case "priceGold":
                        if (csvTable[i][j] == string.Empty)
                        {
                            finalActionTemp.priceGold = 0;
                        }
                        else
                        {
                            finalActionTemp.priceGold = int.Parse(csvTable[i][j]);
                        }
                        break;
                    case "priceCash":
                        if (csvTable[i][j] == string.Empty)
                        {
                            finalActionTemp.priceCash = 0;
                        }
                        else
                        {
                            finalActionTemp.priceCash = int.Parse(csvTable[i][j]);
                        }
                        break;
                }
            }
            finalAction.Add(finalActionID, finalActionTemp);
            finalActionTemp = null;
        }
    }

    /// <summary>
    /// Column 0 is read. Blank numeric cells fall back to 0, except timeCount, which falls back to
    /// 3. bombType accepts only the exact uppercase keywords DECLARE, TIME, SPECIAL and DELETE.
    /// </summary>
    public void GetBombFromCSV()
    {
        tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "Bomb");
        csvTable = GetTableFromCSV(tempTextAsset);

        string[] firstLine = csvTable[0];
        Bomb bombTemp;
        string bombID = string.Empty;

        for (int i = 1; i < csvTable.Length; i++)
        {
            bombTemp = new Bomb();
            for (int j = 0; j < csvTable[i].Length; j++)
            {
                switch (firstLine[j])
                {
                    // The bomb ID keys the record, is appended to bombIDs in row order, and picks
                    // the last sprite in buttons with the same name as the icon.
                    case "bombID":
                        bombID = csvTable[i][j];
                        bombIDs.Add(csvTable[i][j]);
                        for(int k = 0; k < buttons.Length; k++)
                        {
                            if(buttons[k].name.Equals(csvTable[i][j]))
                            {
                                bombTemp.bombImage = buttons[k];
                            }
                        }
                        break;
                    case "name":
                        bombTemp.name = csvTable[i][j];
                        break;
                    case "desc":
                        bombTemp.desc = csvTable[i][j];
                        break;
                    case "bombType":
                        if (csvTable[i][j] == "DECLARE")
                        {
                            bombTemp.bombType = BOMB_TYPE.DECLARE;
                        }
                        else if (csvTable[i][j] == "TIME")
                        {
                            bombTemp.bombType = BOMB_TYPE.TIME;
                        }
                        else if (csvTable[i][j] == "SPECIAL")
                        {
                            bombTemp.bombType = BOMB_TYPE.SPECIAL;
                        }
                        else if (csvTable[i][j] == "DELETE")
                        {
                            bombTemp.bombType = BOMB_TYPE.DELETE;
                        }
                        break;
                    case "bombTime":
                        if (csvTable[i][j] == string.Empty)
                        {
                            bombTemp.bombTime = 0.0f;
                        }
                        else
                        {
                            bombTemp.bombTime = float.Parse(csvTable[i][j]);
                        }
                        break;
                    case "timeCharge":
                        if (csvTable[i][j] == string.Empty)
                        {
                            bombTemp.timeCharge = 0.0f;
                        }
                        else
                        {
                            bombTemp.timeCharge = float.Parse(csvTable[i][j]);
                        }
                        break;
                    case "timeChargeInc":
                        if (csvTable[i][j] == string.Empty)
                        {
                            bombTemp.timeChargeInc = 0.0f;
                        }
                        else
                        {
                            bombTemp.timeChargeInc = float.Parse(csvTable[i][j]);
                        }
                        break;
                    case "timeCount":
                        if (csvTable[i][j] == string.Empty)
                        {
                            bombTemp.timeCount = 3;
                        }
                        else
                        {
                            bombTemp.timeCount = int.Parse(csvTable[i][j]);
                        }
                        break;
                    case "stageUnlock":
                        if (csvTable[i][j] == string.Empty)
                        {
                            bombTemp.stageUnlock = 0;
                        }
                        else
                        {
                            bombTemp.stageUnlock = int.Parse(csvTable[i][j]);
                        }
                        break;
                    case "isUnlock":
                        if (csvTable[i][j] == string.Empty || csvTable[i][j] != "1")
                        {
                            bombTemp.isUnlock = false;
                        }
                        else
                        {
                            bombTemp.isUnlock = true;
                        }
                        break;
                    case "isGod":
                        if (csvTable[i][j] == string.Empty || csvTable[i][j] != "1")
                        {
                            bombTemp.isGod = false;
                        }
                        else
                        {
                            bombTemp.isGod = true;
                        }
                        break;
                    case "priceGold":
                        if (csvTable[i][j] == string.Empty)
                        {
                            bombTemp.priceGold = 0;
                        }
                        else
                        {
                            bombTemp.priceGold = int.Parse(csvTable[i][j]);
                        }
                        break;
                    case "priceCash":
                        if (csvTable[i][j] == string.Empty)
                        {
                            bombTemp.priceCash = 0;
                        }
                        else
                        {
                            bombTemp.priceCash = int.Parse(csvTable[i][j]);
                        }
                        break;
                }
            }
            bomb.Add(bombID, bombTemp);
            bombTemp = null;
        }
    }

    /// <summary>
    /// Blank cells are skipped, so their fields keep their defaults. Every non-blank numeric cell
    /// is parsed strictly and throws FormatException on other text.
    /// </summary>
    public void GetItemFromCSV()
    {
        tempTextAsset = (TextAsset)Resources.Load(CSV_FILE_PATH + "Item");
        csvTable = GetTableFromCSV(tempTextAsset);

        string[] firstLine = csvTable[0];
        Item itemTemp;
        string itemID = string.Empty;

        for (int i = 1; i < csvTable.Length; i++)
        {
            itemTemp = new Item();
            for (int j = 0; j < csvTable[i].Length; j++)
            {
                if (csvTable[i][j].Length == 0)
                {
                    continue;
                }
                switch (firstLine[j])
                {
                    case "itemID":
                        itemID = csvTable[i][j];
                        break;
                    case "itemName":
                        itemTemp.itemName = csvTable[i][j];
                        break;
                    case "itemDesc":
                        itemTemp.itemDesc = csvTable[i][j];
                        break;
                    case "itemCount":
                        itemTemp.itemCount = int.Parse(csvTable[i][j]);
                        break;
                    case "itemCoin":
                        itemTemp.itemCoin = float.Parse(csvTable[i][j]);
                        break;
                    // The CSV header is itemHitpoint with a lowercase p, and its value is stored
                    // in itemHitPoint, which CalculateBuff uses to scale distanceOfPlayerDeath.
                    case "itemHitpoint":
                        itemTemp.itemHitPoint = float.Parse(csvTable[i][j]);
                        break;
                    case "itemTime":
                        itemTemp.itemTime = float.Parse(csvTable[i][j]);
                        break;
                    case "itemBomb":
                        itemTemp.itemBomb = int.Parse(csvTable[i][j]);
                        break;
                    case "priceGold":
                        itemTemp.priceGold = int.Parse(csvTable[i][j]);
                        break;
                    case "priceCash":
                        itemTemp.priceCash = int.Parse(csvTable[i][j]);
                        break;
                    case "isUnlock":
                        if (csvTable[i][j] == string.Empty || csvTable[i][j] != "1")
                        {
                            itemTemp.isUnlock = false;
                        }
                        else
                        {
                            itemTemp.isUnlock = true;
                        }
                        break;
                    case "isGod":
                        if (csvTable[i][j] == string.Empty || csvTable[i][j] != "1")
                        {
                            itemTemp.isGod = false;
                        }
                        else
                        {
                            itemTemp.isGod = true;
                        }
                        break;
                }
            }
            item.Add(itemID, itemTemp);
            itemTemp = null;
        }
    }

    /// <summary>
    /// Adds the playtime since the last save to totalPlaytime and replaces the playerInfo section
    /// of saveJSON with the current fields. For example, saves at 100 and 160 seconds into a run
    /// add 100 and then 60. It then rewrites the userItem section and persists the whole document.
    /// </summary>
    public void SetPlayerDataToJson()
    {
        JSONObject userInfoJSON = new JSONObject(JSONObject.Type.OBJECT);
        // Only the time since the last save in this run is added, so saving twice counts no time
        // twice.
        playerInfo.totalPlaytime += Time.realtimeSinceStartup - playtimeSavedAt;
        playtimeSavedAt = Time.realtimeSinceStartup;

        userInfoJSON.AddField("userID", playerInfo.userID);
        userInfoJSON.AddField("userName", playerInfo.userName);
        userInfoJSON.AddField("userGold", playerInfo.userGold);
        userInfoJSON.AddField("userBomb", playerInfo.userBomb);
        userInfoJSON.AddField("userFA", playerInfo.userFA);
        userInfoJSON.AddField("enableBGM", playerInfo.enableBGM);
        userInfoJSON.AddField("enableSE", playerInfo.enableSE);
        userInfoJSON.AddField("panelPosition", playerInfo.panelPosition);
        userInfoJSON.AddField("buttonPosition", playerInfo.buttonPosition);
        userInfoJSON.AddField("targetFramerate", playerInfo.targetFramerate);
        userInfoJSON.AddField("totalPlaytime", playerInfo.totalPlaytime);

        // SetField replaces any existing playerInfo section, so the eleven fields written here are
        // the only ones that section keeps.
        saveJSON.SetField("playerInfo", userInfoJSON);

        SetUserItem();

        // Persists the full document, so the clearedStage and failedStage sections last written by
        // SetClearedStage and SetFailedStage reach storage only through a call like this one.
        SaveMergedJSON();
    }

    /// <summary>
    /// Unity runs a coroutine's body up to its first yield inside StartCoroutine, so all the reads
    /// below have finished when this call returns.
    /// </summary>
    public void GetPlayerDataFromJson()
    {
        StartCoroutine(GetPlayerDataJSON());
    }

    /// <summary>
    /// Copies the playerInfo section into playerInfo when it is present and then loads the cleared,
    /// failed, held and unlocked data. The WaitUntil at the end comes after all the work, so it
    /// only delays when the coroutine finishes.
    /// </summary>
    IEnumerator GetPlayerDataJSON()
    {
        JSONObject playerInfoJSON = null;
        if (saveJSON != null && saveJSON.HasField("playerInfo"))
        {
            playerInfoJSON = saveJSON.GetField("playerInfo");
        }
        if (playerInfoJSON != null)
        {
            // The eleven fields are read with no HasField check, so a playerInfo section has to
            // contain every key that SetPlayerDataToJson writes.
            playerInfo.userID = playerInfoJSON.GetField("userID").str;
            playerInfo.userName = playerInfoJSON.GetField("userName").str;
            playerInfo.userGold = (int)playerInfoJSON.GetField("userGold").i;
            playerInfo.userBomb = playerInfoJSON.GetField("userBomb").str;
            playerInfo.userFA = playerInfoJSON.GetField("userFA").str;
            playerInfo.enableBGM = playerInfoJSON.GetField("enableBGM").b;
            playerInfo.enableSE = playerInfoJSON.GetField("enableSE").b;
            playerInfo.panelPosition = (int)playerInfoJSON.GetField("panelPosition").i;
            playerInfo.buttonPosition = (int)playerInfoJSON.GetField("buttonPosition").i;
            playerInfo.targetFramerate = (int)playerInfoJSON.GetField("targetFramerate").i;
            playerInfo.totalPlaytime = playerInfoJSON.GetField("totalPlaytime").f;
        }

        // The two stage readers and GetUserItem check saveJSON for null, but GetUnlockedItem does
        // not, and it also needs the CSV tables that Awake loads.
        GetClearedStage();
        GetFailedStage();
        GetUserItem();
        GetUnlockedItem();

        totalCoin = playerInfo.userGold;

        yield return new WaitUntil(() => saveJSON != null);
    }


    /// <summary>
    /// Updates or creates the record for currentStageID and then rebuilds the whole clearedStage
    /// section from every entry. For example, a record with count 2, best time 45 and gold 80, plus
    /// a run of 40 seconds with 80 coins, becomes count 3, best time 40 and gold 80. The gold
    /// changes only when the new amount is strictly greater.
    /// </summary>
    public void SetClearedStage()
    {
        JSONObject rootJSON = new JSONObject(JSONObject.Type.OBJECT);

        if (stageClearInfo.ContainsKey(currentStageID))
        {
            stageClearInfo[currentStageID].clearCount++;
            if (currentClearTime < stageClearInfo[currentStageID].bestClearTime)
            {
                stageClearInfo[currentStageID].bestClearTime = currentClearTime;
            }
            if (currentCoinInStage - lastCoinInStage > stageClearInfo[currentStageID].clearGold)
            {
                stageClearInfo[currentStageID].clearGold = currentCoinInStage - lastCoinInStage;
            }
            // clearedFA and clearedBomb count clears per equipped final action and per equipped
            // bomb ID; the first clear with an ID adds it with a count of 1.
            if (stageClearInfo[currentStageID].clearedFA.ContainsKey(playerInfo.userFA))
            {
                stageClearInfo[currentStageID].clearedFA[playerInfo.userFA]++;
            }
            else
            {
                stageClearInfo[currentStageID].clearedFA.Add(playerInfo.userFA, 1);
            }
            if (stageClearInfo[currentStageID].clearedBomb.ContainsKey(playerInfo.userBomb))
            {
                stageClearInfo[currentStageID].clearedBomb[playerInfo.userBomb]++;
            }
            else
            {
                stageClearInfo[currentStageID].clearedBomb.Add(playerInfo.userBomb, 1);
            }
        }
        else
        {
            // Calls Add directly on clearedFA and clearedBomb, so the StageClearInfo constructor
            // has to create both dictionaries.
            StageClearInfo tempClearInfo = new StageClearInfo();
            tempClearInfo.clearCount = 1;
            tempClearInfo.bestClearTime = currentClearTime;
            tempClearInfo.clearGold = currentCoinInStage - lastCoinInStage;
            tempClearInfo.clearedFA.Add(playerInfo.userFA, 1);
            tempClearInfo.clearedBomb.Add(playerInfo.userBomb, 1);

            stageClearInfo.Add(currentStageID, tempClearInfo);
        }

        foreach (KeyValuePair<string, StageClearInfo> tempItem in stageClearInfo)
        {
            JSONObject tempJSON = new JSONObject(JSONObject.Type.OBJECT);
            JSONObject faJSON = new JSONObject(JSONObject.Type.OBJECT);
            JSONObject bombJSON = new JSONObject(JSONObject.Type.OBJECT);

            tempJSON.AddField("clearCount", stageClearInfo[tempItem.Key].clearCount);
            tempJSON.AddField("clearTime", stageClearInfo[tempItem.Key].bestClearTime);
            tempJSON.AddField("clearGold", stageClearInfo[tempItem.Key].clearGold);

            foreach (KeyValuePair<string, int> item in tempItem.Value.clearedFA)
            {
                faJSON.AddField(item.Key, item.Value);
            }
            foreach (KeyValuePair<string, int> item in tempItem.Value.clearedBomb)
            {
                bombJSON.AddField(item.Key, item.Value);
            }

            tempJSON.AddField("clearedFA", faJSON);
            tempJSON.AddField("clearedBomb", bombJSON);

            rootJSON.AddField(tempItem.Key, tempJSON);
        }
        // Changes saveJSON only in memory; a later SaveMergedJSON writes it out.
        saveJSON.SetField("clearedStage", rootJSON);
    }

    /// <summary>
    /// JSONObject keeps an object's values in list and their names in keys at the same index, which
    /// is how each stage ID is paired with its data. Saved values are merged into stageClearInfo
    /// without clearing it first: fields and FA or bomb counts found in the save overwrite those in
    /// memory, and entries absent from the save are kept.
    /// </summary>
    public void GetClearedStage()
    {
        if (saveJSON != null && !saveJSON.IsNull)
        {
            JSONObject clearedStageJSON = saveJSON.GetField("clearedStage");
            if (clearedStageJSON != null)
            {
                JSONObject stageJSON = null;
                for (int i = 0; i < clearedStageJSON.list.Count; i++)
                {
                    stageJSON = clearedStageJSON.list[i];
                    JSONObject faJSON = stageJSON.GetField("clearedFA");
                    JSONObject bombJSON = stageJSON.GetField("clearedBomb");

                    if (stageJSON != null)
                    {
                        // For a stage already in memory, only the fields present in the save are
                        // overwritten; for a new stage, a record is built from the saved fields
                        // and added.
                        if (stageClearInfo.ContainsKey(clearedStageJSON.keys[i]))
                        {
                            if (stageJSON.HasField("clearCount"))
                            {
                                stageClearInfo[clearedStageJSON.keys[i]].clearCount = (int)stageJSON.GetField("clearCount").i;
                            }
                            if (stageJSON.HasField("clearTime"))
                            {
                                stageClearInfo[clearedStageJSON.keys[i]].bestClearTime = stageJSON.GetField("clearTime").f;
                            }
                            if (stageJSON.HasField("clearGold"))
                            {
                                stageClearInfo[clearedStageJSON.keys[i]].clearGold = (int)stageJSON.GetField("clearGold").i;
                            }
                            if (faJSON != null)
                            {
                                for (int j = 0; j < faJSON.list.Count; j++)
                                {
                                    if (stageClearInfo[clearedStageJSON.keys[i]].clearedFA.ContainsKey(faJSON.keys[j]))
                                    {
                                        stageClearInfo[clearedStageJSON.keys[i]].clearedFA[faJSON.keys[j]] = (int)faJSON.list[j].i;
                                    }
                                    else
                                    {
                                        stageClearInfo[clearedStageJSON.keys[i]].clearedFA.Add(faJSON.keys[j], (int)faJSON.list[j].i);
                                    }
                                }
                            }
                            if (bombJSON != null)
                            {
                                for (int j = 0; j < bombJSON.list.Count; j++)
                                {
                                    if (stageClearInfo[clearedStageJSON.keys[i]].clearedBomb.ContainsKey(bombJSON.keys[j]))
                                    {
                                        stageClearInfo[clearedStageJSON.keys[i]].clearedBomb[bombJSON.keys[j]] = (int)bombJSON.list[j].i;
                                    }
                                    else
                                    {
                                        stageClearInfo[clearedStageJSON.keys[i]].clearedBomb.Add(bombJSON.keys[j], (int)bombJSON.list[j].i);
                                    }
                                }
                            }
                        }
                        else
                        {
                            StageClearInfo tempClearInfo = new StageClearInfo();
                            if (stageJSON.HasField("clearCount"))
                            {
                                tempClearInfo.clearCount = (int)stageJSON.GetField("clearCount").i;
                            }
                            if (stageJSON.HasField("clearTime"))
                            {
                                tempClearInfo.bestClearTime = stageJSON.GetField("clearTime").f;
                            }
                            if (stageJSON.HasField("clearGold"))
                            {
                                tempClearInfo.clearGold = (int)stageJSON.GetField("clearGold").i;
                            }
                            if (faJSON != null)
                            {
                                for (int j = 0; j < faJSON.list.Count; j++)
                                {
                                    tempClearInfo.clearedFA.Add(faJSON.keys[j], (int)faJSON.list[j].i);
                                }
                            }
                            if (bombJSON != null)
                            {
                                for (int j = 0; j < bombJSON.list.Count; j++)
                                {
                                    tempClearInfo.clearedBomb.Add(bombJSON.keys[j], (int)bombJSON.list[j].i);
                                }
                            }
                            stageClearInfo.Add(clearedStageJSON.keys[i], tempClearInfo);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Increments the failure count for currentStageID, starting at 1, and rebuilds the failedStage
    /// section from every entry. For example, a second failure on one stage saves 2 for it.
    /// </summary>
    public void SetFailedStage()
    {
        JSONObject rootJSON = new JSONObject(JSONObject.Type.NUMBER);

        if (failedStage.ContainsKey(currentStageID))
        {
            failedStage[currentStageID]++;
        }
        else
        {
            failedStage.Add(currentStageID, 1);
        }
        foreach (KeyValuePair<string, int> tempItem in failedStage)
        {
            rootJSON.AddField(tempItem.Key, tempItem.Value);
        }
        saveJSON.SetField("failedStage", rootJSON);
    }

    /// <summary>
    /// Replaces failedStage with the saved counts. If the save has no failedStage section, the
    /// empty object created above is used, so the dictionary ends up empty.
    /// </summary>
    public void GetFailedStage()
    {
        if (saveJSON != null && !saveJSON.IsNull)
        {
            JSONObject failedStageJSON = new JSONObject(JSONObject.Type.OBJECT);
            if (saveJSON.HasField("failedStage"))
            {
                failedStageJSON = saveJSON.GetField("failedStage");
            }
            failedStage.Clear();
            if (failedStageJSON != null)
            {
                for (int i = 0; i < failedStageJSON.list.Count; i++)
                {
                    failedStage.Add(failedStageJSON.keys[i], (int)failedStageJSON.list[i].i);
                }
            }
        }
    }

    /// <summary>
    /// Writes the held item IDs in list order, with duplicates kept, as the userItem section,
    /// replacing the previous one.
    /// </summary>
    public void SetUserItem()
    {
        JSONObject userItemJSON = new JSONObject(JSONObject.Type.STRING);

        foreach (string temp in userItem)
        {
            userItemJSON.Add(temp);
        }

        saveJSON.SetField("userItem", userItemJSON);
    }

    /// <summary>
    /// Clears userItem and fills it from the saved list using each element's string value; a
    /// missing or empty section leaves the list empty.
    /// </summary>
    public void GetUserItem()
    {
        JSONObject userItemJSON = new JSONObject(JSONObject.Type.OBJECT);

        if (saveJSON != null && !saveJSON.IsNull)
        {
            userItemJSON = saveJSON.GetField("userItem");
            userItem.Clear();
            if (userItemJSON != null && userItemJSON.list != null && userItemJSON.list.Count >= 1)
            {
                for (int i = 0; i < userItemJSON.list.Count; i++)
                {
                    userItem.Add(userItemJSON.list[i].str);
                }
            }
        }
    }

    /// <summary>
    /// Reads four lists of unlocked IDs from the unlockedItem section. If there is no such section,
    /// it builds them from the isUnlock flags loaded from the CSVs and adds them to saveJSON in
    /// memory. It then sets isUnlock on every listed ID. This only ever sets flags to true, so
    /// anything unlocked by the CSV stays unlocked whatever the save lists.
    /// </summary>
    public void GetUnlockedItem()
    {
        JSONObject rootJSON = new JSONObject(JSONObject.Type.OBJECT);

        JSONObject finalActionJSON = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject bombJSON = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject itemJSON = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject bossJSON = new JSONObject(JSONObject.Type.OBJECT);

        if (saveJSON.HasField("unlockedItem"))
        {
            rootJSON = saveJSON.GetField("unlockedItem");
            // A saved unlockedItem section must hold all four lists, since each list's entries are
            // read below without a null check.
            finalActionJSON = rootJSON.GetField("finalAction");
            bombJSON = rootJSON.GetField("bomb");
            itemJSON = rootJSON.GetField("item");
            bossJSON = rootJSON.GetField("boss");
        }
        else
        {
            foreach (KeyValuePair<string, FinalAction> item in finalAction)
            {
                if (item.Value.isUnlock)
                {
                    finalActionJSON.Add(item.Key);
                }
            }
            foreach (KeyValuePair<string, Bomb> item in bomb)
            {
                if (item.Value.isUnlock)
                {
                    bombJSON.Add(item.Key);
                }
            }
            foreach (KeyValuePair<string, Item> item in item)
            {
                if (item.Value.isUnlock)
                {
                    itemJSON.Add(item.Key);
                }
            }
            foreach (KeyValuePair<string, BossInfo> item in bossInfo)
            {
                if (item.Value.isUnlock)
                {
                    bossJSON.Add(item.Key);
                }
            }

            rootJSON.AddField("finalAction", finalActionJSON);
            rootJSON.AddField("bomb", bombJSON);
            rootJSON.AddField("item", itemJSON);
            rootJSON.AddField("boss", bossJSON);
            saveJSON.AddField("unlockedItem", rootJSON);
        }
        // Each listed ID is used as a dictionary key, so an ID that is no longer in the CSV tables
        // throws KeyNotFoundException.
        for (int i = 0; i < finalActionJSON.list.Count; i++)
        {
            finalAction[finalActionJSON.list[i].str].isUnlock = true;
        }
        for (int i = 0; i < bombJSON.list.Count; i++)
        {
            bomb[bombJSON.list[i].str].isUnlock = true;
        }
        for (int i = 0; i < itemJSON.list.Count; i++)
        {
            item[itemJSON.list[i].str].isUnlock = true;
        }
        for (int i = 0; i < bossJSON.list.Count; i++)
        {
            bossInfo[bossJSON.list[i].str].isUnlock = true;
        }
    }

    /// <summary>
    /// Outside the editor and for a non-guest player, the save is handed to GPGSManager's cloud
    /// save under the name savefile. A guest or an editor session writes saveJSON as UTF-8 text to
    /// save.json in persistentDataPath, replacing any earlier file.
    /// </summary>
    public void SaveMergedJSON()
    {
        if (!isGuestPlay && !Application.isEditor)
        {
			GPGSManager.instance.SaveGameToCloud("savefile");
		}
        else
        {
            string savePath = Application.persistentDataPath + "/save.json";
            File.WriteAllBytes(savePath, Encoding.UTF8.GetBytes(saveJSON.ToString()));
        }
    }

    /// <summary>
    /// Parses the whole text into rows of cells, with row 0 holding the column names. It returns
    /// null after logging when the asset is missing or empty. Every loader indexes [0] on the
    /// result at once, so a missing table throws NullReferenceException there. A data row longer
    /// than the header row throws IndexOutOfRangeException when its extra cells look up firstLine.
    /// </summary>
    public string[][] GetTableFromCSV(TextAsset textAsset)
    {
        if (textAsset == null || textAsset.text.Length == 0)
        {
            Debug.LogError("TextAsset Not Found");
            return null;
        }
        CsvParser csvParser = new CsvParser();
        string[][] csvTable = csvParser.Parse(textAsset.text);
        return csvTable;
    }

    /// <summary>
    /// Sets up a new run: it clears the run counters and held items, equips FA001 and bomb001,
    /// restores the base hit distance, and starts at the current boss's stageStart, which throws if
    /// currentBossID is not in bossInfo.
    /// </summary>
    public void ResetPlayerEquip()
    {
        isPlayerInvincible = false;
        lastCoinInStage = 0;
        currentCoinInStage = 0;
        totalClearTime = 0.0f;
        playerInfo.userFA = "FA001";
        playerInfo.userBomb = "bomb001";
        distanceOfPlayerDeath = 0.05f;
        firedBulletCount = 0;
        currentStageID = bossInfo[currentBossID].stageStart;
        currentCoinPerChip = 1;
        clearedStageCount = 0;
        userItem.Clear();
    }

    /// <summary>
    /// Shows the stage's coins on the result panel, adds them to the saved gold and reports them,
    /// together with the cleared stage count, to two leaderboards through Unity's Social API,
    /// ignoring whether the reports succeed. For example, gold of 1000 and 250 coins gives 1250.
    /// Zeroing the counters afterward means a second call adds nothing.
    /// </summary>
    public void CalculateCoinsInStage()
    {
        PanelResult.instance.resultCurrentCoin = currentCoinInStage;
        playerInfo.userGold += currentCoinInStage;
        Social.ReportScore(currentCoinInStage, "LEADERBOARD_COINS_ID", (bool success) => { });
        Social.ReportScore(clearedStageCount, "LEADERBOARD_STAGES_ID", (bool success) => { });

        lastCoinInStage = 0;
        currentCoinInStage = 0;
    }

    /// <summary>
    /// Applies each held item once, at the start of a run, then empties the list and writes the
    /// empty list into saveJSON, so the items are used up. Lives and bomb counts add up across
    /// items, while a later item's itemTime replaces an earlier one's. For example, items with
    /// itemCount 1 and 2 add 3 lives.
    /// </summary>
    public void CalculateBuff()
    {
        for (int i = 0; i < userItem.Count; i++)
        {
            if (item[userItem[i]].itemCount > 0)
            {
                live += item[userItem[i]].itemCount;
            }
            if (item[userItem[i]].itemHitPoint > 0.0f)
            {
                // Multiplies the hit distance, so itemHitPoint 0.8 turns 0.05 into 0.04, and two
                // such items compound to 0.032.
                distanceOfPlayerDeath = distanceOfPlayerDeath * item[userItem[i]].itemHitPoint;
            }
            if (item[userItem[i]].itemBomb > 0)
            {
                ButtonBombCharger.instance.maxBombCount += item[userItem[i]].itemBomb;
            }
            if (item[userItem[i]].itemTime > 0.0f)
            {
                ButtonBombCharger.instance.bonusTimeCharge = item[userItem[i]].itemTime;
            }
            if (item[userItem[i]].itemCoin > 0.0f)
            {
                // The cast truncates the multiplier: itemCoin 2 and then 3 raise a multiplier of 1
                // to 6, but 1.5 truncates to 1 and changes nothing.
                currentCoinPerChip *= (int)item[userItem[i]].itemCoin;
            }
        }
        userItem.Clear();
        SetUserItem();
    }

    /// <summary>
    /// Builds a fresh playerInfo with default settings and replaces saveJSON with a new document
    /// that holds only that section, which drops every other section in memory before saving.
    /// </summary>
    public void MakeNewPlayer()
    {
        JSONObject userInfoJSON = null;

        // Seeds Unity's random generator from the current time, so the hex ID differs between
        // runs. For example, a draw of 255 gives the ID userFF.
        UnityEngine.Random.seed = (int)System.DateTime.Now.ToBinary();
        playerInfo.userID = "user" + UnityEngine.Random.Range(0, int.MaxValue).ToString("X");
        playerInfo.userName = "BananaMan";

        // Skips the signed-in account's ID and name only when the player is a guest and the game
        // runs in the editor; in every other case the account values replace the random ones.
        if (!isGuestPlay || !Application.isEditor)
        {
            playerInfo.userID = Social.localUser.id;
            playerInfo.userName = Social.localUser.userName;
        }

        // An empty account ID or name, as when no one is signed in, falls back to a new random ID
        // and the default name.
        if (playerInfo.userID.Length < 1 || playerInfo.userName.Length < 1)
        {
            playerInfo.userID = "user" + UnityEngine.Random.Range(0, int.MaxValue).ToString("X");
            playerInfo.userName = "BananaMan";
        }

        playerInfo.userGold = 0;
        playerInfo.userBomb = "bomb001";
        playerInfo.userFA = "FA001";
        playerInfo.enableBGM = true;
        playerInfo.enableSE = true;
        playerInfo.panelPosition = 0;
        playerInfo.buttonPosition = 0;
        playerInfo.targetFramerate = 100;
        playerInfo.totalPlaytime = 0;

        userInfoJSON = new JSONObject(JSONObject.Type.OBJECT);

        userInfoJSON.AddField("userID", playerInfo.userID);
        userInfoJSON.AddField("userName", playerInfo.userName);
        userInfoJSON.AddField("userGold", playerInfo.userGold);
        userInfoJSON.AddField("userBomb", playerInfo.userBomb);
        userInfoJSON.AddField("userFA", playerInfo.userFA);
        userInfoJSON.AddField("enableBGM", playerInfo.enableBGM);
        userInfoJSON.AddField("enableSE", playerInfo.enableSE);
        userInfoJSON.AddField("panelPosition", playerInfo.panelPosition);
        userInfoJSON.AddField("buttonPosition", playerInfo.buttonPosition);
        userInfoJSON.AddField("targetFramerate", playerInfo.targetFramerate);
        userInfoJSON.AddField("totalPlaytime", playerInfo.totalPlaytime);

        saveJSON = new JSONObject(JSONObject.Type.OBJECT);
        saveJSON.AddField("playerInfo", userInfoJSON);

        SaveMergedJSON();
    }

	/// <summary>
	/// Saves before anything else, because Kill ends the process at once and no code, including
	/// Unity's own shutdown, runs after it.
	/// </summary>
	void OnApplicationQuit () 
	{
		SaveMergedJSON ();
        System.Diagnostics.ProcessThreadCollection ptc = System.Diagnostics.Process.GetCurrentProcess().Threads;
        foreach (System.Diagnostics.ProcessThread pt in ptc)
        {
            pt.Dispose();
        }

        System.Diagnostics.Process.GetCurrentProcess().Kill();
	}
}
