// Stand-in for Mono.Android: namespaces the compiled code imports before their types are needed.
namespace Android.Graphics { internal class Pending { } }
namespace Android.Views { internal class Pending { } }
namespace Android.Widget { internal class Pending { } }
namespace Android.Net.Wifi { internal class Pending { } }
