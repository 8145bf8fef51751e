/*
 * Declares a result type that exposes a Status, and a generic callback whose onResult receives
 * such a result.
 */
using GooglePlayGames.Native.PInvoke;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }

    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}
