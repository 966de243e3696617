// Stand-in for Mono.Android's Android.Content.PM: the result of a permission check.
namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0
    }
}
