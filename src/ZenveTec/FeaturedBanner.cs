/*
 * Shows one featured game from BannerData in a RawImage, opens its store page when the install
 * button is pressed, and logs show and click impressions. After each accepted SetData call,
 * further data is ignored for ten seconds, which Update counts down. A show impression is logged
 * only when the bundle ID differs from the last one logged, so repeated data for the same game
 * counts once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZenveTec
{
    public class FeaturedBanner : BannerItem
    {
        public RawImage image;
        private float time;
        private const float timeOut = 10;
        string lastShowID = string.Empty;
        /// <summary>
        /// Starts true so the first SetData is applied. SetData clears it, and Update sets it back
        /// once timeOut seconds have passed.
        /// </summary>
        private bool allowDataChanges = true;

        // Start is called before the first frame update
        void Start()
        {
            installButton.onClick.AddListener(ShowOnMarket);
        }

        private void ShowOnMarket()
        {
            Application.OpenURL(data.marketURL);
            JalmevanAPI.LogEvent("featured_show_on_market");
            Analytics.Log(data.bundleID, AnalyticsType.feature, AnalyticsImpression.click);
        }

        // Update is called once per frame
        void Update()
        {
            UpdateLoadingIcon(image.texture);
            if (!allowDataChanges)
            {
                // Time accumulates only while locked. At 60 fps, about 600 frames reach the
                // 10-second timeOut, and then the counter restarts from zero.
                time += Time.deltaTime;
                if (time >= timeOut)
                {
                    allowDataChanges = true;
                    time = 0;
                    Debug.Log("Allow data changes in featured banner");
                }
            }
        }

        /// <summary>
        /// Calls that arrive during the lock are dropped, not queued. Data offered in those ten
        /// seconds is lost unless SetData is called again after the lock ends.
        /// </summary>
        public override void SetData(BannerData data)
        {
            if (allowDataChanges)
            {
                base.SetData(data);
                data.LoadImage(image);
                Debug.Log("Set featured banner data: " + data.bundleID);
                if (data.bundleID != lastShowID)
                {
                    Analytics.Log(data.bundleID, AnalyticsType.feature, AnalyticsImpression.show);
                    lastShowID = data.bundleID;
                }

                CheckInstallState();
                allowDataChanges = false;
            }
        }

        private void OnEnable()
        {
            CheckInstallState();
            // The log dereferences data, so data must already be set when the object becomes
            // active.
            Debug.Log("Enabled with data " + data.bundleID);
        }
    }
}
