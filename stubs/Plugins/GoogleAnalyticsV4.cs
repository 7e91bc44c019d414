// Stands in for the Google Analytics V4 plug-in: each hit is printed and kept.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public bool sendLaunchEvent;
    public List<string> Hits = new List<string>();

    public void StartSession()
    {
        Hit("session start");
        if (sendLaunchEvent)
            Hit("launch event");
    }

    public void LogScreen(string title) { Hit("screen " + title); }

    public void StopSession() { Hit("session stop"); }

    void Hit(string hit)
    {
        Hits.Add(hit);
        Engine.Print("[Analytics] " + hit);
    }
}
