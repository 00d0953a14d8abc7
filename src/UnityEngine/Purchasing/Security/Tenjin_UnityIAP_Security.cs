/*
 * Holds byte data for Unity IAP security checks and declares signatures for the Google Play Games
 * and GameAnalytics APIs. Each Tangle class Base64-decodes its data field once, when the type is
 * initialized, and its Data() rebuilds the bytes from that field, its order table and its key
 * through a helper in the same namespace. The remaining interfaces, delegate and enums declare
 * signatures and values only.
 */
using System;

namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        /// <summary>
        /// Runs the helper on every call; the output is not cached here.
        /// </summary>
        public static byte[] Data()
        {
            return Obfuscator.DeObfuscate(data, order, key);
        }

        /// <summary>
        /// All static field initializers run before Data() can first execute, so order, key and
        /// data are set even though data is declared last.
        /// </summary>
        private static int[] order = new int[] { 8,34,2,38,55,35,39,54,52,26,13,54,23,42,59,19,22,47,59,48,24,53,36,43,56,53,39,58,40,36,46,39,38,39,40,39,40,49,59,55,47,47,52,50,54,48,51,51,52,55,54,51,59,54,54,59,57,59,58,59,60 };
        private static int key = 164;

        private static byte[] data = Convert.FromBase64String("l5L+lMaVr5StoqfxoKK3pvH3lbcmpaSirY4i7CJTx8ChpZQlVpSOoqCit6bx95W3lLWip/Ggrreu5dTU9sHIzcXKx8GEy8qE0MzN14THwdYr1yXEYr//rYs2Flzg7FTEnDqxUayPoqWhoaOmpbK6zNDQ1Neei4vT0M3CzcfF0MGExt2ExcrdhNTF1tAMeNqGkW6BcX2rcs9wBoCHtVMFCP0Doa3Ys+TytbrQdxMvh5/jB3HLFZT8SP6glijMFyu5esHXW8P6wRiE5+WUJqWGlKmirY4i7CJTqaWlpZGWlZCUl5L+s6mXkZSWlJ2WlZCUEZ4JUKuqpDavFYWyitBxmKl/xrLGyMGE19DFysDF1sCE0MHWydeExRO/GTfmgLaOY6u5Euk4+sds7ySzbb3WUfmqcdv7P1aBpx7xK+n5qVWrOZlXj+2MvmxaahEdqn36uHJvmamirY4i7CJTqaWloaGkpyalpaT4oaSnJqWrpJQmpa6mJqWlpEA1Da2SPeiJ3BNJKD94V9M/VtJ205TrZQ8H1Tbj9/FlC4vlF1xfR9RpQgfogEZPdRPUe6vhRYNuVcncSUMRs7PT04rF1NTIwYrHy8mLxdTUyMHHxcrAhMfLysDN0M3LyteEy8KE0dfBmYLDhC6XzlOpJmt6TweLXffO/8DDK6wQhFNvCIiEy9QSm6WUKBPna9TIwYT2y8vQhOfllLqzqZSSlJCWfZLbZSPxfQM9HZbmX3xx1TraBfbdhMXX19HJwdeExcfHwdTQxcrHwS+9LXpd78hRow+GlKZMvJpc9K131sXH0M3HwYTX0MXQwcnBytDXipSUtaKn8aCut67l1NTIwYTtyseKlcjBhO3Kx4qVgpSAoqfxoK+3ueXUiuQCU+Pp26z6lLuip/G5h6C8lLLelCal0pSqoqfxuaulpVugoKempaz6lCaltaKn8bmEoCalrJQmpaCUjiLsIlOppaWhoaSUxpWvlK2ip/G7ISchvz2Z45NWDT/kKohwFTS2fDE63qgA4y//cLKTl29gq+lqsM111MjBhOfB1tDNws3HxdDNy8qE5dHb5Qw8XXVuwjiAz7V0Bx9Av45nu6KUq6Kn8bm3paVboKGUp6WlW5S5lCagH5QmpwcEp6alpqalppSpoq0aUNc/SnbAq2/d65B8Bppd3FvPbM3CzcfF0M3LyoTl0dDMy9bN0N2VuzV/uuP0T6FJ+t0giU+SBvPo8UijSNmdJy/3hHecYBUbPuuuz1uPWKKn8bmqoLKgsI90zeMw0q1aUM8pgpSAoqfxoK+3ueXU1MjBhOfB1tDQzMvWzdDdlbKUsKKn8aCnt6nl1IiEx8HW0M3CzcfF0MGE1MvIzcfdhMvChNDMwYTQzMHKhMXU1MjNx8UksI90zeMw0q1aUM8piuQCU+Pp27KUsKKn8aCnt6nl1NTIwYT2y8vQ4dq76M/0MuUtYNDGr7Qn5SOXLiWExcrAhMfB1tDNws3HxdDNy8qE1GTHl9NTnqOI8k9+q4Wqfh7XvesRi5QlZ6Ksj6KloaGjpqaUJRK+JRftfNI7l7DBBdMwbYmmp6WkpQcmpcCRh7Hvsf25FzBTUjg6a/QeZfz09A4ucX5AWHSto5MU0dGF");
    };

    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return Obfuscator.DeObfuscate(data, order, key);
        }

        private static int[] order = new int[] { 5,11,9,5,12,5,7,8,10,13,11,13,12,13,14 };
        private static int key = 200;

        private static byte[] data = Convert.FromBase64String("GOOGLEPLAYPUBLICKEYPLACEHOLDERAA");
    };
}

namespace Com.Google.Android.Gms.Common.Api {
    public interface Result {
        Status getStatus();
    }

    /// <summary>
    /// The constraint limits callbacks to types that implement Result, so onResult can always reach
    /// getStatus.
    /// </summary>
    public interface ResultCallback<R> where R : Result {
        void onResult(R arg_Result_1);
    }
}

namespace Com.Google.Android.Gms.Games.Stats {
    public interface Stats {
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }

    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {
        PlayerStats getPlayerStats();
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork, ReadNetworkOnly
    }
}

namespace GooglePlayGames {
    /// <summary>
    /// Same shape as the achievement progress calls in BlGameCenterInterface: an id, a double
    /// progress and an Action&lt;bool&gt; callback.
    /// </summary>
    internal delegate void ReportProgress (string id, double progress, Action<bool> callback);

    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(string playerId, bool reset);

        /// <summary>
        /// Reports through a callback with a status code and stats rather than through a return
        /// value.
        /// </summary>
        void GetPlayerStats(System.IntPtr apiClientPtr, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
    }

    internal interface TokenClient
    {
        /// <summary>
        /// GetEmail comes in two forms: one returns a string at once, the other passes a status
        /// code and a string to a callback.
        /// </summary>
        string GetEmail();

        void GetEmail(System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, string> callback);

        string GetAccessToken();

        void GetIdToken(string serverClientId, System.Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}

namespace GameAnalyticsSDK
{
	/// <summary>
	/// Explicit numbers with Undefined = 0 keep each value fixed even if the members are reordered.
	/// </summary>
	public enum GAGender
	{
		Undefined = 0,
		male = 1,
		female = 2
	}

	/// <summary>
	/// Severity values climb from Debug = 1 to Critical = 5, so a numeric comparison orders them by
	/// level.
	/// </summary>
	public enum GAErrorSeverity
	{
		Undefined = 0,
		Debug = 1,
		Info = 2,
		Warning = 3,
		Error = 4,
		Critical = 5
	}

	public enum GAResourceFlowType
	{
		Undefined = 0,
		Source = 1,
		Sink = 2
	}

	public enum GAProgressionStatus
	{
		Undefined = 0,
		Start = 1,
		Complete = 2,
		Fail = 3
	}
}
