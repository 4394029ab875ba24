// Stand-in for the play-games service's GooglePlayGames.BasicApi: the client configuration and
// where saved games are read from.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    public enum DataSource
    {
        ReadCacheOrNetwork
    }
}
