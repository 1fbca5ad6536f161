using System;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// Typed access to variables of a dat file, with or without an axis number.
    /// </summary>
    public interface IDatFile
    {
        bool Contains(string variableName);

        /// <summary>
        /// Axis-qualified form of Contains.
        /// </summary>
        bool Contains(string variableName, int axisNumber);

        /// <summary>
        /// Counterpart of GetValueOrDefault&lt;T&gt;(string, T) that takes no default value.
        /// </summary>
        T GetValue<T>(string variableName);

        /// <summary>
        /// Gets a value from a dat model or a specified default value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="defaultValue">A default value.</param>
        /// <returns>
        /// A value of the variable or the specific default value when the variable does not exists.
        /// </returns>
        T GetValueOrDefault<T>(string variableName, T defaultValue);

        /// <summary>
        /// Axis-qualified form of GetValue&lt;T&gt;(string).
        /// </summary>
        T GetValue<T>(string variableName, int axisNumber);

        /// <summary>
        /// Gets the value from a dat model.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="axisNumber">The number of axes.</param>
        /// <param name="defaultValue">A default value.</param>
        /// <returns>
        /// A value of the variable or the specified default value when the variable does not exists.
        /// </returns>
        T GetValueOrDefault<T>(string variableName, int axisNumber, T defaultValue);


        /// <summary>
        /// Gets the value from a dat model or default.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="axisNumber">The number of axes.</param>
        /// <returns>
        /// A value of the variable or a default value when the variable does not exists.
        /// </returns>
        T GetValueOrDefault<T>(string variableName, int axisNumber);


        /// <summary>
        /// Gets the value from a dat model or a specified default value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="axisNumber">The number of axes.</param>
        /// <param name="getDefaultValue">A function that supplies the default value.</param>
        /// <returns>
        /// A value of the variable or the specified default value when the variable does not exists.
        /// </returns>
        T GetValueOrDefault<T>(string variableName, int axisNumber, Func<T> getDefaultValue);
    }
}
