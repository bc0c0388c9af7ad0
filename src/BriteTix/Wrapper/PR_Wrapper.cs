/*
 * Gives CloudKVStorage and InAppRatings their native-call surface as plain C# methods. Each method
 * only logs that the editor is unsupported and returns false, zero or a zero pointer. The four
 * delegate types define the value-then-key callback signatures that CloudKVStorage's handlers must
 * match.
 */
using System;
using UnityEngine;

namespace BriteTix.Wrapper {
    public class PR_Wrapper {

        public static void pr_iar_requestReview (string productID, string title, string message, string cancelLabel, string reviewLabel) {
			Debug.Log("[BriteTix][InAppRatings] Editor not supported: requestReview");
		}

        public static bool pr_iar_openAppStoreReviewPage (string productID) {
			Debug.Log("[BriteTix][InAppRatings] Editor not supported: openAppStoreReviewPage");
			return false;
		}

        public static bool pr_ckv_synchronize () {
			Debug.Log("[BriteTix][CloudKVStorage] Editor not supported: synchronize");
			return false;
		}

        public static void pr_ckv_reset () {
			Debug.Log("[BriteTix][CloudKVStorage] Editor not supported: reset");
		}

        /// <summary>
        /// The delegates are neither stored nor called here, so no CloudKVStorage update event
        /// fires in the editor.
        /// </summary>
        public static void pr_ckv_registerUpdateCallbacks (pr_ckv_boolCallback boolCB, pr_ckv_intCallback intCB, pr_ckv_floatCallback floatCB, pr_ckv_stringCallback stringCB) {
			Debug.Log("[BriteTix][CloudKVStorage] Editor not supported: registerUpdateCallbacks");
		}

        public static bool pr_ckv_getBool (string key) {
			Debug.Log("[BriteTix][CloudKVStorage] Editor not supported: getBool");
			return false;
		}

        public static int pr_ckv_getInteger (string key) {
			Debug.Log("[BriteTix][CloudKVStorage] Editor not supported: getInteger");
			return 0;
		}

        public static float pr_ckv_getFloat (string key) {
			Debug.Log("[BriteTix][CloudKVStorage] Editor not supported: getFloat");
			return 0.0f;
		}

        public static IntPtr pr_ckv_getString (string key) {
			Debug.Log("[BriteTix][CloudKVStorage] Editor not supported: getString");
			// new IntPtr() equals IntPtr.Zero, so CloudKVStorage.GetString returns null here.
			return new IntPtr();
		}

        public static void pr_ckv_setBool (bool value, string key) {
			Debug.Log("[BriteTix][CloudKVStorage] Editor not supported: setBool");
		}

        public static void pr_ckv_setInteger (int value, string key) {
			Debug.Log("[BriteTix][CloudKVStorage] Editor not supported: setInteger");
		}

        public static void pr_ckv_setFloat (float value, string key) {
			Debug.Log("[BriteTix][CloudKVStorage] Editor not supported: setFloat");
		}

        public static void pr_ckv_setString (string value, string key) {
			Debug.Log("[BriteTix][CloudKVStorage] Editor not supported: setString");
		}


        /// <summary>
        /// The parameter order, value first and key second, matches the public events in
        /// CloudKVStorage.
        /// </summary>
        public delegate void pr_ckv_boolCallback (bool value, string key);
        public delegate void pr_ckv_intCallback (int value, string key);
        public delegate void pr_ckv_floatCallback (float value, string key);
        public delegate void pr_ckv_stringCallback (string value, string key);
	}


}
