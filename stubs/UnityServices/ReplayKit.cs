// Stand-in for Unity's UnityEngine.Apple.ReplayKit (iOS screen recording cannot be had here): recording is
// available; starting, stopping, previewing and discarding change the states as ReplayKit does, and are printed.
using System;

namespace UnityEngine.Apple.ReplayKit
{
    /// <summary>
    /// In this stub APIAvailable is fixed at true. Unity's ReplayKit gives true only where the
    /// platform supports recording. The microphone and camera arguments of StartRecording are
    /// ignored here.
    /// </summary>
    public static class ReplayKit
    {
        public static bool APIAvailable { get { return true; } }
        public static bool isRecording { get; private set; }
        public static bool recordingAvailable { get; private set; }
        public static string lastError { get; private set; }

        /// <summary>A new recording replaces the one not yet discarded.</summary>
        public static bool StartRecording(bool enableMicrophone = false, bool enableCamera = false)
        {
            if (isRecording)
            {
                return Fail("already recording");
            }
            isRecording = true;
            recordingAvailable = false;
            Console.WriteLine("[ReplayKit] recording started");
            return true;
        }

        public static bool StopRecording()
        {
            if (!isRecording)
            {
                return Fail("not recording");
            }
            isRecording = false;
            recordingAvailable = true;
            Console.WriteLine("[ReplayKit] recording stopped");
            return true;
        }

        public static bool Preview()
        {
            if (!recordingAvailable)
            {
                return Fail("no recording to preview");
            }
            Console.WriteLine("[ReplayKit] preview shown");
            return true;
        }

        public static bool Discard()
        {
            if (!recordingAvailable)
            {
                return Fail("no recording to discard");
            }
            recordingAvailable = false;
            Console.WriteLine("[ReplayKit] recording discarded");
            return true;
        }

        static bool Fail(string error)
        {
            lastError = error;
            Console.WriteLine("[ReplayKit] " + error);
            return false;
        }
    }
}
