/*
 * Passes the in-app review prompt and the store review page request straight to PR_Wrapper, using
 * the caller's product ID and labels.
 */
using UnityEngine;
using BriteTix.Wrapper;

namespace BriteTix {
    public class InAppRatings {

        public static void RequestReview (string productID, string title, string message, string cancelLabel, string reviewLabel) {
            PR_Wrapper.pr_iar_requestReview(productID, title, message, cancelLabel, reviewLabel);
        }

        /// <summary>
        /// Reports the wrapper's result, which is always false in the editor.
        /// </summary>
        public static bool OpenAppStoreReviewPage (string productID) {
            return PR_Wrapper.pr_iar_openAppStoreReviewPage(productID);
        }
    }
}
