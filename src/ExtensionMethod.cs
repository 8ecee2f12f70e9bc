/*
 * Static helpers that let a GameObject, RectTransform or SpriteRenderer change one coordinate, one
 * colour channel or one component without the caller copying structs. Each position helper reads
 * the current value into a local, changes one axis, and writes the whole value back, either
 * replacing the axis (Move) or adding to it (Slide). Other helpers follow the mouse in world
 * space, swap sprites, toggle a particle system, and run a callback after a delay.
 */
using UnityEngine;

public static class ExtensionMethod
{
    /// <summary>
    /// Sets the absolute Z Euler angle in degrees and leaves X and Y as they were.
    /// </summary>
    public static void RotateZ(this GameObject go, float angle)
    {
        // The value is copied, edited and assigned back because C# does not allow changing a field
        // of the struct that a property returns.
        Vector3 rot = go.transform.eulerAngles;
        rot.z = angle;
        go.transform.eulerAngles = rot;
    }
    public static void MoveX(this GameObject go, float pos)
    {
        Vector3 p = go.transform.position;
        p.x = pos;
        go.transform.position = p;
    }
    /// <summary>
    /// Adds to the world X rather than replacing it, so x = 2 with val = 0.5 gives 2.5.
    /// </summary>
    public static void SlideX(this GameObject go, float val)
    {
        Vector3 p = go.transform.position;
        p.x += val;
        go.transform.position = p;
    }
    /// <summary>
    /// Works in the parent's space, so the world position still follows any parent transform.
    /// </summary>
    public static void MoveLocalX(this GameObject go, float pos)
    {
        Vector3 p = go.transform.localPosition;
        p.x = pos;
        go.transform.localPosition = p;
    }

    public static void SlideLocalX(this GameObject go, float val)
    {
        Vector3 p = go.transform.localPosition;
        p.x += val;
        go.transform.localPosition = p;
    }
    public static void MoveX(this RectTransform rt, float pos)
    {
        // anchoredPosition is a Vector2, so the Z of this local is dropped when it is assigned
        // back.
        Vector3 p = rt.anchoredPosition;
        p.x = pos;
        rt.anchoredPosition = p;
    }
    public static void MoveY(this GameObject go, float pos)
    {
        Vector3 p = go.transform.position;
        p.y = pos;
        go.transform.position = p;
    }
    public static void SlideY(this GameObject go, float val)
    {
        Vector3 p = go.transform.position;
        p.y += val;
        go.transform.position = p;
    }
    public static void MoveLocalY(this GameObject go, float pos)
    {
        Vector3 p = go.transform.localPosition;
        p.y = pos;
        go.transform.localPosition = p;
    }

    public static void SlideLocalY(this GameObject go, float val)
    {
        Vector3 p = go.transform.localPosition;
        p.y += val;
        go.transform.localPosition = p;
    }
    public static void MoveY(this RectTransform rt, float pos)
    {
        Vector3 p = rt.anchoredPosition;
        p.y = pos;
        rt.anchoredPosition = p;
    }
    public static void SetToMousePos(this GameObject go, float offsetX = 0f, float offsetY = 0f)
    {
        // Only X and Y follow the cursor: the object's own Z replaces the converted Z so its depth
        // stays the same.
        Vector3 mousePos = Input.mousePosition;
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);
        mousePos.z = go.transform.position.z;
        mousePos.x += offsetX;
        mousePos.y += offsetY;
        go.transform.position = mousePos;
    }
    /// <summary>
    /// This is a plain static call rather than an extension, and the Vector2 result keeps only X
    /// and Y of the world point.
    /// </summary>
    public static Vector2 GetMouseUnitPos()
    {
        Vector2 mousePos = Input.mousePosition;
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);
        return mousePos;
    }
    public static SpriteRenderer GetSpriteRenderer(this GameObject go)
    {
        return go.GetComponent<SpriteRenderer>();
    }
    public static void ChangeSprite(this GameObject go, Sprite spr)
    {
        go.GetComponent<SpriteRenderer>().sprite = spr;
    }
    public static void ChangeSprite(this GameObject go, string path)
    {
        // The path is resolved under a Resources folder, and if no sprite is found Resources.Load
        // returns null, which clears the sprite.
        go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(path);
    }
    public static void ChangeImageSprite(this GameObject go, Sprite spr)
    {
        go.GetComponent<UnityEngine.UI.Image>().sprite = spr;
    }
    public static void ChangeImageSprite(this RectTransform rt, Sprite spr)
    {
        rt.GetComponent<UnityEngine.UI.Image>().sprite = spr;
    }
    public static RectTransform GetRectTransform(this GameObject go)
    {
        return go.GetComponent<RectTransform>();
    }
    /// <summary>
    /// The alpha is not clamped here, so 0.3 minus 0.5 stores -0.2.
    /// </summary>
    public static void DecreaseAlpha(this SpriteRenderer renderer, float value)
    {
        Color col = renderer.color;
        col.a -= value;
        renderer.color = col;
    }
    public static void SetAlphaTo(this SpriteRenderer renderer, float value)
    {
        Color col = renderer.color;
        col.a = value;
        renderer.color = col;
    }
    /// <summary>
    /// Acts only on the ParticleSystem on this object itself, not on its children.
    /// </summary>
    public static void StopParticleSystems(this GameObject go)
    {
        go.GetComponent<ParticleSystem>().Stop();
    }
    public static void PlayParticleSystems(this GameObject go)
    {
        go.GetComponent<ParticleSystem>().Play();
    }
    /// <summary>
    /// Uses a new empty GameObject as a timer: an alpha tween lasting delay seconds runs only for
    /// its completion callback, which calls act and then destroys the helper object.
    /// </summary>
    public static void DelayAction(System.Action act, float delay)
    {
        GameObject go = new GameObject();
        LeanTween.alpha(go, 0f, delay).setOnComplete(() =>
        {
            act();
            Object.Destroy(go); 
            return;
        });
    }
}
