// Stand-in for Mono.Android's Android.App: the application (a plain Context).
namespace Android.App
{
    public class Application : Android.Content.Context
    {
        public static Android.Content.Context Context { get; set; } = new Application();
    }
}
