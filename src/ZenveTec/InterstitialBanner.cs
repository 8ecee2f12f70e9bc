/*
 * Shows a full-screen promotional banner for a randomly chosen uninstalled game, preferring
 * featured banners over small ones. Load picks the game and calls SetOrientation. SetOrientation
 * sizes the image, swapping width and height for portrait, and asks the BannerData to load the
 * matching texture, clearing IsReady until OnCompleteLoadBanner raises OnReady. Show requires More
 * Games to be enabled and IsReady, then caches the displayed texture for the current orientation;
 * Hide clears both caches and raises OnClose. Update applies SetOrientation whenever the
 * orientation field is changed from outside.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace ZenveTec
{
    public class InterstitialBanner : MonoBehaviour
    {
        public RawImage image;
        /// <summary>
        /// These sizes are for landscape. Portrait uses them swapped, giving 700 by 1000 with the
        /// defaults.
        /// </summary>
        public float width = 1000, height = 700;

        public CommonOrientation orientation;

        public GameObject loadingIcon;
        public Action OnClose;

        BannerData data;
        /// <summary>
        /// Filled only by Show and emptied by Hide, so a texture is reused across orientation
        /// changes only while the banner is showing.
        /// </summary>
        private Texture2D portraitTexture, landscapeTexture;

        /// <summary>
        /// Starts at the enum's default value. If orientation starts at another value, the first
        /// Update applies it.
        /// </summary>
        private CommonOrientation lastOrientation;
        public event Action OnReady;

        public bool IsReady { get; private set; }

        void Start()
        {

        }

        void Update()
        {
            if (lastOrientation != orientation)
            {
                SetOrientation(orientation);
            }
        }

        public void SetOrientation(CommonOrientation orientation)
        {
            RectTransform rectTransform = image.rectTransform;
            if (orientation == CommonOrientation.Portrait)
            {
                rectTransform.sizeDelta = new Vector2(height, width);
            }   
            else
            {
                rectTransform.sizeDelta = new Vector2(width, height);
            }

            // Both fields are set so Update stops reapplying the same orientation.
            this.orientation = lastOrientation = orientation;
            Texture2D texture = (orientation == CommonOrientation.Portrait) ? portraitTexture : landscapeTexture;
            // With no cached texture and data set, a new load starts and IsReady drops. With data
            // still null, nothing loads and IsReady is left as it was.
            if (texture == null)
            {
                if (data != null)
                {
                    loadingIcon.SetActive(true);
                    IsReady = false;
                    data.LoadBanner(orientation, image, OnCompleteLoadBanner);
                    Debug.Log("Load banner with orientation: " + orientation); 
                }
            }
            // When nothing is cached, this assigns null after the load has been requested.
            image.texture = texture;
        }

        void OnCompleteLoadBanner()
        {
            IsReady = true;
            Debug.Log("Interstitial is ready");
            if(OnReady != null)
            {
                OnReady();
                // OnReady is cleared after it fires, so each subscriber runs at most once and must
                // subscribe again for the next load.
                OnReady = null;
            }
        }

        /// <summary>
        /// Load banner with specific orientation.
        /// </summary>
        /// <param name="orientation"></param>
        public void Load(CommonOrientation orientation)
        {
            Debug.Log("Load interstitial banner...");
            //Find random banner
            BannerData[] list = GetNotInstalledData(BannerData.FeaturedBanners);
            // Small banners are used only when no featured game is left uninstalled or no featured
            // list exists.
            if(list.Length == 0)
            {
                list = GetNotInstalledData(BannerData.SmallBanners);
            }
            // If no game is left, data keeps its previous value and no load starts.
            if (list.Length > 0)
            {
                data = list[UnityEngine.Random.Range(0, list.Length)];
                SetOrientation(orientation);
            }
        }

        public void Load()
        {
            Load(orientation);
        }

        BannerData[] GetNotInstalledData(BannerData[] list)
        {
            // A null list is treated as empty.
            if(list == null)
            {
                return new BannerData[0];
            }

            BannerData data;
            List<BannerData> dataList = new List<BannerData>();
            for (int i = 0; i < list.Length; i++)
            {
                data = list[i];
                if (!data.Installed)
                {
                    dataList.Add(data);
                }
            }

            return dataList.ToArray();
        }

        /// <summary>
        /// Show the banner.
        /// </summary>
        public void Show()
        {
            if (!MoreGamesManager.Instance.IsEnabled)
            {
                Debug.Log("Interstitial is disabled");
                return;
            }

            if (!IsReady)
            {
                Debug.Log("Interstitial is not ready");
                return;
            }
            Debug.Log("Show interstitial banner");
            // Caching casts image.texture, so the displayed texture must be a Texture2D.
            if (orientation == CommonOrientation.Portrait)
            {
                portraitTexture = (Texture2D)image.texture;
            }
            else
            {
                landscapeTexture = (Texture2D)image.texture;
            }

            loadingIcon.SetActive(false);
            gameObject.SetActive(true);
            JalmevanAPI.LogEvent("show_interstitial_banner", "orientation", orientation.ToString());
            LogToAnalytics(AnalyticsImpression.show);
        }

        /// <summary>
        /// Hide the banner.
        /// </summary>
        public void Hide()
        {
            // With both caches cleared, the next SetOrientation starts a fresh texture load.
            gameObject.SetActive(false);
            landscapeTexture = portraitTexture = null;
            if (OnClose != null)
            {
                OnClose();
            }
        }

        /// <summary>
        /// Bring the player to banner's app page on App Market.
        /// </summary>
        public void OpenMarketLink()
        {
            Application.OpenURL(data.marketURL);
            JalmevanAPI.LogEvent("open_market_url", "banner_interstitial", data.bundleID);
            LogToAnalytics(AnalyticsImpression.click);
        }

        private void LogToAnalytics(AnalyticsImpression impression)
        {
            // Any orientation other than Landscape is logged as portrait.
            if (orientation == CommonOrientation.Landscape)
            {
                Analytics.Log(data.bundleID, AnalyticsType.landscape, impression);
            }
            else
            {
                Analytics.Log(data.bundleID, AnalyticsType.portrait, impression);
            }
        }
    }
}
