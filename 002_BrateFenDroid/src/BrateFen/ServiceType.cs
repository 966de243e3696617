/*
 * BY_YEXT2 equals PRODUZIONE's integer, which is 0 because it is declared first.
 */
using System;

namespace BrateFen
{
    public static class ServiceType
    {
        public const int BY_YEXT2 = (int)EnvironmentType.PRODUZIONE;
    }
}
