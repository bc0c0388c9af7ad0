// Stand-in for the Facebook SDK's Facebook.Unity (the SDK cannot be had here): initialisation completes at once
// and every call is printed.
using System;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Console.WriteLine("[Facebook] Init");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("[Facebook] ActivateApp");
        }
    }
}
