using System;

namespace BrateFen.Utils
{
    // The side of the Facebook picture, in pixels.
    public enum ImageFBSize
    {
        SMALL = 50,
        NORMAL = 100,
        BIG = 200
    }
}
