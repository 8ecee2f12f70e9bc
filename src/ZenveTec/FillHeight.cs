/*
 * Keeps this RectTransform's height equal to the container's height minus the heights of an
 * optional top and bottom sibling and a spacing, clamped at zero. Update recalculates only when
 * spacing, either sibling's sizeDelta, or this object's own sizeDelta differs from the values
 * cached after the last pass. It also runs in edit mode. When the component is added or reset,
 * Reset fills the sibling fields from the neighbouring children in the parent's list.
 */
using UnityEngine;

namespace ZenveTec
{
    [ExecuteInEditMode]
    public class FillHeight : MonoBehaviour
    {
        public RectTransform topSibling, bottomSibling;
        public RectTransform container;
        public float spacing = 15;
        private RectTransform rectTransform;
        private Vector2 lastTopSiblingSize;
        private Vector2 lastBottomSiblingSize;
        private Vector2 lastSizeDelta;
        private float lastSpacing;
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
        /// The neighbours are cast to RectTransform, so they must be UI elements. For the first or
        /// last child, the matching field is left as it was.
        /// </summary>
        private void Reset()
        {
            int index = transform.GetSiblingIndex();
            if (index > 0)
            {
                topSibling = (RectTransform)transform.parent.GetChild(index - 1);
            }
            if (index < transform.parent.childCount - 1)
            {
                bottomSibling = (RectTransform)transform.parent.GetChild(index + 1);
            }

            Debug.Log("Sibling index " +index+ ", Child count: " + transform.parent.childCount);
        }

        // Use this for initialization
        void Start()
        {
            // Update uses this cached cast, so the component must sit on a UI object.
            rectTransform = (RectTransform)transform;
        }

        // Update is called once per frame
        void Update()
        {
            // Because this object's own sizeDelta is also watched, any outside write to its size
            // triggers a recalculation that replaces it on the next frame.
            if (lastSpacing != spacing || HasDifferentValue(GetSizeDelta(topSibling), lastTopSiblingSize) || HasDifferentValue(GetSizeDelta(bottomSibling), lastBottomSiblingSize) || HasDifferentValue(rectTransform.sizeDelta, lastSizeDelta))
            {
                Vector2 newSize = rectTransform.sizeDelta;
                float occupied = 0;

                if (topSibling != null)
                {
                    occupied += topSibling.rect.height;
                    Debug.Log("Top occupied area: " + topSibling.rect.height);
                }

                if (bottomSibling != null)
                {
                    occupied += bottomSibling.rect.height;
                    Debug.Log("Bottom occupied area: " + bottomSibling.rect.height);
                }

                // With neither sibling set, occupied stays zero and the size is left alone.
                // Example: container 1000, top 200, bottom 150 and spacing 15 give a height of
                // 635.
                if (occupied != 0)
                {
                    newSize.y = container.rect.height - occupied - spacing;
                    if (newSize.y < 0)
                    {
                        newSize.y = 0;
                    }

                    // The size is written only when it differs. The cache below then records it,
                    // so the next frame sees no change.
                    if (rectTransform.sizeDelta != newSize)
                    {
                        rectTransform.sizeDelta = newSize;
                        Debug.Log("Update size to: " + newSize);
                    }
                }

                // The caches are refreshed even when nothing was written, so this block runs once
                // per change rather than on every frame.
                lastTopSiblingSize = GetSizeDelta(topSibling);
                lastBottomSiblingSize = GetSizeDelta(bottomSibling);
                lastSizeDelta = rectTransform.sizeDelta;
                lastSpacing = spacing;
            }
        }

        Vector2 GetSizeDelta(RectTransform rTransform)
        {
            return rTransform != null ? rTransform.sizeDelta : Vector2.zero;
        }

        bool HasDifferentValue(Vector2 a, Vector2 b)
        {
            return a.x != b.x || a.y != b.y;
        }

        bool HasChanged(RectTransform rTransform)
        {
            if(rTransform != null)
            {
                Debug.Log(rTransform.name + " has changed? " + rTransform.hasChanged);
            }

            return rTransform != null ? rTransform.hasChanged : false;
        }
    }
}
