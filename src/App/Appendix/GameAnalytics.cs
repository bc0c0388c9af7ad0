/*
 * Reports gameplay, rewarded-video, unlock and purchase events to up to three analytics back ends:
 * Unity Analytics custom events, GameAnalytics design or business events, and Firebase events.
 * Event names are kept in colon-separated form, and each Firebase call first replaces every colon
 * with an underscore. Every Track method except TrackScreen returns early in debug builds;
 * TrackGameOver does this through the mode-specific method it forwards to. Not every method feeds
 * all three services: used chances go only to Firebase, mission game-overs skip GameAnalytics, and
 * purchases skip Unity Analytics.
 */
using App.Models;
using Firebase.Analytics;
using GameAnalyticsSDK;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

namespace App.Appendix
{
    public static class GameAnalytics
    {
        /// <summary>
        /// Event names; the ones holding "{0}" are format strings filled in with string.Format
        /// before sending.
        /// </summary>
        private static string kEventGameStart = "game:start";
        private static string kEventEndlessGameOver = "game:gameover";
        private static string kEventMissionGameOver = "game:mission:gameover";
        /// <summary>
        /// Filled with the endless games count, so the third game sends "game:gameover:3".
        /// </summary>
        private static string kEventGameOverByGameCount = "game:gameover:{0}";
        private static string kEventVideoRewarded = "video:rewarded";
        private static string kEventVideoCancelled = "video:cancelled";
        private static string kEventUnlockedBallFormat = "ball:unlocked:{0}";

        /// <summary>
        /// Has no colon, so the Replace call in TrackUsedChance leaves it unchanged.
        /// </summary>
        private static string kEventUsedChance = "UsedChance";

        private static string kEventPurchasedProduct = "purchased_product";

        private static string kEventDoubleXPReward = "double:xp:rewarded";

        private static string kParamTime = "time";

        private static string kParamScore = "score";

        private static string kParamShoots = "shots";

        private static string kParamHighscore = "highscore";

        private static string kParamSecondChance = "second_chance";

        private static string kParamPurchased = "purchased";

        private static string kParamCancelledByUser = "cancelled_by_user";

        private static string kParamGameMode = "game_mode";

        private static string kParamGoal = "goal";

        /// <summary>
        /// Not gated on debug builds, unlike the other methods; it only sets the current Firebase
        /// screen name, with null as the screen class.
        /// </summary>
        public static void TrackScreen(string name)
        {
            FirebaseAnalytics.SetCurrentScreen(name, null);
        }

        public static void TrackGameStart(GameConfig config)
        {
            // Debug builds send nothing to any back end.
            if (Debug.isDebugBuild)
            {
                return;
            }

            // The mode enum is cast to int, so both the dictionary entry and the Firebase
            // parameter carry its numeric value.
            var data = new Dictionary<string, object>
            {
                { kParamGameMode, (int) config.Mode }
            };
            Analytics.CustomEvent(kEventGameStart, data);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(kEventGameStart);

            Parameter[] firebaseData = new Parameter[]
            {
                new Parameter( kParamGameMode, (int) config.Mode )
            };
            // "game:start" is sent to Firebase as "game_start".
            FirebaseAnalytics.LogEvent(kEventGameStart.Replace(':', '_'), firebaseData);
        }

        public static void TrackUsedChance()
        {
            if (Debug.isDebugBuild)
            {
                return;
            }

            FirebaseAnalytics.LogEvent(kEventUsedChance.Replace(':', '_'));
        }

        public static void TrackGameOver(GameConfig config, GameResult result)
        {
            // Challenge games report nothing, and a mode not listed here also falls through with
            // no event.
            switch(config.Mode)
            {
                case GameConfig.GameMode.Endless:
                    TrackEndlessGameOver(config, result);
                    break;

                case GameConfig.GameMode.Challenge:
                    break;

                case GameConfig.GameMode.Mission:
                    TrackMissionGameOver(config, result);
                    break;
            }
        }

        private static void TrackEndlessGameOver(GameConfig config, GameResult result)
        {
            if (Debug.isDebugBuild)
            {
                return;
            }

            // Best score is read from the Player singleton at the time of the call and sent
            // alongside this game's score.
            var highscore = Singleton<Player>.Instance.GetBestScore();
            // The Unity Analytics payload keeps the flags as bools and the score, shots and time
            // as returned.
            var data = new Dictionary<string, object>
            {
                { kParamScore, result.Score },
                { kParamShoots, result.GetMetric(GameResult.Metric.Shoots) },
                { kParamTime, result.ElapsedTime},
                { kParamHighscore, highscore },
                { kParamSecondChance, result.UsedChance },
                { kParamCancelledByUser, result.CancelledByUser }
            };
            Analytics.CustomEvent(kEventEndlessGameOver, data);
            // GameAnalytics gets the score as the design event's value.
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(kEventEndlessGameOver, result.Score);

            var gamesCount = Singleton<Player>.Instance.EndlessGamesCount;
            // A per-count event is sent only for the first ten endless games: a count of 3 sends
            // "game:gameover:3", while 11 or more sends none. It reuses the same payload and
            // score.
            if (gamesCount <= 10)
            {
            var gameOverByCountEventName = string.Format(kEventGameOverByGameCount, gamesCount);
                Analytics.CustomEvent(gameOverByCountEventName, data);
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(gameOverByCountEventName, result.Score);
            }

            // Firebase parameters receive the bool flags as 1 or 0 instead of true or false.
            Parameter[] firebaseData = new Parameter[]
            {
                new Parameter( kParamScore, result.Score ),
                new Parameter( kParamShoots, result.GetMetric(GameResult.Metric.Shoots) ),
                new Parameter( kParamTime, result.ElapsedTime ),
                new Parameter( kParamHighscore, highscore ),
                new Parameter( kParamSecondChance, result.UsedChance ? 1 : 0 ),
                new Parameter( kParamCancelledByUser, result.CancelledByUser ? 1 : 0 )
            };
            FirebaseAnalytics.LogEvent(kEventEndlessGameOver.Replace(':', '_'), firebaseData);
        }

        private static void TrackMissionGameOver(GameConfig config, GameResult result)
        {
            if (Debug.isDebugBuild)
            {
                return;
            }

            var highscore = Singleton<Player>.Instance.GetBestScore();
            // Same payload as the endless game-over plus whether the mission goal succeeded.
            var data = new Dictionary<string, object>
            {
                { kParamGoal, result.SucceededGoal },
                { kParamScore, result.Score },
                { kParamShoots, result.GetMetric(GameResult.Metric.Shoots) },
                { kParamTime, result.ElapsedTime},
                { kParamHighscore, highscore },
                { kParamSecondChance, result.UsedChance },
                { kParamCancelledByUser, result.CancelledByUser }
            };
            // Mission game-overs go only to Unity Analytics and Firebase, with no GameAnalytics
            // event.
            Analytics.CustomEvent(kEventMissionGameOver, data);

            Parameter[] firebaseData = new Parameter[]
            {
                new Parameter( kParamGoal, result.SucceededGoal ? 1 : 0 ),
                new Parameter( kParamScore, result.Score ),
                new Parameter( kParamShoots, result.GetMetric(GameResult.Metric.Shoots) ),
                new Parameter( kParamTime, result.ElapsedTime ),
                new Parameter( kParamHighscore, highscore ),
                new Parameter( kParamSecondChance, result.UsedChance ? 1 : 0 ),
                new Parameter( kParamCancelledByUser, result.CancelledByUser ? 1 : 0 )
            };
            FirebaseAnalytics.LogEvent(kEventMissionGameOver.Replace(':', '_'), firebaseData);
        }

        public static void TrackRewardedVideo()
        {
            if (Debug.isDebugBuild)
            {
                return;
            }

            Analytics.CustomEvent(kEventVideoRewarded);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(kEventVideoRewarded);
            FirebaseAnalytics.LogEvent(kEventVideoRewarded.Replace(':', '_'));
        }

        public static void TrackDoubleXPReward()
        {
            if (Debug.isDebugBuild)
            {
                return;
            }

            Analytics.CustomEvent(kEventDoubleXPReward);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(kEventDoubleXPReward);
            FirebaseAnalytics.LogEvent(kEventDoubleXPReward.Replace(':', '_'));
        }

        public static void TrackCancelledVideo()
        {
            if (Debug.isDebugBuild)
            {
                return;
            }

            Analytics.CustomEvent(kEventVideoCancelled);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(kEventVideoCancelled);
            FirebaseAnalytics.LogEvent(kEventVideoCancelled.Replace(':', '_'));
        }

        public static void TrackPurchasedProduct(Product product, string itemType, string cartType)
        {
            if (Debug.isDebugBuild)
            {
                return;
            }

            var currency = product.metadata.isoCurrencyCode;
            // Price is turned into whole hundredths by multiplying by 100 and casting, which
            // truncates: 0.99 gives 99, and 1.999 gives 199.
            var amount = (int)(product.metadata.localizedPrice * 100m);
            var productId = product.definition.id;
            // GameAnalytics receives the currency code, the price in hundredths, the caller's item
            // and cart types, and the product ID.
            GameAnalyticsSDK.GameAnalytics.NewBusinessEvent(currency, amount, itemType, productId, cartType);

            // Firebase uses its predefined parameter names and gets the unconverted price as a
            // double plus the store transaction ID.
            Parameter[] firebaseData = new Parameter[]
            {
                new Parameter( FirebaseAnalytics.ParameterCurrency, currency ),
                new Parameter( FirebaseAnalytics.ParameterItemId, productId ),
                new Parameter( FirebaseAnalytics.ParameterPrice, (double) product.metadata.localizedPrice ),
                new Parameter( FirebaseAnalytics.ParameterItemCategory, itemType ),
                new Parameter( FirebaseAnalytics.ParameterTransactionId, product.transactionID )
            };
            // This event name has no colon, so it is passed to Firebase without the Replace step.
            FirebaseAnalytics.LogEvent(kEventPurchasedProduct, firebaseData);
        }

        public static void TrackUnlockedBall(string identifier, bool purchased)
        {
            if (Debug.isDebugBuild)
            {
                return;
            }

            var data = new Dictionary<string, object>
            {
                { kParamPurchased, purchased }
            };
            // The ball identifier becomes part of the event name, so "red" gives
            // "ball:unlocked:red" and the Firebase event "ball_unlocked_red".
            var eventName = string.Format(kEventUnlockedBallFormat, identifier);
            Analytics.CustomEvent(eventName, data);
            // The purchased flag is sent as the design event value, 1 when bought and 0 otherwise.
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName, purchased ? 1f : 0);

            Parameter[] firebaseData = new Parameter[]
            {
                new Parameter( kParamPurchased, purchased ? 1 : 0 )
            };
            FirebaseAnalytics.LogEvent(eventName.Replace(':', '_'), firebaseData);
        }
    }
}
