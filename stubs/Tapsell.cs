// Stand-in for the Tapsell rewarded-video ad plug-in. Every zone has an ad unless a test's own call
// to Tapsell.SetAdAvailable says there is none; showing an ad reports a completed view.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapsellSDK
{
    public class TapsellAd
    {
        public string adId;
    }

    public class TapsellError
    {
    }

    public class TapsellAdFinishedResult
    {
        public bool completed;
    }

    public class TapsellShowOptions
    {
        public const int ROTATION_LOCKED_PORTRAIT = 1;
        public bool backDisabled;
        public bool immersiveMode;
        public int rotationMode;
        public bool showDialog;
    }

    public static class Tapsell
    {
        private static Action<TapsellAdFinishedResult> rewardListener;
        private static HashSet<string> zonesWithoutAd = new HashSet<string>();
        private static int ads;

        /// <summary>
        /// For tests only: whether the zone has an ad to give.
        /// </summary>
        public static void SetAdAvailable(string zoneId, bool available)
        {
            if (available)
            {
                zonesWithoutAd.Remove(zoneId);
            }
            else
            {
                zonesWithoutAd.Add(zoneId);
            }
        }

        public static void initialize(string appKey)
        {
            Engine.Print("Tapsell initialized");
        }

        public static void setRewardListener(Action<TapsellAdFinishedResult> listener)
        {
            rewardListener = listener;
        }

        public static void requestAd(string zoneId, bool cached, Action<TapsellAd> onAdAvailable, Action<string> onNoAdAvailable, Action<TapsellError> onError, Action<string> onNoNetwork, Action<TapsellAd> onExpiring)
        {
            if (zonesWithoutAd.Contains(zoneId))
            {
                onNoAdAvailable(zoneId);
                return;
            }
            onAdAvailable(new TapsellAd { adId = zoneId + "-ad" + ++ads });
        }

        public static void showAd(string adId, TapsellShowOptions showOptions)
        {
            Engine.Print("Ad shown: " + adId);
            rewardListener(new TapsellAdFinishedResult { completed = true });
        }
    }
}
