// Stand-in for the Google Play Games plugin and its Android (Com.Google.Android.Gms) bindings: type names only.
namespace Com.Google.Android.Gms.Common.Api
{
    public class GoogleApiClient { }
    public class PendingResult<T> { }
    public class Status { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { }
    public class PlayerStats { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}
