// Stand-in for the AdMob SDK (GoogleMobileAds.Api): an ad loads at once, an interstitial is spent
// once shown, and each ad logs what it does instead of showing it.
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdSize
    {
        Banner
    }

    public enum AdPosition
    {
        Top
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";
        readonly List<string> testDevices = new List<string>();

        public override string ToString() => "test devices " + string.Join(", ", testDevices);

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                request.testDevices.Add(deviceId);
                return this;
            }

            /// <summary>
            /// Returns the same request each time, so devices added later still change it, whereas
            /// the SDK's Build makes a new request.
            /// </summary>
            public AdRequest Build() => request;
        }
    }

    public abstract class Ad
    {
        readonly string description;
        protected bool loaded;

        protected Ad(string description)
        {
            this.description = description;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Log("loaded, " + request);
        }

        public bool IsLoaded() => loaded;

        public void Show() => Log("shown");

        public void Destroy()
        {
            loaded = false;
            Log("destroyed");
        }

        protected void Log(string what) => Debug.Log(description + " " + what);
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base($"Banner {adUnitId} ({adSize}, {position})")
        {
        }

        public void Hide() => Log("hidden");
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base("Interstitial " + adUnitId)
        {
        }

        public new void Show()
        {
            base.Show();
            loaded = false;
        }
    }
}
