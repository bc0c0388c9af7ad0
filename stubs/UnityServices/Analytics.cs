// Stand-in for Unity's UnityEngine.Analytics.Analytics (the service cannot be had here): prints each custom event
// with its data, e.g. `[UnityAnalytics] CustomEvent game:start game_mode=0`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName)
        {
            Console.WriteLine("[UnityAnalytics] CustomEvent " + customEventName);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var pairs = eventData.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            Console.WriteLine(string.Join(" ", new[] { "[UnityAnalytics] CustomEvent", customEventName }.Concat(pairs)));
        }
    }
}
