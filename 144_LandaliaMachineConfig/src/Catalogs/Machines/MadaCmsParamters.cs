using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    /// <summary>
    /// MADA parameters for a new CMS file.
    /// </summary>
    public class MadaCmsParamters : IMadaParameters
    {
        private readonly Dictionary<string, MadaCmsValueBasedParameter> parameters;
        private readonly MadaCmsParametersXmlFile parametersFile;
        private readonly HashSet<string> queriedParameterIdentifiers;

        /// <summary>
        /// Initializes a new instance of the <see cref="MadaCmsParamters"/> class.
        /// </summary>
        /// <param name="parametersFile">The parameters file.</param>
        public MadaCmsParamters(MadaCmsParametersXmlFile parametersFile)
        {
            this.parametersFile = parametersFile;

            // Lookups ignore case, so "Axis" and "AXIS" reach the same parameter.
            parameters = new Dictionary<string, MadaCmsValueBasedParameter>(
                StringComparer.InvariantCultureIgnoreCase);

            foreach (var p in parametersFile.GetValueBasedParameters())
            {
                // Dictionary.Add throws ArgumentException when two parameters in the file share a
                // name, case ignored.
                parameters.Add(p.Name, p);
            }

            // Uses the same comparer as the parameter table, so one parameter asked for under
            // different casings counts once.
            queriedParameterIdentifiers = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Gets the parameter identifiers
        /// </summary>
        /// <value>
        /// The parameter identifiers.
        /// </value>
        public IReadOnlyCollection<string> ParameterIdentifiers => parameters.Keys;

        /// <summary>
        /// Gets the parameter identifiers the parameter manager has been asked about.
        /// </summary>
        /// <value>
        /// The queried parameter identifiers.
        /// </value>
        public IReadOnlyCollection<string> QueriedParameterIdentifiers => queriedParameterIdentifiers;

        /// <summary>
        /// Gets the axis count.
        /// </summary>
        /// <value>
        /// The axis count.
        /// </value>
        public int AxisCount => parametersFile.AxisCount;

        /// <summary>
        /// Determines whether a parameter with the specified name exists.
        /// </summary>
        /// <param name="parameterId">The parameter id.</param>
        /// <returns>
        ///   <c>true</c> if the specified parameter exists; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(string parameterId)
        {
            // "A;B" is true if either A or B exists, not only when both do.
            return ContainsAny(parameterId.Split(';'));
        }

        /// <summary>
        /// Determines whether a parameter with the specified name exists.
        /// </summary>
        /// <param name="parameterIds">The parameter ids. In case combined parameters are checked for existence, 
        /// the parameter Ids for the fields can also be passed as one string, separated by a semi-colon.</param>
        /// <returns>
        ///   <c>true</c> if any of the specified parameter exists; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsAny(params string[] parameterIds)
        {
            // Null or empty input means nothing to look for, so the answer is false rather than an
            // exception.
            if (parameterIds == null || parameterIds.Length == 0)
            {
                return false;
            }

            foreach (var parameterId in parameterIds)
            {
                // A ';'-joined entry is true if any of its parts exists; otherwise the whole
                // string is still tried as one key below.
                if (parameterId.Contains(";"))
                {
                    var parameterIdsInField = parameterId.Split(';');
                    if (ContainsAny(parameterIdsInField))
                    {
                        return true;
                    }
                }

                if (parameters.ContainsKey(parameterId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the requested parameter value.
        /// </summary>
        /// <typeparam name="T">The data type of the parameter.</typeparam>
        /// <param name="parameterId">The parameter id.</param>
        /// <returns>
        /// The parameter value.
        /// </returns>
        /// <exception cref="System.Exception">A parameter with the id  + id +  could not be found.</exception>
        public T GetValue<T>(string parameterId)
        {
            return (T)GetValue(parameterId, typeof(T));
        }

        /// <summary>
        /// Gets the requested parameter value, and if no corresponding parameter could be found, 
        /// the specified delegate is executed (e.g. to provide the default value).
        /// </summary>
        /// <typeparam name="T">The data type of the parameter.</typeparam>
        /// <param name="parameterId">The parameter id.</param>
        /// <param name="onMissingParameter">The operation to perform on missing parameter.</param>
        /// <returns>
        /// The parameter value.
        /// </returns>
        public T GetValue<T>(string parameterId, Func<string, T> onMissingParameter)
        {
            // The delegate runs only when the parameter is missing; a conversion failure still
            // throws.
            return TryGetValue(parameterId, out T value)
                ? value
                : onMissingParameter(parameterId);
        }

        /// <summary>
        /// Gets the requested parameter value.
        /// </summary>
        /// <param name="parameterId">The parameter id.</param>
        /// <param name="type">The parameter type.</param>
        /// <returns>
        /// The parameter value.
        /// </returns>
        /// <exception cref="System.Exception">A parameter with the id  + id +  could not be found.</exception>
        public object GetValue(string parameterId, Type type)
        {
            // A missing parameter always ends in InvalidMachineConfigException naming the id,
            // never in a default value.
            return TryGetValue(parameterId, type, out object value)
                ? value
                : GetValue(parameterId, type, id => throw new InvalidMachineConfigException(
                    $"A parameter with the id {id} could not be found."));
        }

        /// <summary>
        /// Gets the requested parameter value, and if no corresponding parameter could be found, 
        /// the specified delegate is executed (e.g. to provide the default value).
        /// </summary>
        /// <param name="parameterId">The parameter id.</param>
        /// <param name="type">The parameter type.</param>
        /// <param name="onMissingParameter">The operation to perform on missing parameter.</param>
        /// <returns>
        /// The parameter value.
        /// </returns>
        public object GetValue(string parameterId, Type type, Func<string, object> onMissingParameter)
        {
            return TryGetValue(parameterId, type, out object value)
                ? value 
                : onMissingParameter(parameterId);
        }

        /// <summary>
        /// Tries to get the specified parameter value.
        /// </summary>
        /// <typeparam name="T">The data type of the parameter.</typeparam>
        /// <param name="parameterId">The parameter id.</param>
        /// <param name="value">The parameter value.</param>
        /// <returns>
        /// A value indicating whether a parameter with the requested name exists.
        /// </returns>
        public bool TryGetValue<T>(string parameterId, out T value)
        {
            var retVal = TryGetValue(parameterId, typeof(T), out object o);
            // On a miss the out value is default(T), e.g. 0 for double or null for a class.
            value = retVal ? (T)o : default(T);
            return retVal;
        }

        /// <summary>
        /// Tries the get the specified parameter value.
        /// </summary>
        /// <param name="parameterId">The parameter id.</param>
        /// <param name="type">The parameter type.</param>
        /// <param name="value">The parameter value.</param>
        /// <returns>
        /// A value indicating whether a parameter with the requested name exists.
        /// </returns>
        public bool TryGetValue(string parameterId, Type type, out object value)
        {
            // Cannot just use "Contains" here because the given type must be checked.
            if (parameterId.Contains(";"))
            {
                // Only Frame and LoadData can be built from ';'-separated ids; any other type
                // throws NotSupportedException, even when every part exists. Each part found is
                // recorded as queried on its own, the combined string never.
                return TryGetCombinedDataType(parameterId.Split(';'), type,
                    out value);
            }

            if (!parameters.TryGetValue(parameterId, out var mdParameter))
            {
                value = null;
                return false;
            }

            // Only ids that resolve are recorded; the id is recorded before conversion, so it
            // stays in the queried set even if ChangeType then throws.
            if (!queriedParameterIdentifiers.Contains(parameterId))
            {
                queriedParameterIdentifiers.Add(parameterId);
            }

            value = ChangeType(mdParameter.Value, type, parameterId);
            return true;
        }

        /// <summary>
        /// Converts a value of one type to the target type.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="conversionType">The target type.</param>
        /// <param name="variableName">Name of the variable. Used for error message.</param>
        /// <returns>
        /// The value converted to the target type.
        /// </returns>
        /// <exception cref="InvalidMachineConfigException">
        /// $"The value {value} of the variable {variableName} could not be converted 
        /// into the expected data type {conversionType}."
        /// </exception>
        private static object ChangeType(string value, Type conversionType, string variableName)
        {
            try
            {
                // Any failure of the converter is wrapped so the message carries both the raw
                // value and the parameter name.
                return CustomTypeConverter.Convert(conversionType, value);
            }
            catch (Exception e)
            {
                throw new InvalidMachineConfigException(
                    $"The value {value} of the variable {variableName} could not be converted into the expected data type {conversionType}.", e);
            }
        }

        /// <summary>
        /// Tries to get the value of a parameter that is composed of a number of fields,
        /// such as e.g. a frame.
        /// </summary>
        /// <param name="parameterIds">The parameter ids.</param>
        /// <param name="type">The ype.</param>
        /// <param name="value">The value.</param>
        /// <returns>
        /// A value indicating whether all of the parameters could be found.
        /// </returns>
        /// <exception cref="System.NotSupportedException"></exception>
        private bool TryGetCombinedDataType(string[] parameterIds, Type type, out object value)
        {
            value = null;

            if (type == typeof(Frame))
            {
                return TryGetFrame(parameterIds, out value);
            }

            if (type == typeof(LoadData))
            {
                return TryGetLoadData(parameterIds, out value);
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Expects at least two ids: the first names a position triple mapped to X, Y, Z, the
        /// second a rotation triple mapped to A, B, C. Extra ids are ignored.
        /// </summary>
        private bool TryGetFrame(string[] parameterIds, out object value)
        {
            value = null;

            if (!TryGetValue(parameterIds[0], out Tripple position))
            {
                return false;
            }

            if (!TryGetValue(parameterIds[1], out Tripple rotation))
            {
                return false;
            }

            value = new Frame
            {
                X = position.First,
                Y = position.Second,
                Z = position.Third,
                A = rotation.First,
                B = rotation.Second,
                C = rotation.Third
            };

            return true;
        }

        private bool TryGetInertia(string parameterId, out Inertia value)
        {
            value = null;
            return TryGetValue(parameterId, out value);
        }

        private bool TryGetLoadData(string[] parameterIds, out object value)
        {
            value = null;

            // The order of checks here differs from the id order; the first missing part returns
            // false, but parts found before it stay recorded as queried.
            if (!TryGetInertia(parameterIds[3], out Inertia inertia))
            {
                return false;
            }

            if (!TryGetValue(parameterIds[0], out double weight))
            {
                return false;
            }

            if (!TryGetFrame(new[] { parameterIds[1], parameterIds[2] }, out object f))
            {
                return false;
            }

            value = new LoadData
            {
                Frame = f as Frame,
                Weight = weight,
                Inertia = inertia
            };

            return true;
        }

    }
}
