using UnityEngine;

namespace ZenveTec
{
    /// <summary>
    /// Entry point of the ad networks, kept across scenes. The networks themselves are not part of
    /// this project.
    /// </summary>
    public class AdManager : MonoBehaviour
    {
        public static AdManager Instance { get; private set; }

        void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
