/*
 * Drives the claw machine scene with text commands and checks what follows: the coin animation and
 * tutorial hints, the handle and keys that move the claw, a grab that carries a ball to the exit
 * and opens the maze with its egg, taps on the machine, and the skin and egg set read from Reg.
 * Each test begins with StartGame or InsertCoin, runs commands such as click, wait, hold and
 * touch, then reads positions and components of objects found by name.
 */
using UnityEngine;
using Xunit;

public class ClawMachineTests : GameTest
{
    /// <summary>
    /// World x of the claw; the tests treat -1 as its start and a band from 1.6 to 1.66 on either
    /// side as its borders.
    /// </summary>
    static float ClawX => Find("Claw").transform.position.x;

    [Fact]
    public void CoinInsertAnimationUnlocksTheClawAndAdvancesTheTutorial()
    {
        StartGame();
        Assert.True(Find("TutorialCoin").activeSelf);
        Run("click Coin", "wait 0.3");
        // At 0.3 s the coin is still on its way: not yet inserted, though its ZoomInOutObject is
        // already gone.
        Assert.False(ClawMachineScene.instance.coinInserted);
        Assert.Null(Get<ZoomInOutObject>("Coin"));
        Run("wait 0.9");
        Assert.True(ClawMachineScene.instance.coinInserted);
        Assert.Equal(-4.9f, Find("Coin").transform.position.y);
        Assert.False(Find("TutorialCoin").activeSelf);
        Assert.True(Find("TutorialHandle").activeSelf);
        Assert.False(Get<CircleCollider2D>("Coin").enabled);
        Assert.Contains("[sound] Sounds/coin", Output);
    }

    [Fact]
    public void TheClawIgnoresHandleKeysAndGrabBeforeTheCoin()
    {
        StartGame();
        // All of this input comes before the coin, so the claw must stay at x -1 and the pole at
        // its rest height of 6.5.
        Run("mouse 0 -4", "down Controller", "wait 0.5", "up Controller", "hold D 1", "key Space", "wait 1");
        Assert.Equal(-1f, ClawX);
        Assert.Equal(6.5f, Find("Pole").transform.localPosition.y);
    }

    [Fact]
    public void DraggingTheHandleTiltsItAndAcceleratesTheClawUntilReleased()
    {
        InsertCoin();
        Run("mouse -1 -4", "down Controller", "wait 0.25");
        Assert.Equal(-30f, Find("Handle").transform.eulerAngles.z);
        float x = ClawX;
        Run("wait 0.25");
        // The claw covers more ground in the second quarter second than in the first, which shows
        // it speeding up.
        Assert.True(ClawX - x > x - -1f);
        x = ClawX;
        // Dragging past the handle to the other side reverses the claw.
        Run("mouse -4 -4", "wait 0.3");
        Assert.True(ClawX < x);
        Run("up Controller", "wait 0.5");
        x = ClawX;
        Run("wait 0.5");
        // After release the claw keeps the same x, the handle returns to upright and the grab hint
        // appears.
        Assert.Equal(x, ClawX);
        Assert.Equal(0f, Find("Handle").transform.eulerAngles.z, 3);
        Assert.True(Find("TutorialGrab").activeSelf);
    }

    [Fact]
    public void KeysMoveTheClawAndItStopsAtTheBorders()
    {
        InsertCoin();
        Run("hold D 0.5");
        Assert.True(ClawX > -1f);
        Run("hold D 5");
        // However long a key is held, the claw ends inside the border band and never goes past it.
        Assert.InRange(ClawX, 1.6f, 1.66f);
        Run("hold A 8");
        Assert.InRange(ClawX, -1.66f, -1.6f);
    }

    [Fact]
    public void GrabCatchesABallCarriesItToTheDropAndItsEggOpensTheMaze()
    {
        InsertCoin();
        Run("key Space", "wait 1");
        Assert.True(Find("Pole").transform.localPosition.y < 6.5f);
        // Both balls touch the catcher, yet only Ball2 is expected at the drop (claw at x 2.07);
        // both end up dynamic again, and Ball2 becomes a trigger.
        Run("touch Ball2 BallCatcher", "touch Ball3 BallCatcher", "wait 6");
        Assert.Equal(2.07f, ClawX, 3);
        Assert.Equal(Find("BallCatcher").transform, Find("Ball2").transform.parent);
        Assert.Equal(6.5f, Find("Pole").transform.localPosition.y);
        Assert.Equal(RigidbodyType2D.Dynamic, Get<Rigidbody2D>("Ball2").bodyType);
        Assert.Equal(RigidbodyType2D.Dynamic, Get<Rigidbody2D>("Ball3").bodyType);
        Assert.True(Get<CircleCollider2D>("Ball2").isTrigger);
        int egg = Get<Ball>("Ball2").id;
        // Ball2 reaching the exit loads the maze, with that ball's id as the current ball and the
        // matching mini egg sprite.
        Run("touch Ball2 BallExit", "wait 1");
        Assert.Equal("MazeScene", Scene);
        Assert.Equal(egg, Reg.currentBall);
        Assert.Equal("Sprites/MiniEggs/" + egg, Get<SpriteRenderer>("MazeBall").sprite.name);
    }

    [Fact]
    public void AnEmptyGrabComesBackUpAndCanGrabAgain()
    {
        InsertCoin();
        // Ball1 touches the catcher only after 1.5 s of descent, and the asserts expect it left
        // behind: unparented, dynamic, with the claw free to move and grab again.
        Run("key Space", "wait 1.5", "touch Ball1 BallCatcher", "wait 4");
        Assert.Equal(6.5f, Find("Pole").transform.localPosition.y);
        Assert.Null(Find("Ball1").transform.parent);
        Assert.Equal(RigidbodyType2D.Dynamic, Get<Rigidbody2D>("Ball1").bodyType);
        Run("hold D 0.5");
        Assert.True(ClawX > -1f);
        Run("key Space", "wait 1");
        Assert.True(Find("Pole").transform.localPosition.y < 6.5f);
    }

    [Fact]
    public void TappingTheMachinePushesOnlyTheBallsNearTheTap()
    {
        StartGame();
        // Before the coin, a tap at (-1.5, -2.3) moves nothing; after it, Ball1 near the tap gets
        // upward speed while Ball5 stays still.
        Run("mouse -1.5 -2.3", "click Machine");
        Assert.Equal(Vector2.zero, Get<Rigidbody2D>("Ball1").velocity);
        Run("click Coin", "wait 1.2", "click Machine");
        Assert.True(Get<Rigidbody2D>("Ball1").velocity.y > 0);
        Assert.Equal(Vector2.zero, Get<Rigidbody2D>("Ball5").velocity);
        Assert.Contains("[sound] Sounds/punch", Output);
    }

    [Fact]
    public void WithoutTheTutorialAHintShowsAfterFourSecondsAndHidesOnAction()
    {
        StartGame();
        // With the tutorial off, the reloaded scene must still hide the coin hint at 3.5 s and
        // show it by 4.5 s, then hide it once the coin is used.
        Reg.tutorialIsRunning = false;
        Run("load ClawMachineScene", "wait 3.5");
        Assert.False(Find("TutorialCoin").activeSelf);
        Run("wait 1");
        Assert.True(Find("TutorialCoin").activeSelf);
        Run("click Coin", "wait 1.2");
        Assert.False(Find("TutorialCoin").activeSelf);
        Run("wait 3.1");
        Assert.True(Find("TutorialHandle").activeSelf);
    }

    [Fact]
    public void MachineSkinAndEggSetFollowTheShopChoice()
    {
        // Set after the constructor's Restart and before StartGame, so they are in place when the
        // scene loads; egg set 2 must give ball ids 21 to 30.
        Reg.currentMachine = 3;
        Reg.currentEggSet = 2;
        StartGame();
        Assert.Equal("Sprites/Machine/3/Front", Get<SpriteRenderer>("FrontBox").sprite.name);
        Assert.Equal("Sprites/Machine/3/Back", Get<SpriteRenderer>("BackBox").sprite.name);
        for (int i = 1; i <= 5; i++) Assert.InRange(Get<Ball>("Ball" + i).id, 21, 30);
    }
}
