/*
 * Holds item counts and the item unlock table that Reg persists.
 */
using UnityEngine;

public class ItemManager
{
    public const int TotalItem = 30;
    public const int TotalEgg = 10;

    public static int[] unlockedItem = new int[TotalItem + 1];

}
