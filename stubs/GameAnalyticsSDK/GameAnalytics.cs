// Stand-in for the GameAnalytics SDK's GameAnalyticsSDK.GameAnalytics (the SDK cannot be had here): prints each
// event. The SDK's enums are in src/GameAnalyticsSDK/GameAnalytics.cs, whose usings name the namespaces below.
using System;
using System.Globalization;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            Console.WriteLine("[GameAnalytics] NewDesignEvent " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Console.WriteLine("[GameAnalytics] NewDesignEvent " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Console.WriteLine("[GameAnalytics] NewBusinessEvent " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
        }
    }
}

namespace GameAnalyticsSDK.Setup { }
namespace GameAnalyticsSDK.Wrapper { }
namespace GameAnalyticsSDK.Net.HTTP { }
namespace GameAnalyticsSDK.Net.Setup.Wrapper { }
