/*
 * Wraps the Google Play Games saved-games client to sign in and to save, load or delete one named
 * cloud save. Each operation first opens the save by filename with automatic conflict resolution
 * that keeps the copy with the longest playtime, then continues in a callback. Saving writes
 * DataManager's saveJSON as UTF-8 bytes with the player's total playtime, loading parses the bytes
 * back into saveJSON, and deleting removes the opened save. SignIn builds the configuration that
 * enables saved games, so it is expected to run before the other calls.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;
using SimpleJSON;
using UnityEngine.UI;
using System.Text;

public class GPGSManager : MonoBehaviour {

    static GPGSManager _instance;
    /// <summary>
    /// This is a lazy singleton: it uses a GPGSManager already in the scene, or creates one under
    /// DataManager's object.
    /// </summary>
    public static GPGSManager instance {
        get{
            if (!_instance) {
                _instance = FindObjectOfType<GPGSManager>();
                if (!_instance) {
                    GameObject singleton = new GameObject("GPGSManager");
                    singleton.transform.SetParent(DataManager.instance.transform);
                    _instance = singleton.AddComponent<GPGSManager>();
                }
            }
            return _instance;
        }
    }

    public void SignIn() {
        PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().
        EnableSavedGames().
        Build();

        PlayGamesPlatform.InitializeInstance(configuration);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Play Games platform. This will make it the default
        // implementation of Social.Active
        PlayGamesPlatform.Activate();
    }

    public void SaveGameToCloud(string filename)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // ReadCacheOrNetwork may return a cached copy, and on later opens the played time written
        // in SaveGame is what the longest-playtime rule compares.
        savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
        ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
    }

    public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // totalPlaytime is treated as seconds and split into hours, minutes and seconds. For
            // example, 3725.9 gives 1 h, 2 min and 5 s, and the fraction is dropped.
            SaveGame(game, System.Text.Encoding.UTF8.GetBytes(
                DataManager.instance.saveJSON.ToString()),
                new TimeSpan(
                    (int)(DataManager.instance.playerInfo.totalPlaytime / 3600),
                    (int)(DataManager.instance.playerInfo.totalPlaytime / 60) % 60,
                    (int)DataManager.instance.playerInfo.totalPlaytime % 60)
            );
        }
        else
        {
            Debug.LogError("Save Failed. Something goes wrong.");
        }
    }

    public void LoadGameFromCloud(string filename)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        savedGameClient.OpenWithAutomaticConflictResolution(filename,
            DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameLoad);
    }

    public void OnSavedGameLoad(SavedGameRequestStatus status, ISavedGameMetadata game){
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("Load successfully.");
            LoadGameData(game);
        }
        else
        {
            Debug.LogError("Load Failed. Something goes wrong.");
            
        }
    }

    public void DeleteSavedGame(string filename)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        savedGameClient.OpenWithAutomaticConflictResolution(filename,
            DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime, (status, game) => {
                if (status == SavedGameRequestStatus.Success)
                {
                    Debug.Log("Load success. Perform to delete savegame");
                    savedGameClient.Delete(game);
                }
            });

        
    }

    private void SaveGame(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
        builder = builder
            .WithUpdatedPlayedTime(totalPlaytime)
            .WithUpdatedDescription("Saved game at " + DateTime.Now);


        SavedGameMetadataUpdate updatedMetadata = builder.Build();
        Debug.Log("savedData : " + Encoding.UTF8.GetString(savedData));
        // Data and metadata are committed together, and OnSavedGameWritten logs only the success
        // case.
        savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
    }

    public void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("Saved successfully");
        }
    }

    private void LoadGameData(ISavedGameMetadata game) {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // Opening yields only metadata, so the bytes are fetched with a second asynchronous read.
        savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
    }

    public void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("Get Gamedata from Binary : " + Encoding.UTF8.GetString(data));
            // saveJSON is replaced by the parsed content, and if the result is a JSON null,
            // MakeNewPlayer is called instead.
            DataManager.instance.saveJSON = new JSONObject(Encoding.UTF8.GetString(data));
            if (DataManager.instance.saveJSON == null || DataManager.instance.saveJSON.IsNull) {
                DataManager.instance.MakeNewPlayer();
            }


        }
    }
}
