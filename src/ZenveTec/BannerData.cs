using Firebase.Database;
using Firebase.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace ZenveTec
{
    /// <summary>
    /// One promoted game, read from the database node "more-games" (lists "featured" and "small"),
    /// with the URLs of its store page and pictures.
    /// </summary>
    public class BannerData
    {
        public string bundleID;
        public string marketURL;
        public string iconURL;
        public string bannerURL;
        public string portraitURL;
        public string landscapeURL;

        public static BannerData[] FeaturedBanners { get; private set; }
        public static BannerData[] SmallBanners { get; private set; }

        /// <summary>
        /// This app's bundle id, sent along with cross-promotion events.
        /// </summary>
        public static string SenderID
        {
            get { return EasyConfigFile.Instance.bundleIdAndroid; }
        }

        /// <summary>
        /// Asks Android's package manager whether the game can be launched on this device.
        /// </summary>
        public bool Installed
        {
            get
            {
                using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
                    AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
                    return packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID) != null;
                }
            }
        }

        public static void Load(Action onLoaded)
        {
            FirebaseDatabase.DefaultInstance.GetReference("more-games").GetValueAsync().ContinueWithOnMainThread(task =>
            {
                if (task.IsFaulted)
                {
                    Debug.Log("Error loading banner data");
                    return;
                }
                FeaturedBanners = Parse(task.Result.Child("featured"));
                SmallBanners = Parse(task.Result.Child("small"));
                onLoaded();
            });
        }

        static BannerData[] Parse(DataSnapshot snapshot)
        {
            List<object> list = snapshot.GetValue(false) as List<object> ?? new List<object>();
            return list.Cast<Dictionary<string, object>>().Select(game => new BannerData
            {
                bundleID = (string)game["bundleID"],
                marketURL = (string)game["marketURL"],
                iconURL = (string)game["icon"],
                bannerURL = (string)game["banner"],
                portraitURL = (string)game["portrait"],
                landscapeURL = (string)game["landscape"]
            }).ToArray();
        }

        public static BannerData[] GetNotInstalledBannerData()
        {
            return (FeaturedBanners ?? new BannerData[0]).Concat(SmallBanners ?? new BannerData[0]).Where(data => !data.Installed).ToArray();
        }

        public void LoadImage(RawImage image)
        {
            LoadTexture(bannerURL, image, null);
        }

        public void LoadBannerIcon(RawImage image, Action onComplete)
        {
            LoadTexture(iconURL, image, onComplete);
        }

        public void LoadBanner(CommonOrientation orientation, RawImage image, Action onComplete)
        {
            LoadTexture(orientation == CommonOrientation.Portrait ? portraitURL : landscapeURL, image, onComplete);
        }

        void LoadTexture(string url, RawImage image, Action onComplete)
        {
            UnityWebRequest request = UnityWebRequestTexture.GetTexture(url);
            request.SendWebRequest().completed += operation =>
            {
                if (request.result != UnityWebRequest.Result.Success)
                {
                    Debug.Log("Error loading " + url + ": " + request.error);
                    return;
                }
                image.texture = DownloadHandlerTexture.GetContent(request);
                if (onComplete != null)
                {
                    onComplete();
                }
            };
        }
    }
}
