using UnityEngine;
using UnityEngine.UI;

namespace ZenveTec
{
    /// <summary>
    /// Spinner that turns one degree per frame and destroys itself once the watched image has a
    /// texture.
    /// </summary>
    public class LoadingIcon : MonoBehaviour
    {
        public RawImage imageToCheck;
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            transform.localEulerAngles += -Vector3.forward;
            if(imageToCheck != null && imageToCheck.texture != null)
            {
                Destroy(gameObject);
            }
        }
    }
}
