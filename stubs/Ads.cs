// Stand-ins for the two ad SDKs: Chartboost (interstitials) and Vungle (rewarded videos). There is
// no ad service here: showing an ad raises its start event, and its end event follows a moment
// later on a later frame, on unscaled time, never inside the show call.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        /// <summary>Asked before an interstitial shows; a false answer keeps it from showing.</summary>
        public static event Func<CBLocation, bool> shouldDisplayInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;

        public static void showInterstitial(CBLocation location)
        {
            foreach (Func<CBLocation, bool> ask in shouldDisplayInterstitial?.GetInvocationList() ?? new Delegate[0])
                if (!ask(location)) return;
            Debug.Log("Chartboost: interstitial at " + location);
            Engine.After(2f, () => didDismissInterstitial?.Invoke(location));
        }

        internal static void Reset() { shouldDisplayInterstitial = null; didDismissInterstitial = null; }
    }
}

public class AdFinishedEventArgs : EventArgs { }

public static class Vungle
{
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

    public static void playAd(string placementID)
    {
        Debug.Log("Vungle: rewarded video " + placementID);
        onAdStartedEvent?.Invoke(placementID);
        Engine.After(3f, () => onAdFinishedEvent?.Invoke(placementID, new AdFinishedEventArgs()));
    }

    internal static void Reset() { onAdStartedEvent = null; onAdFinishedEvent = null; }
}
