// Stand-in for the play-games service's saved games (GooglePlayGames.BasicApi.SavedGame): each
// saved game is a file in Application.persistentDataPath/PlayGamesSaves (NAME.data, the bytes)
// beside its played time (NAME.time). Opening needs a signed-in player. Callbacks run at once.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        AuthenticationError
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        void Delete(ISavedGameMetadata metadata);
    }

    public class SavedGameMetadataUpdate
    {
        internal TimeSpan playedTime;

        public class Builder
        {
            readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                update.playedTime = newPlayedTime;
                return this;
            }

            /// <summary>
            /// The description is dropped; only the played time reaches the .time file.
            /// </summary>
            public Builder WithUpdatedDescription(string newDescription)
            {
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return update;
            }
        }
    }

    class SavedGameMetadata : ISavedGameMetadata
    {
        public string path;
    }

    class SavedGameClient : ISavedGameClient
    {
        readonly ILocalUser user;

        public SavedGameClient(ILocalUser user)
        {
            this.user = user;
        }

        /// <summary>
        /// The data source and conflict strategy are ignored here; the name only picks the local
        /// file pair, and no cloud copy is read.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            string folder = Path.Combine(Application.persistentDataPath, "PlayGamesSaves");
            Directory.CreateDirectory(folder);
            callback(SavedGameRequestStatus.Success, new SavedGameMetadata { path = Path.Combine(folder, filename) });
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            string path = ((SavedGameMetadata)metadata).path;
            File.WriteAllBytes(path + ".data", updatedBinaryData);
            File.WriteAllText(path + ".time", updateForMetadata.playedTime.ToString("c", CultureInfo.InvariantCulture));
            PlayGamesPlatform.Log("committed saved game " + Path.GetFileName(path) + " (" + updatedBinaryData.Length + " bytes)");
            callback(SavedGameRequestStatus.Success, metadata);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            string path = ((SavedGameMetadata)metadata).path + ".data";
            completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }

        public void Delete(ISavedGameMetadata metadata)
        {
            string path = ((SavedGameMetadata)metadata).path;
            File.Delete(path + ".data");
            File.Delete(path + ".time");
            PlayGamesPlatform.Log("deleted saved game " + Path.GetFileName(path));
        }
    }
}
