/*
 * Server environments that Constants and ServiceType cast to int, so member order matters.
 */
using System;

namespace BrateFen
{
    public enum EnvironmentType
    {
        PRODUZIONE,
        DEV,
        PRE,
        LOCAL,
        MPX_PRE,
        LIN_PRE,
        MPX_PROD,
        LIN_PROD,
        INDOOR_REVIEW
    }
}
