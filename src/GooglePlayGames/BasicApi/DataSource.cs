namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Chooses whether a data request may be answered from the cache or must go to the network.
    /// </summary>
    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }
}
