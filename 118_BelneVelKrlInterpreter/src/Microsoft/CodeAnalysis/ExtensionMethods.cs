using System;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Used by the compiler for embbeded attributes.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    { }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Used by the compiler for read-only references.
    /// </summary>
    internal sealed class IsReadOnlyAttribute : Attribute
    { }

    /// <summary>
    /// This class is required by the C# compiler to mark the ref safety rules version of the module.
    /// </summary>
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// Ref safety rules version that the compiler writes for the module.
        /// </summary>
        public readonly int Version;

        /// <summary>
        /// Constructed by the compiler; the version number is stored as passed.
        /// </summary>
        public RefSafetyRulesAttribute(int version)
        {
            Version = version;
        }
    }

    /// <summary>
    /// This class is required by the C# compiler when we use null restrictions like <code>public bool IsIntegratedFunction { get; }</code>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter
                    | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// Holds one nullability flag per type position, or a single flag that applies to all
        /// positions.
        /// </summary>
        public readonly byte[] NullableFlags;

        /// <summary>
        /// Single-flag form: wraps the flag in a one-element array so that readers always see an
        /// array.
        /// </summary>
        public NullableAttribute(byte flag)
        {
            NullableFlags = new byte[] { flag };
        }

        /// <summary>
        /// Per-position form: the array is stored by reference and is not copied.
        /// </summary>
        public NullableAttribute(byte[] flags)
        {
            NullableFlags = flags;
        }
    }

    /// <summary>
    /// This class is required by the C# compiler when we use null restrictions like <code>public bool IsIntegratedFunction { get; }</code>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Delegate | AttributeTargets.Method | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Default nullability flag for members in the annotated scope that have no
        /// NullableAttribute of their own.
        /// </summary>
        public readonly byte Flag;

        /// <summary>
        /// Constructed by the compiler; the flag is stored as passed.
        /// </summary>
        public NullableContextAttribute(byte flag)
        {
            this.Flag = flag;
        }
    }
}
