/*
 * Tests that progress kept in Reg and ItemManager survives a restart, and drive the maze,
 * ball-cracking and collection scenes through simulated input given as Run commands. Each test
 * sets state or starts the game, moves through scenes with timed waits, then checks money, unlock
 * arrays, scene names and object state. Several tests call Restart and then StartGame to prove
 * that a change was written by the save and read back on load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void ProgressIsSavedAndBackAfterARestart()
    {
        Reg.money = 345;
        Reg.unlockedEggSet[2] = Reg.unlockedMachine[8] = Reg.unlockedMaze[4] = ItemManager.unlockedItem[30] = 1;
        Reg.Save();
        Restart();
        // Right after Restart the money reads 100, and it only returns to the saved 345 once
        // StartGame loads the save.
        Assert.Equal(100, Reg.money);
        StartGame();
        Assert.Equal(345, Reg.money);
        // Index 0 is 1 although this test never sets it, so egg set 0 counts as unlocked alongside
        // the saved index 2.
        Assert.Equal(new[] { 1, 0, 1, 0, 0 }, Reg.unlockedEggSet);
        Assert.Equal(1, Reg.unlockedMachine[8]);
        Assert.Equal(1, Reg.unlockedMaze[4]);
        Assert.Equal(1, ItemManager.unlockedItem[30]);
    }

    [Fact]
    public void KeysAndTiltRollTheEggAndAHoleScoresTwentyThenOpensCracking()
    {
        Reg.currentMaze = 2;
        StartGame();
        Run("load MazeScene", "wait 0.5");
        Assert.Equal("Sprites/Maze/2", Get<SpriteRenderer>("Maze").sprite.name);
        Run("hold D 1");
        Assert.True(Get<Rigidbody2D>("MazeBall").velocity.x > 0);
        Run("tilt 0 -1", "wait 1");
        Assert.True(Get<Rigidbody2D>("MazeBall").velocity.y < 0);
        Run("touch MazeBall Hole1", "touch MazeBall SpecialHole", "wait 0.3");
        // 120 is the starting 100 plus 20 for Hole1; the SpecialHole touch that follows adds
        // nothing and leaves no SpecialHoleFX, so only the first hole counts.
        Assert.Equal(120, Reg.money);
        Assert.Equal("+20", Get<Text>("FlyingText").text);
        Assert.Null(Find("SpecialHoleFX"));
        Assert.NotNull(Find("HoleFX"));
        Run("wait 1.5");
        Assert.Equal("BallCrackingScene", Scene);
        Restart();
        StartGame();
        // The 20 earned in the maze is still there after a restart, so scoring saves without an
        // explicit Reg.Save here.
        Assert.Equal(120, Reg.money);
    }

    [Fact]
    public void ASpecialHoleScoresAHundredWithItsEffect()
    {
        StartGame();
        Run("load MazeScene", "wait 0.5", "touch MazeBall SpecialHole", "wait 0.3");
        // The starting 100 plus 100 for the special hole gives 200, and the ball is placed at (0,
        // 4).
        Assert.Equal(200, Reg.money);
        Assert.Equal(new Vector3(0, 4), Find("MazeBall").transform.position);
        Assert.NotNull(Find("SpecialHoleFX"));
        Assert.Contains("[sound] Sounds/longStar", Output);
        Run("wait 1");
        Assert.Null(Find("FlyingText"));
    }

    [Fact]
    public void TapsCrackTheEggOpenTheCapsuleAndUnlockTheGift()
    {
        StartGame();
        Run("load BallCrackingScene", "wait 0.5");
        // Eleven taps half a second apart, then 2.5 more seconds, take the egg through to the
        // revealed gift.
        for (int i = 0; i < 11; i++) Run("click BallCrackingScene", "wait 0.5");
        Run("wait 2.5");
        Assert.Null(Find("Egg"));
        Assert.Null(Find("Chocolate"));
        Assert.Null(Find("TopCapsule"));
        // The gift is found as the first unlocked item, since nothing else was unlocked in this
        // test.
        int gift = System.Array.IndexOf(ItemManager.unlockedItem, 1);
        Assert.Equal("Sprites/Gifts/Item (" + gift + ")", Get<SpriteRenderer>("Gift").sprite.name);
        Assert.Equal(new[] { -90f, 55f, 150f }, new[] { "FinishButton", "CollectionButton", "ShopButton" }.Select(b => Get<RectTransform>(b).anchoredPosition.x));
        Assert.False(Reg.tutorialIsRunning);
        Run("press FinishButton", "wait 1");
        Assert.Equal("ClawMachineScene", Scene);
        Restart();
        StartGame();
        Assert.Equal(1, ItemManager.unlockedItem[gift]);
    }

    [Fact]
    public void TheCollectionShowsGiftsWithLockedOnesBlackAndViewsUnlockedOnes()
    {
        ItemManager.unlockedItem[5] = 1;
        StartGame();
        Run("load BallCrackingScene", "press CollectionButton", "wait 1");
        Assert.Equal("CollectionScene", Scene);
        // Item1 is locked, so its icon is tinted black and pressing it leaves the Viewer hidden;
        // Item5 was unlocked above and shows white.
        Assert.Equal(Color.black, Find("Item1").transform.GetChild(0).GetComponent<Image>().color);
        Assert.Equal(Color.white, Find("Item5").transform.GetChild(0).GetComponent<Image>().color);
        Run("press Item1");
        Assert.False(Find("Viewer").activeSelf);
        Run("press Item5");
        Assert.True(Find("Viewer").activeSelf);
        Assert.Equal("Sprites/Gifts/Item (5)", Get<Image>("Viewer").sprite.name);
    }
}
