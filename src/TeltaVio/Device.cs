/*
 * Derives the main camera's visible world size from its orthographic half-height and aspect ratio.
 */
using UnityEngine;

namespace TeltaVio
{
    public static class Device
    {
        public static float Height
        {
            get
            {
                return Camera.main.orthographicSize * 2;
            }
        }

        public static float Width
        {
            get
            {
                // For example, orthographicSize 5 and aspect 1.5 give a height of 10 and a width
                // of 15.
                return Height * Camera.main.aspect;
            }
        }
    }
}
