// Stand-in for the play-games service's GooglePlayGames.BasicApi: the client configuration and
// where saved games are read from.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        PlayGamesClientConfiguration(bool savedGames)
        {
            EnableSavedGames = savedGames;
        }

        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(savedGames);
            }
        }
    }

    public enum DataSource
    {
        ReadCacheOrNetwork
    }
}
