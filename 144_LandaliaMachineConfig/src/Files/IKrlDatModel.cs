using System;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// Represents a model that describes the values of a parsed MADA file.
    /// </summary>
    public interface IKrlDatModel
    {
        /// <summary>
        /// Reads a variable that is not qualified by an axis number.
        /// </summary>
        T GetValue<T>(string variableName);

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="axisNumber">The number of axes.</param>
        /// <returns>A value of the variable.</returns>
        /// <exception cref="KeyNotFoundException">Thrown if no value with the desired identifier exists.</exception>
        /// <exception cref="InvalidCastException">Thrown if the actual value could not be converted to the desired <see cref="Type" /> <typeparamref name="T" />.</exception>
        T GetValue<T>(string variableName, int axisNumber);

        /// <summary>
        /// Determines if the specified name exists.
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <returns>
        /// <c>true</c> if the specified name exists; otherwise <c>false</c>.
        /// </returns>
        bool Contains(string variableName);


        /// <summary>
        /// Determines if the specified name exists.
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="axisNumber">The number of axes.</param>
        /// <returns>
        ///   <c>true</c> if the specified name exists; otherwise <c>false</c>.
        /// </returns>
        bool Contains(string variableName, int axisNumber);

        /// <summary>
        /// Gets an array value
        /// NOTE: The type does not need to be defined as the type will be guessed by the balue found
        /// </summary>
        /// <typeparam name="T">The desired return type</typeparam>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="arrayIndex">Zero-based index of the array in MADA = index in model + 1.</param>
        /// <returns>The value of the desired type.</returns>
        T GetArrayValue<T>(string variableName, int arrayIndex);
    }
}
