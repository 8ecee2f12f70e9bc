using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes behind a black cover: Goto fades it in and then loads the scene, FadeOut fades it
/// away at the start of the next one.
/// </summary>
public static class Scenes
{
    public static int SceneVisit;
    const float fadeTime = 0.5f;
    static bool progressLoaded = false;

    static GameObject CreateCover(float alpha)
    {
        GameObject cover = new GameObject("FadeCover");
        SpriteRenderer renderer = cover.AddComponent<SpriteRenderer>();
        renderer.sprite = Resources.Load<Sprite>("Sprites/UI/Fade");
        renderer.color = new Color(0, 0, 0, alpha);
        return cover;
    }

    public static void Goto(string sceneName)
    {
        LeanTween.alpha(CreateCover(0), 1, fadeTime).setOnComplete(() => {
            SceneManager.LoadScene(sceneName);
        });
    }

    public static void FadeOut()
    {
        // Saved progress is read once, when the first scene starts.
        if (!progressLoaded)
        {
            progressLoaded = true;
            Reg.Load();
        }
        GameObject cover = CreateCover(1);
        LeanTween.alpha(cover, 0, fadeTime).setOnComplete(() => {
            Object.Destroy(cover);
        });
    }
}
