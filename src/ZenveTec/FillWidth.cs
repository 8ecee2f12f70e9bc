/*
 * Sets this RectTransform's width to the container's width minus the left sibling's width and a
 * spacing, clamped at zero, and also runs in edit mode. The width is recomputed only on frames
 * where the left sibling's hasChanged flag is set. The flag is cleared here, so other code that
 * reads the same flag will not see it afterwards.
 */
using UnityEngine;

namespace ZenveTec
{
    [ExecuteInEditMode]
    public class FillWidth : MonoBehaviour
    {
        public float spacing = 15;
        public RectTransform container, leftSibling;
        private RectTransform rectTransform;
        private Vector2 lastLeftSize;
        private Vector2 lastSizeDelta;
        private static Camera _currentCamera;
        private static Camera CurrentCamera
        {
            get
            {
                if (_currentCamera == null)
                {
                    _currentCamera = Camera.main;
                }
                return _currentCamera;
            }
        }

        /// <summary>
        /// Takes the previous child of the parent as the left sibling. The first child gets none.
        /// </summary>
        void Reset()
        {
            int index = transform.GetSiblingIndex();
            if (index > 0)
            {
                leftSibling = (RectTransform)transform.parent.GetChild(index - 1);
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            rectTransform = (RectTransform)transform;
        }

        // Update is called once per frame
        void Update()
        {
            Vector2 newSize = rectTransform.sizeDelta;
            float occupied = 0;

            // Unity sets hasChanged on transform changes but never clears it. Clearing it here
            // makes each change cause one recomputation.
            if (leftSibling != null && leftSibling.hasChanged)
            {
                occupied += leftSibling.rect.width;
                Debug.Log("left occupied area changed to: " + leftSibling.rect.width);
                leftSibling.hasChanged = false;
            }

            if (occupied != 0)
            {
                // Example: container 800, left sibling 300 and spacing 15 give 485. A left sibling
                // of zero width leaves occupied at zero, so the size is not updated.
                newSize.x = container.rect.width - occupied - spacing;
                if (newSize.x < 0)
                {
                    newSize.x = 0;
                }

                if (rectTransform.sizeDelta != newSize)
                {
                    rectTransform.sizeDelta = newSize;
                }
            }
        }

        bool HasDifferentValue(Vector2 a, Vector2 b)
        {
            return a.x != b.x || a.y != b.y;
        }
    }
}
