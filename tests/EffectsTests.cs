/*
 * Checks the sound manager's audio sources, the hole effects in the maze and the extension
 * helpers. The sound tests count the AudioSource components on the SoundManager object, where the
 * first holds the music and each sounding effect adds one more.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests : GameTest
{
    static AudioSource[] Sources => Find("SoundManager").GetComponents<AudioSource>();

    [Fact]
    public void MusicPlaysAndEffectsGetTheirOwnSourceThatGoesAfterTheClip()
    {
        StartGame();
        SoundManager sound = SoundManager.instance;
        Assert.True(sound.musicSource.isPlaying);
        Assert.Same(sound.BGM, sound.musicSource.clip);
        // A one-shot effect adds a second source at the given volume, and that source is gone a
        // second later.
        Run("send SoundManager PlaySFX Sounds/crack 0.3");
        Assert.Equal(2, Sources.Length);
        Assert.Equal(0.3f, Sources[1].volume);
        Run("wait 1");
        Assert.Single(Sources);
        Run("send SoundManager SetMuteMusic");
        Assert.True(sound.musicSource.mute);
    }

    [Fact]
    public void MutedEffectsCreateNoSourceWhileLoopsAndNotesKeepTheirSource()
    {
        StartGame();
        // The two loop calls share one source, the later clip replacing the first, and the delayed
        // effect adds no source until 0.5 s have passed.
        Run("send SoundManager PlayLoopSFX Sounds/coin", "send SoundManager PlayLoopSFX Sounds/whip", "send SoundManager PlaySFXDelay Sounds/crack 0.5");
        Assert.Equal(2, Sources.Length);
        Assert.True(Sources[1].loop && Sources[1].isPlaying);
        Assert.Equal("Sounds/whip", Sources[1].clip.name);
        Run("wait 0.5");
        Assert.Equal(3, Sources.Length);
        Run("send SoundManager StopLoopSound", "send SoundManager PlayDoremi Mi 0.8");
        Assert.False(Sources[1].isPlaying);
        Assert.Equal("Sounds/DoReMi/Mi", Sources.Last().clip.name);
        // With effects muted, neither a direct nor a delayed effect adds a source, which leaves
        // only the music and loop sources.
        Run("wait 1", "send SoundManager SetMuteSFX", "send SoundManager PlaySFX Sounds/crack", "send SoundManager PlaySFXDelay Sounds/crack 0.1", "wait 0.2");
        Assert.Equal(2, Sources.Length);
    }

    [Fact]
    public void HoleEffectsMoveTheirObjectAndTheHelpUnlocks()
    {
        StartGame();
        Run("load MazeScene", "wait 0.5", "touch MazeBall SpecialHole", "wait 0.2");
        Vector3 hole = Find("HoleFX").transform.position, special = Find("SpecialHoleFX").transform.position;
        Run("wait 0.5");
        // HoleFX is expected 0.5 units from where it was after 0.5 s, and SpecialHoleFX lower than
        // before.
        Assert.Equal(0.5f, (Find("HoleFX").transform.position - hole).magnitude, 2);
        Assert.True(Find("SpecialHoleFX").transform.position.y < special.y);
        Run("send HoleFX Unlock");
        Assert.False(Get<CFX_InspectorHelp>("HoleFX").Locked);
    }

    [Fact]
    public void ExtensionHelpersDoWhatTheirNamesSay()
    {
        StartGame();
        GameObject go = Find("Ball1");
        // The asserts expect Move to set a coordinate and Slide to add to it: 1 + 0.5 = 1.5 and 2
        // - 1 = 1; locally 3 + 1 = 4.
        go.MoveX(1); go.SlideX(0.5f); go.MoveY(2); go.SlideY(-1); go.RotateZ(45);
        Assert.Equal(new Vector3(1.5f, 1), go.transform.position);
        Assert.Equal(45f, go.transform.eulerAngles.z);
        go.transform.SetParent(Find("Machine").transform);
        go.MoveLocalX(3); go.SlideLocalX(1); go.MoveLocalY(3); go.SlideLocalY(1);
        Assert.Equal(new Vector3(4, 4), go.transform.localPosition);
        RectTransform rt = Find("PanelTop").GetRectTransform();
        rt.MoveX(7); rt.MoveY(8);
        Assert.Equal(new Vector2(7, 8), rt.anchoredPosition);
        Input.mousePosition = new Vector3(2, 3);
        // A mouse at (2, 3) reads as unit position (2, 3), and the offset (1, 1) puts the ball at
        // (3, 4).
        go.SetToMousePos(1, 1);
        Assert.Equal(new Vector2(2, 3), ExtensionMethod.GetMouseUnitPos());
        Assert.Equal(new Vector3(3, 4), go.transform.position);
        go.GetSpriteRenderer().SetAlphaTo(0.5f);
        go.GetSpriteRenderer().DecreaseAlpha(0.7f);
        // Alpha is not clamped: 0.5 - 0.7 gives -0.2.
        Assert.Equal(-0.2f, go.GetSpriteRenderer().color.a, 3);
        int calls = 0;
        ExtensionMethod.DelayAction(() => calls++, 0.5f);
        // The action must not have run at 0.45 s and must have run exactly once by 0.55 s.
        Run("wait 0.45");
        Assert.Equal(0, calls);
        Run("wait 0.1");
        Assert.Equal(1, calls);
    }
}
