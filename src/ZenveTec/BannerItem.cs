using UnityEngine;
using UnityEngine.UI;

namespace ZenveTec
{
    /// <summary>
    /// Base of a banner that shows one promoted game: its data, an install button for a game not
    /// installed yet, and a loading icon while the picture is missing.
    /// </summary>
    public class BannerItem : MonoBehaviour
    {
        public Button installButton;
        public GameObject loadingIcon;
        protected BannerData data;

        public virtual void SetData(BannerData data)
        {
            this.data = data;
        }

        public void CheckInstallState()
        {
            installButton.gameObject.SetActive(!data.Installed);
        }

        public void UpdateLoadingIcon(Texture texture)
        {
            loadingIcon.SetActive(texture == null);
        }
    }
}
