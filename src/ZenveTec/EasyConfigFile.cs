/*
 * Holds the game's configuration as a ScriptableObject and hands out one shared instance. On first
 * access it loads the asset at Data/GameConfig through Resources, or creates a fresh in-memory
 * instance if no asset is found there. DatabaseManager and other callers read and overwrite these
 * public fields in place, so a value written at runtime is seen by every later reader of Instance.
 */
using System.Runtime.CompilerServices;
using UnityEngine;


namespace ZenveTec
{
    public class EasyConfigFile : ScriptableObject
    {
        const string pluginFolderName = "ZenveTec";
        const string filePath = "Data/GameConfig";

        public bool useGlobalBundleID = true;
        public string gameTitle;
        public string bundleIdAndroid;
        public string bundleIdIOS;
        public string bundleVersion;
        public string buildNumber;
        public string androidPublisherURL;
        public string iosPublisherURL;
        public string screenWidth;
        public string screenHeight;

        //Ad units
        public string adUnitIdAndroid;
        public string adUnitIdIOS;
        public string rewardedVideoIdAndroid;
        public string rewardedVideoIdIOS;
        public string appLovinSdkKey;
        public string hzPublisherID;
        public bool hzReady;
        public bool replaceInterstitialAdWithBanner;

        /// <summary>
        /// Created lazily on first read, and later reads return the same object. Unity's null check
        /// also treats a destroyed object as null, so in that case a new one is created.
        /// </summary>
        public static EasyConfigFile Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = EasyConfigFile.Create();
                }
                return _instance;
            }
        }

        private static EasyConfigFile _instance;

        private static EasyConfigFile Create()
        {
            // The Resources path has no file extension and is resolved under any Resources folder.
            EasyConfigFile easyConfigFile = Resources.Load<EasyConfigFile>(filePath);
            if (easyConfigFile == null)
            {
                // The fallback instance holds only the field initialisers, such as
                // useGlobalBundleID = true, and is not saved as an asset.
                easyConfigFile = EasyConfigFile.CreateInstance<EasyConfigFile>();
            }
            return easyConfigFile;
        }

        public void Save()
        {
        }

        private void OnDestroy()
        {
        }

    }
}
