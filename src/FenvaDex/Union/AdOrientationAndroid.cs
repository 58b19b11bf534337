/*
 * An extension method that maps AdOrientation to the Android integer: 1 for Vertical and 2 for
 * Horizontal. Any other value throws NotSupportedException.
 */
using FenvaDex.Union;
using System;

namespace FenvaDex.Union
{
    internal static class AdOrientationAndroid
    {
        public static int ToAndroid(this AdOrientation orientation)
        {
            switch (orientation)
            {
                case AdOrientation.Vertical:
                    return 1;
                case AdOrientation.Horizontal:
                    return 2;
                default:
                    throw new NotSupportedException($"Unknown {nameof(AdOrientation)}:{orientation}");
            }
        }
    }
}
