using Google.Protobuf.Reflection;
using System;
using System.Collections.Generic;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    /// <summary>
    /// Read access to MADA run time parameters of a machine.
    /// </summary>
    public interface IMadaParameters
    {
        int AxisCount { get; }

        IReadOnlyCollection<string> ParameterIdentifiers { get; }

        IReadOnlyCollection<string> QueriedParameterIdentifiers { get; }


        /// <summary>
        /// Determines if the mada parameters contains the specified name.
        /// </summary>
        /// <param name="parameterId">The mada parameter identifier.</param>
        /// <returns>
        /// <c>true</c> if the specified name exists; otherwise <c>false</c>.
        /// </returns>
        bool Contains(string parameterId);


        /// <summary>
        /// Multi-identifier counterpart of Contains.
        /// </summary>
        bool ContainsAny(params string[] parameterIds);


        /// <summary>
        /// Gets the mada run time parameter value of the specified parameter ID.
        /// </summary>
        /// <typeparam name="T">The type of the value. The actual type and the desired return type must be convertible. Supported fundamental types are <see cref="FieldType"/></typeparam>
        /// <param name="parameterId">The mada run time parameter identifier.</param>
        /// <returns>The desired mada run time parameter value.</returns>
        /// <exception cref="KeyNotFoundException">Thrown if no value with the desired identifier exists.</exception>
        /// <exception cref="InvalidCastException">Thrown if the actual value could not be converted to the desired <see cref="Type"/> <typeparamref name="T"/>.</exception>
        T GetValue<T>(string parameterId);

        /// <summary>
        /// Like GetValue&lt;T&gt;(string), but a missing identifier is passed to onMissingParameter
        /// and its result is returned.
        /// </summary>
        T GetValue<T>(string parameterId, Func<string, T> onMissingParameter);

        /// <summary>
        /// Gets the mada run time parameter value of the specified parameter ID.
        /// </summary>
        /// <param name="parameterId">The mada run time parameter identifier.</param>
        /// <param name="type">The desired <see cref="Type"/>. Supported fundamental protobuf types are <see cref="FieldType"/></param>
        /// <returns>The run time parameter value converted to the desired <see cref="Type"/>.</returns>
        /// <exception cref="KeyNotFoundException">Thrown if no value with the desired identifier exists.</exception>
        /// <exception cref="InvalidCastException">Thrown if the actual value could not be converted to the desired <see cref="Type"/>.</exception>
        object GetValue(string parameterId, Type type);

        /// <summary>
        /// Like GetValue(string, Type), but a missing identifier is passed to onMissingParameter
        /// and its result is returned.
        /// </summary>
        object GetValue(string parameterId, Type type, Func<string, object> onMissingParameter);

        /// <summary>
        /// Tries to get the mada run time parameter value of the specified parameter ID.
        /// </summary>
        /// <typeparam name="T">The type of the value. The actual type and the desired return type must be convertible. Supported fundamental types are <see cref="FieldType"/></typeparam>
        /// <param name="parameterId">The mada run time parameter identifier.</param>
        /// <param name="value">The result value. If the value does not exist the out parameter will be set to <see langword="null"/></param>
        /// <returns>True if the value was found in the RuntimeParameters container</returns>
        /// <exception cref="InvalidCastException">Thrown if the actual value could not be converted to the desired <see cref="Type"/> <typeparamref name="T"/>.</exception>
        bool TryGetValue<T>(string parameterId, out T value);

        /// <summary>
        /// Tries to get the mada run time parameter value of the specified parameter ID.
        /// </summary>
        /// <param name="parameterId">The mada run time parameter identifier.</param>
        /// <param name="type">The desired <see cref="Type"/>. Supported fundamental protobuf types are <see cref="FieldType"/></param>
        /// <param name="value">The result value. If the value does not exist the out parameter will be set to <see langword="null"/></param>
        /// <returns>True if the value was found in the RuntimeParameters container</returns>
        /// <exception cref="InvalidCastException">Thrown if the actual value could not be converted to the desired <see cref="Type"/>.</exception>
        bool TryGetValue(string parameterId, Type type, out object value);
    }
}
