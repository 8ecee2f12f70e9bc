using Firebase.Database;
using Firebase.Extensions;
using System.Linq;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

namespace ZenveTec
{
    public class DatabaseManager : MonoBehaviour
    {
        public static event Action OnProcessCompleted;
        private static DatabaseReference appSettings;

        [Tooltip("[Editor Only] Load next scene after splash process complete. Please make sure that you have added splash scene to Build Settings.")]
        public bool loadNextScene;

        [Tooltip("Wait until splash animation complete.")]
        public float waitForSeconds = 3f;

        private static bool initialized;
        private bool isWaiting;
        private bool isCompleteLoading;
        private bool isProceedingBeforeComplete;
        private RezTween timeOutHandler;
        const float connectionTimeOut = 7f; //Seconds

        public event Action OnCompleteInitialize, OnFailInitialize;

        public static bool IsInitialized
        {
            get { return DatabaseManager.initialized; }
        }

        private EasyConfigFile Config { get { return EasyConfigFile.Instance; } }
        public bool HasInitialized { get { return initialized; } }

        void Start()
        {
            waitForSeconds = Mathf.Clamp(waitForSeconds, 0, 20);

            timeOutHandler = RezTween.DelayedCall(waitForSeconds + connectionTimeOut, ProceedBeforeComplete);

            if (waitForSeconds > 0)
            {
                isWaiting = true;
                RezTween.DelayedCall(waitForSeconds, () =>
                {
                    isWaiting = false;
                    ToNextScene();
                });
            }

            if (!DatabaseManager.initialized)
            {
                //Read bundle id
                string refID = Config.bundleIdAndroid;
                #if UNITY_IOS
                refID = Config.bundleIdIOS;
                #endif
                refID = refID.Replace('.', '-');

                //Read Database
                appSettings = FirebaseDatabase.DefaultInstance.GetReference("app-settings");
                appSettings.Child("global").ValueChanged += DatabaseManager_ValueChanged;
                ProcessGlobalData(() =>
                {
                    appSettings.Child(refID).GetValueAsync().ContinueWithOnMainThread(task =>
                    {
                        if (task.IsFaulted)
                        {
                            // Handle the error...
                            Debug.Log("Error loading values from database");
                            FailInitialize();
                        }
                        else if (task.IsCompleted)
                        {
                            DataSnapshot snapshot = task.Result;

                            Config.adUnitIdAndroid = (string)snapshot.Child("adUnitIdAndroid").GetValue(false);
                            Config.adUnitIdIOS = (string)snapshot.Child("adUnitIdIOS").GetValue(false);
                            Config.rewardedVideoIdAndroid = (string)snapshot.Child("rewardedVideoIdAndroid").GetValue(false);
                            Config.rewardedVideoIdIOS = (string)snapshot.Child("rewardedVideoIdIOS").GetValue(false);

                            Config.appLovinSdkKey = GetValueIfExists(snapshot, "appLovinSdkKey", Config.appLovinSdkKey);
                            Config.androidPublisherURL = GetValueIfExists(snapshot, "showMoreGamesAndroidURL", Config.androidPublisherURL);
                            Config.iosPublisherURL = GetValueIfExists(snapshot, "showMoreGamesIOSURL", Config.iosPublisherURL);
                            Config.replaceInterstitialAdWithBanner = GetValueIfExists(snapshot, "replaceInterstitialAdWithBanner", Config.replaceInterstitialAdWithBanner);
                            Config.hzReady = GetValueIfExists(snapshot, "hzReady", false);
                            CompleteInitialize();
                        }
                    });
                });
            }
            else
            {
                timeOutHandler.Destroy();
                isCompleteLoading = true;
                ToNextScene();
            }
        }

        private void ProceedBeforeComplete()
        {
            Debug.Log("Proceed before complete");
            isProceedingBeforeComplete = true;
            DontDestroyOnLoad(gameObject);
            LoadNextScene();
            
        }

        private void ProceedNoConnection()
        {
            if (OnFailInitialize != null)
            {
                OnFailInitialize.Invoke();
            }
            SceneManager.LoadScene(1);
        }

        private T GetValueIfExists<T>(DataSnapshot snapshot,string key, T defaultValue)
        {
            if (snapshot.HasChild(key))
            {
                return (T)snapshot.Child(key).GetValue(false);
            }
            else
            {
                return defaultValue;
            }
        }

        private void ProcessGlobalData(Action onComplete)
        {
            appSettings.Child("global").GetValueAsync().ContinueWithOnMainThread(task =>
            {
                if (task.IsFaulted)
                {
                    // Handle the error...
                    Debug.Log("Error loading global values");
                    FailInitialize();
                }
                else if (task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;

                    ApplyGlobalData(snapshot);
                    onComplete();
                }
            });
        }

        private void ApplyGlobalData(DataSnapshot snapshot)
        {
            Config.appLovinSdkKey = (string)snapshot.Child("appLovinSdkKey").GetValue(false);
            Config.androidPublisherURL = (string)snapshot.Child("showMoreGamesAndroidURL").GetValue(false);
            Config.iosPublisherURL = (string)snapshot.Child("showMoreGamesIOSURL").GetValue(false);
            Config.replaceInterstitialAdWithBanner = GetValueIfExists(snapshot, "replaceInterstitialAdWithBanner", Config.replaceInterstitialAdWithBanner);
            Config.hzPublisherID = (string)snapshot.Child("hzPublisherID").GetValue(false);

            MoreGamesManager.enabledOnServer = GetValueIfExists(snapshot, "enableMoreGames", MoreGamesManager.enabledOnServer);
            if (MoreGamesManager.Instance != null)
            {
                MoreGamesManager.Instance.ApplyConfig(Config);
            }
        }

        private void DatabaseManager_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (e.DatabaseError != null)
            {
                Debug.Log("Error getting the changed values");
                return;
            }
            DataSnapshot snapshot = e.Snapshot;
            ApplyGlobalData(snapshot);
        }

        private void CompleteInitialize()
        {
            EasyConfigFile.Instance.Save();
            Debug.Log("OnComplete");
            initialized = true;
            OnCompleteProcess();
            if (OnCompleteInitialize != null)
            {
                OnCompleteInitialize.Invoke();
            }
        }

        private void FailInitialize()
        {
            if (OnFailInitialize != null)
            {
                OnFailInitialize.Invoke();
            }
            OnCompleteProcess();
        }

        private void OnCompleteProcess()
        {
            if (this.timeOutHandler != null)
            {
                this.timeOutHandler.Destroy();
                this.timeOutHandler = null;
            }
            isCompleteLoading = true;
            ToNextScene();
            Debug.Log("Execute on complete " + DatabaseManager.OnProcessCompleted);
            if (DatabaseManager.OnProcessCompleted != null)
            {
                DatabaseManager.OnProcessCompleted();
            }
            if (isProceedingBeforeComplete)
            {
                Destroy(gameObject);
            }
            
        }

        private void ToNextScene()
        {
            if (Application.isMobilePlatform || loadNextScene)
            {
                if (!isWaiting && isCompleteLoading && !isProceedingBeforeComplete)
                {
                    LoadNextScene();
                }
            }
        }

        private void LoadNextScene()
        {
            SceneManager.LoadScene(1);
        }

        public static void CallOnComplete(Action callback)
        {
            if (DatabaseManager.initialized)
            {
                callback.Invoke();
            }
            else
            {
                DatabaseManager.OnProcessCompleted += callback;
            }
        }
    }
}
