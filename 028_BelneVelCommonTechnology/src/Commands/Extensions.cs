using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using BelneVel.Common.Technology.Commands.Contracts;

using JetBrains.Annotations;

namespace BelneVel.Common.Technology.Commands
{
    /// <summary>
    /// Convenience extensions.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Extracts the value for the parameter with the given name or the given
        /// default if the none exists. A <see cref="ParameterNotFoundException"/>
        /// will be thrown if no value for the parameter with the given name can
        /// be found.
        /// </summary>
        /// <typeparam name="T">
        /// The type value for the parameter with the given name.
        /// </typeparam>
        /// <param name="parameters">
        /// A set of named parameters.
        /// </param>
        /// <param name="name">
        /// The name of the parameter whos value should be extracted.
        /// </param>
        /// <returns>
        /// The value of the parameter with the given name.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="parameters"/> and/or <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ParameterNotFoundException">
        /// No parameter with the given name exists.
        /// </exception>
        public static T GetValue<T>(this IDictionary<string, ICommandParameter> parameters, string name)
        {
            // The throwing lambda only runs when neither a top-level nor a child parameter
            // matches, so a default never masks a value that is present.
            return GetValue<T>(parameters, name, () => throw new ParameterNotFoundException(name));
        }

        /// <summary>
        /// Extracts the value for the parameter with the given name or, if it cannot be found,
        /// invokes the given default value function and returns its result.
        /// </summary>
        /// <typeparam name="T">
        /// The type value for the parameter with the given name.
        /// </typeparam>
        /// <param name="parameters">
        /// A set of named parameters.
        /// </param>
        /// <param name="name">
        /// The name of the parameter whose value should be extracted.
        /// </param>
        /// <param name="defaultValue">
        /// The function that will returns the value for extraction if the parameter could not be found.
        /// </param>
        /// <returns>
        /// The value of the parameter with the given name if there is one. Otherwise the
        /// result value of the given <paramref name="defaultValue"/> is returned.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="parameters"/> and/or <paramref name="name"/> and/or
        /// <paramref name="defaultValue"/> is <see langword="null"/>.
        /// </exception>
        public static T GetValue<T>(this IDictionary<string, ICommandParameter> parameters, string name, [NotNull] Func<T> defaultValue)
        {
            // A top-level parameter wins over any child parameter of the same name.
            if (parameters.TryGetValue(name, out var parameter))
            {
                return parameter.GetValue<T>();
            }

            // Parameters with null Children are skipped so the child search never dereferences
            // null.
            var parametersWithChildren = parameters.Values.Where(x => x.Children != null);

            // Parents are searched in the dictionary's enumeration order and the first child named
            // name wins, so with duplicate child names the result depends on that order.
            foreach (var parentParameter in parametersWithChildren)
            {
                var childParameter = parentParameter.Children.FirstOrDefault(c => c.Name == name);
                if (childParameter != null)
                {
                    return childParameter.GetValue<T>();
                }
            }

            // The default function is called only after the whole search fails, so a throwing
            // default such as the one in the first overload costs nothing when the value exists.
            return defaultValue.Invoke();
        }

        public static bool IsExternalTcp(this IDictionary<string, ICommandParameter> parameters)
        {
            // A missing flag reads as false, so callers never see an exception for it.
            return parameters.GetValue("IsExternalTcp", () => false);
        }

        public static string GetHelpPointName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("HelpPointName");
        }

        public static string GetMovementDataName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("MovementDataName");
        }

        public static string GetTraceName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("TraceName");
        }

        public static string GetTraceType(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("TraceType");
        }

        public static string GetTraceDefinition(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("TraceDefinition");
        }

        public static int GetIterations(this IDictionary<string, ICommandParameter> parameters)
        {
            // Defaults to one iteration when not given.
            return parameters.GetValue("Iterations", () => 1);
        }

        public static double GetVelocity(this IDictionary<string, ICommandParameter> parameters)
        {
            // A missing velocity yields 0.0, not an exception.
            return parameters.GetValue("Velocity", () => 0.0);
        }

        public static double GetAcceleration(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("Acceleration", () => 100.0);
        }

        /// <summary>
        /// Returns the acceleration as string in format 'x[.y]' where y ist optional.
        /// </summary>
        public static string GetAccelerationAsString(this IDictionary<string, ICommandParameter> parameters)
        {
            // Invariant culture keeps '.' as the decimal separator whatever the machine locale is,
            // since the text goes into generated code.
            return GetAcceleration(parameters).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the acceleration as string in format 'x.y' where y will always be set.
        /// If the value has no decimal places, '.' followed by <paramref name="format"/>
        /// zeros is appended.
        /// Set <paramref name="format"/> to <see langword="null"/> to keep the format unchanged in comparison
        /// to <see cref="GetAccelerationAsString(IDictionary{string,ICommandParameter})"/>.
        /// </summary>
        public static string GetAccelerationAsString(this IDictionary<string, ICommandParameter> parameters, int? format)
        {
            var acceleration = GetAcceleration(parameters).ToString(CultureInfo.InvariantCulture);

            if (format == null)
            {
                return acceleration;
            }

            // PadRight pads "." to format + 1 characters, so with format 2 a value of 100 becomes
            // "100.00"; format 0 gives "100.". The test relies on invariant formatting never using
            // ',' as the separator.
            return acceleration.Contains('.') ? acceleration : acceleration + ".".PadRight(format.Value + 1, '0');
        }

        /// <summary>
        /// Returns the velocity as string in format 'x[.y]' where y ist optional.
        /// </summary>
        public static string GetVelocityAsString(this IDictionary<string, ICommandParameter> parameters)
        {
            return GetVelocity(parameters).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the velocity as string in format 'x.y' where y will always be set.
        /// If the value has no decimal places, '.' followed by <paramref name="format"/>
        /// zeros is appended.
        /// Set <paramref name="format"/> to <see langword="null"/> to keep the format unchanged in comparison
        /// to <see cref="GetVelocityAsString(IDictionary{string,ICommandParameter})"/>.
        /// </summary>
        public static string GetVelocityAsString(this IDictionary<string, ICommandParameter> parameters, int? format)
        {
            var velocity = GetVelocity(parameters).ToString(CultureInfo.InvariantCulture);

            if (format == null)
            {
                return velocity;
            }

            // Same padding as for acceleration: with format 1 a velocity of 2 becomes "2.0", while
            // 2.5 is returned as it is.
            return velocity.Contains('.') ? velocity : velocity + ".".PadRight(format.Value + 1, '0');
        }

        public static double GetAxisVelocity(this IDictionary<string, ICommandParameter> parameters)
        {
            // No default here: a missing AxisVelocity throws ParameterNotFoundException.
            return parameters.GetValue<double>("AxisVelocity");
        }

        public static string GetAxisVelocityAsString(this IDictionary<string, ICommandParameter> parameters)
        {
            return GetAxisVelocity(parameters).ToString(CultureInfo.InvariantCulture);
        }

        public static double GetAxisAcceleration(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("AxisAcceleration");
        }

        public static string GetAxisAccelerationAsString(this IDictionary<string, ICommandParameter> parameters)
        {
            return GetAxisAcceleration(parameters).ToString(CultureInfo.InvariantCulture);
        }

        public static string GetCircType(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("CircType", () => "#BASE");
        }

        public static string GetOriType(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("OriType", () => "#VAR");
        }

        public static string GetPointName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("PointName");
        }

        public static bool IsGlobal(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("IsGlobal", () => false);
        }

        public static bool IsBlendingEnabled(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("IsBlendingEnabled", () => false);
        }

        public static bool IsAPXEnabled(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("IsAPXEnabled", () => false);
        }

        public static int GetCollisionDetectionSetNumber(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("CollisionDetectionSetNumber", () => 0);
        }

        public static string GetCollisionDetectionSetName(this IDictionary<string, ICommandParameter> parameters)
        {
            // The explicit type argument is needed because a null-returning lambda gives nothing
            // to infer T from; a missing name yields null.
            return parameters.GetValue<string>("CollisionDetectionSetName", () => null);
        }

        public static string GetBaseName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("BaseName", () => string.Empty);
        }

        public static string GetToolName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("ToolName", () => string.Empty);
        }

        public static string GetBaseIndex(this IDictionary<string, ICommandParameter> parameters)
        {
            var parameter = parameters.GetValue("BaseIndex", () => "0");
            // Accepts either a bare number or a form like "base[3]" (case-insensitive) and reduces
            // the latter to "3"; any other text is returned unchanged.
            var match = Regex.Match(parameter, @"BASE\[(?<baseno>\d+)\]", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant );
            if (match.Success)
            {
                parameter = match.Groups["baseno"].Value;
            }

            return parameter;
        }

        public static string GetToolIndex(this IDictionary<string, ICommandParameter> parameters)
        {
            var parameter = parameters.GetValue("ToolIndex", () => "0");
            // Same rule as for the base index: "TOOL[5]" becomes "5", a plain value passes
            // through.
            var match = Regex.Match(parameter, @"TOOL\[(?<toolno>\d+)\]", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant );
            if (match.Success)
            {
                parameter = match.Groups["toolno"].Value;
            }

            return parameter;
        }

        public static string GetFrameDataName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("FrameDataName");
        }

        public static T GetParameterValue<T>(this IEnumerable<ICommandParameter> parameters, string name, [NotNull] Func<T> defaultValue)
        {
            // Unlike the dictionary-based GetValue, this looks only at the given sequence and
            // never searches children.
            var parameter = parameters.FirstOrDefault(p => p.Name == name);
            return parameter == null
                       ? defaultValue.Invoke()
                       : parameter.GetValue<T>();
        }

        public static T GetParameterValue<T>(this IEnumerable<ICommandParameter> parameters, string name)
        {
            return GetParameterValue<T>(parameters, name, () => throw new ParameterNotFoundException(name));
        }

        public static IEnumerable<ICommandParameter> SetParameterValue<T>(this IEnumerable<ICommandParameter> parameters, string name, T value)
        {
            // Only the first parameter with a matching name is changed; the same sequence is
            // returned so calls can be chained.
            var parameter = parameters.FirstOrDefault(p => p.Name == name);

            if (parameter == null)
            {
                throw new ParameterNotFoundException(name);
            }

            parameter.SetValue(value);

            return parameters;
        }
    }
}
