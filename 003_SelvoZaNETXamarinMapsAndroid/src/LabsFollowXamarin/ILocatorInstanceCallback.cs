/*
 * Callback contract reporting either that a locator instance is ready or that instancing failed
 * with an InstancingError.
 */
namespace LabsFollowXamarin
{ 
    public interface ILocatorInstanceCallback
    {
        void onLocatorInstanceReady ();
        void onInstancingError(InstancingError error);
    }

}
