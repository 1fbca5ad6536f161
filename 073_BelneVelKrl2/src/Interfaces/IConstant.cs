using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// Defines a constant value
    /// </summary>
    public interface IConstant : IKrlNode, ICloneable
    {

        /// <summary>
        /// Gets the datatype of the constant
        /// </summary>
        DataType GetDataType();

        /// <summary>
        /// Gets the value of the constant
        /// </summary>
        object GetValue();

        /// <summary>
        /// Sets the value of the const
        /// </summary>
        void SetValue(object value);

        /// <summary>
        /// Checks whether the constant is a string
        /// </summary>
        bool IsConstantString();
    }
}
