using UnityEngine;

/// <summary>
/// Pulses the object's scale up and back for as long as it is on the object.
/// </summary>
public class ZoomInOutObject : MonoBehaviour
{
    Vector3 defaultScale;
    const float zoom = 1.1f;
    const float time = 0.5f;

    void Start()
    {
        defaultScale = transform.localScale;
        ZoomIn();
    }

    void ZoomIn()
    {
        LeanTween.scale(gameObject, defaultScale * zoom, time).setOnComplete(ZoomOut);
    }

    void ZoomOut()
    {
        LeanTween.scale(gameObject, defaultScale, time).setOnComplete(ZoomIn);
    }
}
