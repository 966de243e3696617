/*
 * Internal listener whose receivePDR notification takes no arguments, so it carries no data.
 */
using LabsFollowXamarin;

namespace LabsFollowXamarin.pdr
{
    interface PDRListener
    {
        void receivePDR();

    }
}
