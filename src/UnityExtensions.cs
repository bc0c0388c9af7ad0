/*
 * Adds a LayerMask check for whether a given layer's bit is set.
 */
using UnityEngine;

public static class UnityExtensions
{
    public static bool Contains(this LayerMask mask, int layer)
    {
        return mask == (mask | (1 << layer));
    }
}
