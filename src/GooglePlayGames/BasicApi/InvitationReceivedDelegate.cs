namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The signature for handlers told of an incoming multiplayer invitation and whether to accept
    /// it automatically.
    /// </summary>
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
