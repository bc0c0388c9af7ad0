// Stand-in for the TapticPlugin iOS haptics plugin (the Taptic Engine cannot be had here): prints each feedback,
// e.g. `[Taptic] impact Light`.
using System;

namespace TapticPlugin
{
    public enum ImpactFeedback { Light, Medium, Heavy }

    public enum NotificationFeedback { Warning = 1 }

    public static class TapticManager
    {
        public static void Impact(ImpactFeedback feedback)
        {
            Console.WriteLine("[Taptic] impact " + feedback);
        }

        public static void Notification(NotificationFeedback feedback)
        {
            Console.WriteLine("[Taptic] notification " + feedback);
        }
    }
}
