// Stand-in for the NORDETRA ad SDK (not the SDK): every ad is ready, "plays" at once and raises its close event.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rewarded ads: always ready; Show logs "[ads] rewarded {slot}" and closes at once with the reward given.
/// </summary>
public static class NORDETRARewardsAds
{
    public static event Action<string, bool> onCloseHandler;

    public static bool IsReady(string slotId)
    {
        return true;
    }

    public static void Show(string slotId)
    {
        Debug.Log("[ads] rewarded " + slotId);
        Action<string, bool> handler = onCloseHandler;
        if (handler != null)
        {
            handler(slotId, true);
        }
    }
}

/// <summary>
/// Interstitial ads: Load always succeeds; Show logs "[ads] interstitial {slot}", unloads the slot and closes at once.
/// </summary>
public static class NORDETRAInterstitialAds
{
    private static readonly HashSet<string> s_Loaded = new HashSet<string>();

    public static event Action<string> onCloseHandler;

    public static void Load(string slotId)
    {
        s_Loaded.Add(slotId);
        Debug.Log("[ads] interstitial loaded " + slotId);
    }

    public static bool IsLoaded(string slotId)
    {
        return s_Loaded.Contains(slotId);
    }

    public static void Show(string slotId)
    {
        Debug.Log("[ads] interstitial " + slotId);
        s_Loaded.Remove(slotId);
        Action<string> handler = onCloseHandler;
        if (handler != null)
        {
            handler(slotId);
        }
    }
}
