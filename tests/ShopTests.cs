/*
 * Tests the shop: buying after a confirmation with enough money, equipping owned items, refusing a
 * buy without funds, and cancelling. Price reads the label under each shop button, which shows a
 * cost, USE for an owned item or USED for the equipped one.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// The label is the first child of the button's first child.
    /// </summary>
    static string Price(string button) => Find(button).transform.GetChild(0).GetChild(0).GetComponent<Text>().text;

    [Fact]
    public void BuyingWithEnoughMoneyUnlocksEquipsPaysAndSavesThenOwnedItemsAreUsed()
    {
        Reg.money = 300;
        StartGame();
        Run("load ShopScene", "wait 0.5");
        // Machine 0 is owned and equipped from the start, so its button is disabled.
        Assert.Equal("USED", Price("Shop1-0"));
        Assert.False(Get<Button>("Shop1-0").interactable);
        Assert.Equal("200", Price("Shop1-1"));
        Run("press Shop1-1");
        Assert.Equal("ARE YOU SURE YOU WANT TO BUY THIS Machine Set FOR 200?", Find("ConfirmationText").GetComponent<Text>().text);
        Assert.Equal(0, Reg.unlockedMachine[1]);
        Run("press Yes");
        Assert.Null(Find("BuyConfirmation"));
        // Buying unlocks machine 1, equips it and takes 200 from 300, leaving 100.
        Assert.Equal((1, 1, 100), (Reg.unlockedMachine[1], Reg.currentMachine, Reg.money));
        Assert.Equal("USED", Price("Shop1-1"));
        Assert.Equal("USE", Price("Shop1-0"));
        // Pressing an owned item equips it without asking or charging.
        Run("press Shop1-0");
        Assert.Equal(0, Reg.currentMachine);
        Assert.Equal("USE", Price("Shop1-1"));
        Restart();
        Run("load ShopScene", "wait 0.5");
        // After a restart the shop shows machine 1 still unlocked, without StartGame being called.
        Assert.Equal((1, 100), (Reg.unlockedMachine[1], Reg.money));
    }

    [Fact]
    public void TooLittleMoneyShowsANotificationAndUnlocksNothing()
    {
        StartGame();
        // Maze item 1 costs more than the starting 100, so no confirmation opens and a
        // notification shows instead, gone after two seconds.
        Run("load ShopScene", "wait 0.5", "press Shop2-1");
        Assert.Null(Find("BuyConfirmation"));
        Assert.Equal("You don't have enough money to buy this item", Find("Message").GetComponent<Text>().text);
        Assert.Equal((0, 100), (Reg.unlockedMaze[1], Reg.money));
        Run("wait 2");
        Assert.Null(Find("Notification"));
    }

    [Fact]
    public void NoClosesTheConfirmationWithoutBuying()
    {
        StartGame();
        Run("load ShopScene", "wait 0.5", "press Shop1-2", "press No");
        Assert.Null(Find("BuyConfirmation"));
        Assert.Equal((0, 0, 100), (Reg.unlockedMachine[2], Reg.currentMachine, Reg.money));
    }
}
