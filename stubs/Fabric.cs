// Stand-in for Fabric Answers (Fabric.Answers), an analytics service that can't be had here: it logs each
// event to the console and records it. Not Fabric's code; written from the game's calls.
using System;
using System.Collections.Generic;

namespace Fabric.Answers
{
    public static class Answers
    {
        // Host API (not Fabric's): every event logged, in order
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
        {
            Events.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, customAttributes));
            Console.Out.WriteLine("[Answers] " + eventName);
        }
    }
}
