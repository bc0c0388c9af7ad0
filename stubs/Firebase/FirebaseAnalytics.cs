// Stand-in for Firebase's Firebase.Analytics (the SDK cannot be had here): prints each screen and event with its
// parameters, e.g. `[Firebase] LogEvent game_start game_mode=0`.
using System;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name;
        internal readonly object value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public override string ToString()
        {
            return name + "=" + Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public static class FirebaseAnalytics
    {
        public const string ParameterCurrency = "currency";
        public const string ParameterItemCategory = "item_category";
        public const string ParameterItemId = "item_id";
        public const string ParameterPrice = "price";
        public const string ParameterTransactionId = "transaction_id";

        /// <summary>
        /// screenClass is ignored here, while the Firebase SDK records it with the screen name.
        /// </summary>
        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Console.WriteLine("[Firebase] SetCurrentScreen " + screenName);
        }

        public static void LogEvent(string name)
        {
            Console.WriteLine("[Firebase] LogEvent " + name);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Console.WriteLine(string.Join(" ", new[] { "[Firebase] LogEvent", name }.Concat(parameters.Select(p => p.ToString()))));
        }
    }
}
