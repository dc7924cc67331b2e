// Stand-in for the TapTap SDK's TapTap.Achievement: achievements kept in memory (no server). The game counts the
// steps itself and calls Reach when an achievement's goal is met; the registered callback hears the SDK's start
// (InitData) and each achievement reached; reaching one and opening the achievement page are recorded (Engine.Record).
using System;
using System.Collections.Generic;
using System.Linq;
using TapTap.Common;
using UnityEngine;

namespace TapTap.Achievement
{
    public interface IAchievementCallback
    {
        void OnAchievementSDKInitSuccess();
        void OnAchievementSDKInitFail(TapError errorCode);
        void OnAchievementStatusUpdate(TapAchievementBean bean, TapError errorCode);
    }

    public class TapAchievementBean
    {
        public string id;
        public bool fullReached;
    }

    public static class TapAchievement
    {
        static IAchievementCallback callback;
        static bool showToast;
        static readonly Dictionary<string, TapAchievementBean> reached = new Dictionary<string, TapAchievementBean>();

        public static void RegisterCallback(IAchievementCallback achievementCallback) { callback = achievementCallback; }
        public static void InitData() { callback?.OnAchievementSDKInitSuccess(); }
        public static void SetShowToast(bool show) { showToast = show; }
        public static void ShowAchievementPage() { Engine.Record("TapTap achievement page opened"); }

        public static void GetLocalUserAchievementList(Action<List<TapAchievementBean>, TapError> onList)
        {
            onList(reached.Values.ToList(), null);
        }

        public static void Reach(string displayId)
        {
            if (reached.ContainsKey(displayId)) return;
            var bean = reached[displayId] = new TapAchievementBean { id = displayId, fullReached = true };
            Engine.Record("TapTap achievement reached: " + displayId + (showToast ? " (toast shown)" : ""));
            callback?.OnAchievementStatusUpdate(bean, null);
        }
    }
}
