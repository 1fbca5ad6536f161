namespace BelneVel.Krl2.Contracts
{
    using System;

    /// <summary>
    /// Typed access to the value of a constant node. The Get methods throw when the value has
    /// another type, while the Try methods return false instead.
    /// </summary>
    public interface IConstantValueNode : IKrlNode, ICloneable
    {
        /// <summary>
        /// Gets the constant double value.
        /// </summary>
        /// <returns>
        /// Returns the value if successful, otherwise an exception.
        /// </returns>
        double GetConstantDouble();

        /// <summary>
        /// Gets the constant integer value.
        /// </summary>
        /// <returns>
        /// Returns the value if successful, otherwise an exception.
        /// </returns>
        int GetConstantInteger();

        /// <summary>
        /// Gets the constant string value.
        /// </summary>
        /// <returns>
        /// Returns the value if successful, otherwise an exception.
        /// </returns>
        string GetConstantString();

        /// <summary>
        /// Gets the identifier reference value.
        /// </summary>
        /// <returns>
        /// Returns the IKrlIdentifierReference if successful, otherwise an exception.
        /// </returns>
        IKrlIdentifierReference GetIdentifierReference();

        /// <summary>
        /// Determines if the underlying value is a constant double.
        /// </summary>
        /// <returns>
        /// Returns true if it is a constant double, otherwise false.
        /// </returns>
        bool IsConstantDouble();

        /// <summary>
        /// Determines if the underlying value is a call.
        /// </summary>
        /// <returns>
        /// Returns true if it is a call, otherwise false.
        /// </returns>
        bool IsCall();

        /// <summary>
        /// Determines if the underlying value is a constant enumeration.
        /// </summary>
        /// <returns>
        /// Returns true if it is a constant enumeration, otherwise false.
        /// </returns>
        bool IsConstantEnumeration();

        /// <summary>
        /// Determines if the underlying value is a constant boolean.
        /// </summary>
        /// <returns>
        /// Returns true if it is a constant boolean, otherwise false.
        /// </returns>
        bool IsConstantBoolean();

        /// <summary>
        /// Determines if the underlying value is a constant integer.
        /// </summary>
        /// <returns>
        /// Returns true if it is a constant integer, otherwise false.
        /// </returns>
        bool IsConstantInteger();

        /// <summary>
        /// Determines if the underlying value is a constant string.
        /// </summary>
        /// <returns>
        /// Returns true if it is a constant string, otherwise false.
        /// </returns>
        bool IsConstantString();

        /// <summary>
        /// Determines if the underlying value is a constant aggregate.
        /// </summary>
        /// <returns>
        /// Returns true if it is a constant aggregate, otherwise false.
        /// </returns>
        bool IsConstantAggregate();

        /// <summary>
        /// Determines if the underlying value is a identifier reference.
        /// </summary>
        /// <returns>
        /// Returns true if it is a identifier reference, otherwise false.
        /// </returns>
        bool IsIdentifierReference();

        /// <summary>
        /// Determines if the constant integer value could be retrieved.
        /// </summary>
        /// <param name="value">
        /// The value of the constant .
        /// </param>
        /// <returns>
        /// Returns true if successful, otherwise false.
        /// </returns>
        bool TryGetConstantInteger(out int value);

        /// <summary>
        /// Determines if the constant double value could be retrieved.
        /// </summary>
        /// <param name="value">
        /// The value of the constant .
        /// </param>
        /// <returns>
        /// Returns true if successful, otherwise false.
        /// </returns>
        bool TryGetConstantDouble(out double value);

        /// <summary>
        /// Determines if the constant string value could be retrieved.
        /// </summary>
        /// <param name="value">
        /// The value of the constant .
        /// </param>
        /// <returns>
        /// Returns true if successful, otherwise false.
        /// </returns>
        bool TryGetConstantString(out string value);

        /// <summary>
        /// Determines if the constant boolean value could be retrieved.
        /// </summary>
        /// <param name="value">
        /// The value of the constant .
        /// </param>
        /// <returns>
        /// Returns true if successful, otherwise false.
        /// </returns>
        bool TryGetConstantBoolean(out bool value);

        /// <summary>
        /// Determines if the constant enumeration value could be retrieved.
        /// </summary>
        /// <param name="value">
        /// The value of the constant .
        /// </param>
        /// <returns>
        /// Returns true if successful, otherwise false.
        /// </returns>
        bool TryGetConstantEnumeration(out string value);

        /// <summary>
        /// Determines if the constant call value could be retrieved.
        /// </summary>
        /// <param name="value">
        /// The value of the parameter.
        /// </param>
        /// <returns>
        /// Returns true if successful, otherwise false.
        /// </returns>
        bool TryGetCall(out IKrlCall value);

        /// <summary>
        /// Determines if the constant identifier value could be retrieved.
        /// </summary>
        /// <param name="value">
        /// The value of the parameter.
        /// </param>
        /// <returns>
        /// Returns true if successful, otherwise false.
        /// </returns>
        bool TryGetIdentifierReference(out IKrlIdentifierReference value);

        /// <summary>
        /// Determines if the constant aggregate value could be retrieved.
        /// </summary>
        /// <param name="value">
        /// The value of the parameter.
        /// </param>
        /// <returns>
        /// Returns true if successful, otherwise false.
        /// </returns>
        bool TryGetAggregate(out IKrlAggregate value);
    }
}
