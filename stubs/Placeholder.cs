namespace Stubs { internal static class Placeholder { } }
