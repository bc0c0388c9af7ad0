/*
 * Shared static colors for the game camera states, the two challenge sides and the time warning,
 * each built from 0–255 channel values divided by 255 to fit Unity's 0–1 range.
 */
using UnityEngine;

namespace App.Appendix
{
    public static class ColorProvider
    {
        public static Color GameCameraNormalColor = new Color(16f / 255f, 16f / 255f, 16f / 255f, 1f);

        /// <summary>
        /// Alpha is omitted here, so Unity's three-argument Color constructor sets it to 1.
        /// </summary>
        public static Color GameCameraShootColor = new Color(32f / 255f, 32f / 255f, 32f / 255f);

        public static Color GameCameraFireShootColor = new Color(39f / 255f, 19f / 255f, 6f / 255f, 1f);

        public static Color GameChallengePlayerColor = new Color(0f, 123f / 255f, 1f, 1f);

        public static Color GameChallengeOpponentColor = new Color(1f, 0f, 57f / 255f, 1f);

        public static Color TimeWarningColor = new Color(220f / 255f, 27f / 255, 27f / 255f);
    }
}
