/*
 * Serializable holder for player progress, purchase counts, settings flags and local-level data.
 * Each field starts at its type's default: an empty string, zero, false or an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GlobalStat
{
    public string Guid = string.Empty;
    public string NotifID = string.Empty;
    /// <summary>
    /// new int() and new bool() give 0 and false, the same values the fields would have if left
    /// uninitialized.
    /// </summary>
    public int LastCompletedLevel = new int();
    public int TotalPlay = new int();
    public int TotalPurchase = new int();
    public bool Rated = new bool();
    public bool Joined = new bool();
    public bool JoorinoVisited = new bool();
    public int Coins = new int();
    public bool IsJoorinoInstalled = new bool();
    public bool IsJangoolakInstalled = new bool();
    public bool InstallingJoorino = new bool();
    public bool InstallingJangoolak = new bool();
    public bool LocalLevelCreated = new bool();
    public List<string> LocalLevelWords = new List<string>();
    public string LocalLevelTitle = string.Empty;
    public int AccountNumber = new int();
}
