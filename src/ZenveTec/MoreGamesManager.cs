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
        private string publisherURL;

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
            publisherURL = config.androidPublisherURL;
            #if UNITY_IOS
            publisherURL = config.iosPublisherURL;
            #endif
        }

        public void SyncActiveState(GameObject target)
        {
            target.SetActive(IsEnabled);
        }

        public void Show()
        {
            Application.OpenURL(publisherURL);
        }
    }
}
