// Stand-in for the play-games service's saved games (GooglePlayGames.BasicApi.SavedGame): each
// saved game is two files in Application.persistentDataPath/PlayGamesSaves: NAME.data holds the
// bytes, NAME.meta the played time (ticks) and description. Opening needs a signed-in player.
// Callbacks run at once.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        AuthenticationError,
        BadInputError,
        InternalError
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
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
        SavedGameMetadataUpdate(TimeSpan? playedTime, string description)
        {
            UpdatedPlayedTime = playedTime;
            UpdatedDescription = description;
        }

        // Null where the update leaves the value as it was.
        internal TimeSpan? UpdatedPlayedTime { get; private set; }
        internal string UpdatedDescription { get; private set; }

        public class Builder
        {
            TimeSpan? playedTime;
            string description;

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                playedTime = newPlayedTime;
                return this;
            }

            public Builder WithUpdatedDescription(string newDescription)
            {
                description = newDescription;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate(playedTime, description);
            }
        }
    }

    class SavedGameMetadata : ISavedGameMetadata
    {
        public bool IsOpen { get; set; }
        public string Filename { get; set; }
        public string Description { get; set; }
        public TimeSpan TotalTimePlayed { get; set; }
    }

    class SavedGameClient : ISavedGameClient
    {
        const string FolderName = "PlayGamesSaves";
        const string AllowedPunctuation = "-._~";

        readonly ILocalUser user;

        public SavedGameClient(ILocalUser user)
        {
            this.user = user;
        }

        public static string Folder
        {
            get { return Path.Combine(Application.persistentDataPath, FolderName); }
        }

        static string DataPath(string filename)
        {
            return Path.Combine(Folder, filename + ".data");
        }

        static string MetaPath(string filename)
        {
            return Path.Combine(Folder, filename + ".meta");
        }

        // Names as the service takes them: 1 to 100 letters, digits and -._~ (so no path).
        static bool IsValidName(string filename)
        {
            return !string.IsNullOrEmpty(filename) && filename.Length <= 100 && filename != "." && filename != ".."
                && filename.All(c => (c < 128 && char.IsLetterOrDigit(c)) || AllowedPunctuation.IndexOf(c) >= 0);
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (!IsValidName(filename))
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            SavedGameMetadata metadata = new SavedGameMetadata { IsOpen = true, Filename = filename, Description = "" };
            try
            {
                if (File.Exists(MetaPath(filename)))
                {
                    string[] lines = File.ReadAllLines(MetaPath(filename));
                    if (lines.Length > 0)
                        metadata.TotalTimePlayed = TimeSpan.FromTicks(long.Parse(lines[0], CultureInfo.InvariantCulture));
                    if (lines.Length > 1)
                        metadata.Description = lines[1];
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Saved game " + filename + ": " + e.Message);
                callback(SavedGameRequestStatus.InternalError, null);
                return;
            }
            PlayGamesPlatform.Log("opened saved game " + filename);
            callback(SavedGameRequestStatus.Success, metadata);
        }

        // Checks what commit and read need; returns the open metadata or null.
        SavedGameMetadata Usable(ISavedGameMetadata metadata, out SavedGameRequestStatus status)
        {
            SavedGameMetadata opened = metadata as SavedGameMetadata;
            status = SavedGameRequestStatus.Success;
            if (!user.authenticated) status = SavedGameRequestStatus.AuthenticationError;
            else if (opened == null || !opened.IsOpen) status = SavedGameRequestStatus.BadInputError;
            return status == SavedGameRequestStatus.Success ? opened : null;
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameRequestStatus status;
            SavedGameMetadata opened = Usable(metadata, out status);
            if (opened == null || updateForMetadata == null || updatedBinaryData == null)
            {
                if (callback != null) callback(opened == null ? status : SavedGameRequestStatus.BadInputError, null);
                return;
            }
            if (updateForMetadata.UpdatedPlayedTime.HasValue)
                opened.TotalTimePlayed = updateForMetadata.UpdatedPlayedTime.Value;
            if (updateForMetadata.UpdatedDescription != null)
                opened.Description = updateForMetadata.UpdatedDescription.Replace('\n', ' ').Replace('\r', ' ');
            try
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllBytes(DataPath(opened.Filename), updatedBinaryData);
                File.WriteAllLines(MetaPath(opened.Filename), new[] {
                    opened.TotalTimePlayed.Ticks.ToString(CultureInfo.InvariantCulture), opened.Description });
            }
            catch (Exception e)
            {
                Debug.LogError("Saved game " + opened.Filename + ": " + e.Message);
                if (callback != null) callback(SavedGameRequestStatus.InternalError, null);
                return;
            }
            // A commit closes the metadata, as the service does; open again to write again.
            opened.IsOpen = false;
            PlayGamesPlatform.Log("committed saved game " + opened.Filename + " (" + updatedBinaryData.Length + " bytes)");
            if (callback != null) callback(SavedGameRequestStatus.Success, opened);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameRequestStatus status;
            SavedGameMetadata opened = Usable(metadata, out status);
            if (opened == null)
            {
                completedCallback(status, null);
                return;
            }
            byte[] data;
            try
            {
                data = File.Exists(DataPath(opened.Filename)) ? File.ReadAllBytes(DataPath(opened.Filename)) : new byte[0];
            }
            catch (Exception e)
            {
                Debug.LogError("Saved game " + opened.Filename + ": " + e.Message);
                completedCallback(SavedGameRequestStatus.InternalError, null);
                return;
            }
            completedCallback(SavedGameRequestStatus.Success, data);
        }

        public void Delete(ISavedGameMetadata metadata)
        {
            SavedGameRequestStatus status;
            SavedGameMetadata opened = Usable(metadata, out status);
            if (opened == null) return;
            File.Delete(DataPath(opened.Filename));
            File.Delete(MetaPath(opened.Filename));
            opened.IsOpen = false;
            PlayGamesPlatform.Log("deleted saved game " + opened.Filename);
        }
    }
}
