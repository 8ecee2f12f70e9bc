/*
 * Shows a pulsing house-ad banner for a randomly chosen game that is not installed, starting once
 * DatabaseManager's startup process has finished and if More Games is enabled. The image and label
 * stay hidden until Show runs as the icon-load callback. A new game is picked every updateInterval
 * seconds of fixed time and after every click. When no uninstalled game remains, an event is
 * logged once and the periodic refresh stops.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenveTec
{
    public class HouseAds : MonoBehaviour, IPointerClickHandler
    {
        public GameObject label;

        /// <summary>
        /// Holds the game currently shown. UpdateImage sets it, and the click handler reads it for
        /// the store URL and logging.
        /// </summary>
        private BannerData data;
        private RawImage image;
        private Vector3 defaultScale, targetScale;
        private bool upScale = true;
        /// <summary>
        /// The scale changes by a fixed amount per frame, so the pulse speed depends on frame rate.
        /// Going from 1.0 to 1.05 takes about 50 frames each way.
        /// </summary>
        private float increment = 0.001f;
        private bool hasInstalledAllGames;
        private float timeElapsed;

        [Tooltip("Update interval in seconds"), Range(10, 400)]
        public float updateInterval = 120;

        // Start is called before the first frame update
        void Start()
        {
            defaultScale = transform.localScale;
            // The pulse runs from the scale at Start up to 5% larger.
            targetScale = transform.localScale * 1.05f;
            image = GetComponent<RawImage>();
            image.enabled = false;
            label.SetActive(false);
            // LoadBannerData runs at once if the database is already initialized. Otherwise it
            // runs when DatabaseManager raises its completion event, which fires on failure as
            // well as on success.
            DatabaseManager.CallOnComplete(LoadBannerData);
        }

        private void LoadBannerData()
        {
            JalmevanAPI.MoreGames.SyncActiveState(gameObject);
            if (JalmevanAPI.MoreGames.IsEnabled)
            {
                BannerData.Load(OnLoadedBannerData);
            }
            else {
                Debug.Log("More Games feature is disabled. House Ads will not be shown.");
            }
        }

        private void OnLoadedBannerData()
        {
            UpdateImage();
            Debug.Log("Loaded banner data");
        }

        private void UpdateImage()
        {
            BannerData[] list = BannerData.GetNotInstalledBannerData();
            if(list.Length > 0)
            {
                // The integer Random.Range excludes its upper bound, so any index from 0 to
                // Length-1 can be chosen. The same game can come up twice in a row.
                data = list[Random.Range(0, list.Length)];
                // Show is passed as the callback of the icon load, so the image and label are
                // enabled from there.
                data.LoadBannerIcon(image, Show);
                JalmevanAPI.LogEvent("house_ads", "show", data.bundleID);
                Analytics.Log(data.bundleID, AnalyticsType.banner, AnalyticsImpression.show);
            }
            else if (!hasInstalledAllGames)
            {
                // The flag makes this branch log only once and also stops the FixedUpdate refresh.
                Debug.Log("You already installed all the games! Sugoi!");
                hasInstalledAllGames = true;
                JalmevanAPI.LogEvent("house_ads", "installed_all_games", BannerData.SenderID);
            }
        }

        private void Show()
        {
            Debug.Log("Show house ads banner");
            image.enabled = true;
            if (!label.activeInHierarchy)
            {
                label.SetActive(true);
            }
        }

        // Update is called once per frame
        void Update()
        {   
            // The pulse does not start until a texture has been assigned.
            if(image.texture == null)
            {
                return;
            }

            if (upScale)
            {
                // Only x is compared, which assumes uniform scale. The last step can overshoot the
                // target by up to one increment before the direction flips.
                if(transform.localScale.x < targetScale.x)
                {
                    transform.localScale += increment * Vector3.one;
                }
                else
                {
                    upScale = false;
                }
            }
            else
            {
                if(transform.localScale.x > defaultScale.x)
                {
                    transform.localScale -= increment * Vector3.one;
                }
                else
                {
                    upScale = true;
                }
            }
        }

        private void FixedUpdate()
        {
            // Time accumulates in fixed steps. With updateInterval at 120, the picture changes
            // about every two minutes of game time while the component is active.
            if (!hasInstalledAllGames)
            {
                timeElapsed += Time.fixedDeltaTime;
                if (timeElapsed >= updateInterval)
                {
                    timeElapsed = 0;
                    UpdateImage();
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData  )
        {
            // The store opens and the click is logged for the game shown, before UpdateImage picks
            // the next one.
            Application.OpenURL(data.marketURL);
            JalmevanAPI.LogEvent("house_ads", "click", data.bundleID);
            Analytics.Log(data.bundleID, AnalyticsType.banner, AnalyticsImpression.click);
            UpdateImage();
        }
    }

}
