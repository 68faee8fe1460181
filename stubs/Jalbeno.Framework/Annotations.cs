// Stand-in for the maker's framework library (Jalbeno.Framework.Annotations): the code-analysis attributes the project uses.
using System;

namespace Jalbeno.Framework.Annotations
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class CanBeNullAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class NotNullAttribute : Attribute { }

    [Flags]
    public enum ImplicitUseTargetFlags { Default = 1, Itself = 1, Members = 2, WithMembers = Itself | Members }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
        public UsedImplicitlyAttribute(ImplicitUseTargetFlags targetFlags) { TargetFlags = targetFlags; }

        public ImplicitUseTargetFlags TargetFlags { get; }
    }
}

// The project imports this namespace without using a member of it; a namespace reaches another assembly only through a type.
namespace Jalbeno.Framework.Guard
{
    internal static class NamespaceMarker { }
}
