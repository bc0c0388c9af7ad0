/*
 * Gives the main camera's visible world height and width, plus device flags that currently always
 * return false.
 */
using UnityEngine;

namespace TeltaVio.Utilities
{
    public static class Device
    {
        public static float Height
        {
            get
            {
                // orthographicSize is half the view height, so size 5 gives a height of 10. With
                // an aspect of 0.5, Width is then 5.
                return Camera.main.orthographicSize * 2;
            }
        }

        public static float Width
        {
            get
            {
                return Height * Camera.main.aspect;
            }
        }

        public static bool OniPhoneX
        {
            get
            {
                return false;
            }
        }

        public static bool OniPad
        {
            get
            {
                return false;
            }
        }
    }
}
