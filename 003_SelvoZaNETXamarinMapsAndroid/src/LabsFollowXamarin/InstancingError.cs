/*
 * Reasons that instancing can fail, each pinned to an explicit integer value.
 */
namespace LabsFollowXamarin
{
    public enum InstancingError {CONNECTION_ERROR = 0, INVALID_RESPONSE = 1, NO_VENUE_DATA = 2 }

}
