using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// A constant with a typed value.
    /// </summary>
    /// <typeparam name="T">The value type.</typeparam>
    public interface IConstantGeneric<T> : IKrlConstant, IKrlNode, ICloneable
    {
        /// <summary>
        /// Typed counterpart of the untyped constant value.
        /// </summary>
        T Value { get; set; }
    }
}
