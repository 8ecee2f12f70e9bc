using UnityEngine;

namespace ZenveTec
{
    /// <summary>
    /// Cross-promotion switch and publisher page, kept across scenes. The database step sets
    /// enabledOnServer and hands over the settings.
    /// </summary>
    public class MoreGamesManager : MonoBehaviour
    {
        public static MoreGamesManager Instance { get; private set; }
        public static bool enabledOnServer;
        private EasyConfigFile config;

        public bool IsEnabled
        {
            get { return enabledOnServer; }
        }

        void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void ApplyConfig(EasyConfigFile config)
        {
            this.config = config;
        }

        public void SyncActiveState(GameObject target)
        {
            target.SetActive(IsEnabled);
        }

        public void Show()
        {
            // Read when opened, so this app's own settings, applied after the global ones, win.
            string publisherURL = config.androidPublisherURL;
            #if UNITY_IOS
            publisherURL = config.iosPublisherURL;
            #endif
            Application.OpenURL(publisherURL);
        }
    }
}
