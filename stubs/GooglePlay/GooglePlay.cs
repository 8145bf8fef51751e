// Stand-in for the Google Play Games / GMS plugin: only the declarations src/Com and src/GooglePlayGames name; no behaviour.
namespace GooglePlayGames.Native.PInvoke
{
    public class Status { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public interface PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
    public interface PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}
