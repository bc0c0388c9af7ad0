/*
 * Gives game code a static cloud key-value store. Every get, set, synchronize and reset call is
 * passed straight to PR_Wrapper, and value-change notifications from the wrapper come back out as
 * typed C# events. Startup has to run before the events can fire, because it hands the four static
 * handlers to the wrapper and then syncs. Each handler raises its matching event only when that
 * event has subscribers.
 */
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;
using BriteTix.Wrapper;

namespace BriteTix {
    public class CloudKVStorage {

        public delegate void BoolKeyEvent (bool value, string key);
        public static event BoolKeyEvent OnBoolKeyUpdated;

        public delegate void IntKeyEvent (int value, string key);
        public static event IntKeyEvent OnIntKeyUpdated;

        public delegate void FloatKeyEvent (float value, string key);
        public static event FloatKeyEvent OnFloatKeyUpdated;

        public delegate void StringKeyEvent (string value, string key);
        public static event StringKeyEvent OnStringKeyUpdated;

        /// <summary>
        /// Callbacks are registered before the first Synchronize so the handlers are already in
        /// place when the store is synced.
        /// </summary>
        public static void Startup () {
            RegisterUpdateCallbacks();
            Synchronize();
        }

        // Public Methods

        public static bool Synchronize () {
            // Returns whatever the wrapper reports; the editor wrapper always returns false.
            return PR_Wrapper.pr_ckv_synchronize();
        }

        public static void Reset () {
            PR_Wrapper.pr_ckv_reset();
        }

        public static bool GetBool (string key) {
            return PR_Wrapper.pr_ckv_getBool(key);
        }

        public static int GetInteger (string key) {
            return PR_Wrapper.pr_ckv_getInteger(key);
        }

        public static float GetFloat (string key) {
            return PR_Wrapper.pr_ckv_getFloat(key);
        }

        public static string GetString (string key) {
            // The wrapper returns a native string pointer. PtrToStringAuto converts it and returns
            // null for a zero pointer, which is what the editor wrapper gives.
            return Marshal.PtrToStringAuto(PR_Wrapper.pr_ckv_getString(key));
        }

        public static void SetBool (bool value, string key) {
            PR_Wrapper.pr_ckv_setBool(value, key);
        }

        public static void SetInteger (int value, string key) {
            PR_Wrapper.pr_ckv_setInteger(value, key);
        }

        public static void SetFloat (float value, string key) {
            PR_Wrapper.pr_ckv_setFloat(value, key);
        }

        public static void SetString (string value, string key) {
            PR_Wrapper.pr_ckv_setString(value, key);
        }

        // Private Methods

        static void RegisterUpdateCallbacks () {
            // Each handler is wrapped in the wrapper's delegate type so its value-then-key
            // signature matches the native callback shape.
            PR_Wrapper.pr_ckv_registerUpdateCallbacks(new PR_Wrapper.pr_ckv_boolCallback(HandleBoolCallback), new PR_Wrapper.pr_ckv_intCallback(HandleIntCallback), new PR_Wrapper.pr_ckv_floatCallback(HandleFloatCallback), new PR_Wrapper.pr_ckv_stringCallback(HandleStringCallback));
        }

        /// <summary>
        /// MonoPInvokeCallback marks a static method as callable from native code under AOT builds,
        /// which is why all four handlers are static.
        /// </summary>
        [MonoPInvokeCallback(typeof(PR_Wrapper.pr_ckv_boolCallback))]
        static void HandleBoolCallback (bool value, string key) {
            // The null check stops a NullReferenceException when a key update arrives and nothing
            // has subscribed.
            if (OnBoolKeyUpdated != null)
                OnBoolKeyUpdated(value, key);
        }

        [MonoPInvokeCallback(typeof(PR_Wrapper.pr_ckv_intCallback))]
        static void HandleIntCallback (int value, string key) {
            if (OnIntKeyUpdated != null)
                OnIntKeyUpdated(value, key);
        }

        [MonoPInvokeCallback(typeof(PR_Wrapper.pr_ckv_floatCallback))]
        static void HandleFloatCallback (float value, string key) {
            if (OnFloatKeyUpdated != null)
                OnFloatKeyUpdated(value, key);
        }

        [MonoPInvokeCallback(typeof(PR_Wrapper.pr_ckv_stringCallback))]
        static void HandleStringCallback (string value, string key) {
            if (OnStringKeyUpdated != null)
                OnStringKeyUpdated(value, key);
        }
    }
}
