// Stand-in for the TapTap SDK's TapTap.Bootstrap: start-up (TapBootstrap.Init with a TapConfig) and the signed-in
// user (TDSUser). There is no server: guest and TapTap logins succeed at once, and, as the SDK keeps its session on
// the device, who is signed in is kept in PlayerPrefs, so it outlives a restart.
using System.Threading.Tasks;
using UnityEngine;

namespace TapTap.Bootstrap
{
    public enum RegionType { CN }

    public class TapConfig
    {
        public class Builder
        {
            public Builder ClientID(string clientId) { return this; }
            public Builder ClientToken(string clientToken) { return this; }
            public Builder ServerURL(string serverUrl) { return this; }
            public Builder RegionType(RegionType regionType) { return this; }
            public TapConfig ConfigBuilder() { return new TapConfig(); }
        }
    }

    public static class TapBootstrap
    {
        public static void Init(TapConfig config) { }
    }

    public class TDSUser
    {
        const string Key = "TapTapStandIn.SignedIn";
        internal const string TapTapName = "TapTap玩家", GuestName = "游客";

        public string Username { get; private set; }

        // The name of who is signed in (TapTapName or GuestName), or "" while nobody is.
        internal static string SignedIn => PlayerPrefs.HasKey(Key) ? PlayerPrefs.GetString(Key) : "";

        public static Task<TDSUser> GetCurrent()
        {
            var name = SignedIn;
            return Task.FromResult(name == "" ? null : new TDSUser { Username = name });
        }

        public static Task<TDSUser> LoginWithTapTap() { return SignIn(TapTapName); }
        public static Task<TDSUser> LoginAnonymously() { return SignIn(GuestName); }

        static Task<TDSUser> SignIn(string name)
        {
            PlayerPrefs.SetString(Key, name);
            PlayerPrefs.Save();
            Engine.Record("TapTap signed in: " + name);
            return GetCurrent();
        }
    }
}
