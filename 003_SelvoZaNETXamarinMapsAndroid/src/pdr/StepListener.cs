/*
 * Internal listener that is called for a step, with a long value named timeNs.
 */
using LabsFollowXamarin;

namespace LabsFollowXamarin.pdr
{
    interface StepListener
    {
        void step(long timeNs);
    }
}
