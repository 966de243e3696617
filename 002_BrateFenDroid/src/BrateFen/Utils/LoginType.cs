/*
 * The ways of signing in that the app tells apart, plus NONE.
 */
using System;

namespace BrateFen.Utils
{
    public enum LoginType
    {
        NONE,
        SEA,
        FACEBOOK,
        TOUCH_ID
    }
}
