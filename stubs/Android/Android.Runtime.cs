// Stand-in for Mono.Android's Android.Runtime: the marker attribute of binding-generated enum parameters.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute : Attribute
    {
        /// <summary>
        /// Only the name constructor; Mono.Android also has one taking a signature and a connector.
        /// </summary>
        public RegisterAttribute(string name) { Name = name; }

        public string Name { get; }
    }
}
