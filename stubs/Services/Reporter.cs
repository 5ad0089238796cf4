// Stand-in for the analytics SDK (not the SDK): Reporter logs each call and sends nothing anywhere.
using UnityEngine;

/// <summary>
/// Analytics reporter: every event is only logged as "[analytics] ...".
/// </summary>
public static class Reporter
{
    public static void Init(string url, string appToken, string appId, string channel, string packageKey,
        string secretId, string secretKey, string eventToken, string extra)
    {
        Debug.Log("[analytics] init " + url + " " + appId + " " + channel);
    }

    public static void SetDebug(bool debug)
    {
    }

    public static void SendRealActiveEvent()
    {
        Debug.Log("[analytics] activation");
    }

    public static void SendEvent(string cat, string act, string lab, string val, string extra, string eid)
    {
        Debug.Log(("[analytics] " + cat + " " + act + " " + lab + " " + val).Trim());
    }
}
