/*
 * Global static game state covering money, current selections, unlock tables and upgrade prices,
 * saved to and loaded from PlayerPrefs. Save and Load go through SaveIntArray and LoadIntArray,
 * which turn each array into a comma-separated string and back. Load overwrites a value only when
 * its key exists, so on a first run the defaults stay.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Reg
{
    public static int currentBall = 1;
    public static int money = 100;
    public static bool tutorialIsRunning = true;
    public static int currentEggSet = 0; // 0 - 4
    public static int[] unlockedEggSet = new int[] { 1, 0, 0, 0, 0 }; // 0 - 4
    public static int currentMachine = 0; //0 - 8
    public static int[] unlockedMachine = new int[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 }; // 0 - 8
    public static int currentMaze = 0; // 0 - 4
    public static int[] unlockedMaze = new int[] { 1, 0, 0, 0, 0 }; // 0 - 4
    /// <summary>
    /// The rows are 5, 9 and 5 entries long, the same lengths as the egg-set, machine and maze
    /// unlock arrays.
    /// </summary>
    public static int[][] upgradePrices = new int[][]
    {
        new int[] {0, 250, 500, 750, 1000 },
        new int[] {0, 200, 200, 400, 400, 600, 600, 800, 800 },
        new int[] {0, 250, 500, 750, 1000 }
    };

    /// <summary>
    /// PlayerPrefs keys used by both Save and Load.
    /// </summary>
    const string UNLOCKED_EGG_SET = "UNLOCKED_EGG_SET";
    const string UNLOCKED_MACHINE = "UNLOCKED_MACHINE";
    const string UNLOCKED_MAZE = "UNLOCKED_MAZE";
    const string MONEY = "MONEY";
    const string ITEMS = "ITEMS";





    /// <summary>
    /// Random.Range with ints excludes its upper bound, so set 2 yields 21 to 30. A currentEggSet
    /// outside 0 to 4 falls through and returns 1.
    /// </summary>
    public static int GetRandomEgg()
    {
        int randomEggType = 1;

        switch (currentEggSet)
        {
            case 0:
                randomEggType = UnityEngine.Random.Range(1, 11);
                break;
            case 1:
                randomEggType = UnityEngine.Random.Range(11, 21);
                break;
            case 2:
                randomEggType = UnityEngine.Random.Range(21, 31);
                break;
            case 3:
                randomEggType = UnityEngine.Random.Range(31, 41);
                break;
            case 4:
                randomEggType = UnityEngine.Random.Range(41, 51);
                break;
        }

        return randomEggType;
    }

    /// <summary>
    /// The default egg set becomes "1,0,0,0,0". The array needs at least one element, because the
    /// final comma is removed with Substring.
    /// </summary>
    static void SaveIntArray(int[] array, string saveName)
    {
        string s = string.Empty;
        for (int i = 0; i < array.Length; i++)
        {
            s += array[i] + ",";
        }
        s = s.Substring(0, s.Length - 1);

        PlayerPrefs.SetString(saveName, s);
    }
    /// <summary>
    /// Parses each stored number with int.Parse and writes it into the passed array. Positions
    /// beyond the stored count keep their earlier values.
    /// </summary>
    static int[] LoadIntArray(string saveName, int[] originalArray)
    {
        List<int> li = new List<int>();
        string[] strArray = PlayerPrefs.GetString(saveName).Split(',');
        // This is the same reference as originalArray, so the caller's static array is changed in
        // place and then returned.
        int[] newArray = originalArray;
        for (int i = 0; i < strArray.Length; i++)
        {
            li.Add(int.Parse(strArray[i]));
            newArray[i] = li[i];
        }

        return newArray;
    }

    public static void Save()
    {
        PlayerPrefs.SetInt(MONEY, money);
        SaveIntArray(unlockedEggSet, UNLOCKED_EGG_SET);
        SaveIntArray(unlockedMachine, UNLOCKED_MACHINE);
        SaveIntArray(unlockedMaze, UNLOCKED_MAZE);
        SaveIntArray(ItemManager.unlockedItem, ITEMS);
    }

    /// <summary>
    /// Apply this before any code reads money or the unlock arrays.
    /// </summary>
    public static void Load()
    {
        if (PlayerPrefs.HasKey(MONEY))
            money = PlayerPrefs.GetInt(MONEY);

        if (PlayerPrefs.HasKey(UNLOCKED_EGG_SET))
            unlockedEggSet = LoadIntArray(UNLOCKED_EGG_SET, unlockedEggSet);

        if (PlayerPrefs.HasKey(UNLOCKED_MACHINE))
            unlockedMachine = LoadIntArray(UNLOCKED_MACHINE, unlockedMachine);

        if (PlayerPrefs.HasKey(UNLOCKED_MAZE))
            unlockedMaze = LoadIntArray(UNLOCKED_MAZE, unlockedMaze);

        if (PlayerPrefs.HasKey(ITEMS))
            ItemManager.unlockedItem = LoadIntArray(ITEMS, ItemManager.unlockedItem);
    }
}
