/*
 * Callback with PascalCase methods that signal locator readiness or an InstancingError failure.
 */
namespace LabsFollowXamarin.Locators
{
    public interface ILocatorInstanceCallback
    {
        void OnLocatorInstanceReady ();
        void OnInstancingError(InstancingError error);
    }

}
