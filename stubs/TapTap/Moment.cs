// Stand-in for the TapTap SDK's TapTap.Moment (the TapTap community page): opening it is recorded; fetching the new
// notices finds none (there is no server) and tells the callback so, with the SDK's "notices fetched" code.
using System;
using UnityEngine;

namespace TapTap.Moment
{
    public enum Orientation { ORIENTATION_PORTRAIT }

    public static class TapMoment
    {
        const int NoticesFetched = 20000;
        static Action<int, string> callback;

        public static void SetCallback(Action<int, string> onEvent) { callback = onEvent; }
        public static void Open(Orientation orientation) { Engine.Record("TapTap moment page opened (" + orientation + ")"); }
        public static void FetchNotification() { callback?.Invoke(NoticesFetched, "0"); }
    }
}
