/*
 * Reads and writes an IVariable's value with typed access. GetValue tries, in this order, a direct
 * type match, the variable's own converter, formatting to string, and copying into a new
 * IKrlStruct of the requested type. When the variable has no value or none of these steps applies,
 * it uses the caller's default. SetValue only checks for null and stores the value.
 */
using System;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.DataModel
{
    public static class VariableExtensions
    {
        public static T GetValue<T>([NotNull]this IVariable variable)
        {
            // The fallback casts Value straight to T, so a value that no step could convert throws
            // instead of returning a default.
            return variable.GetValue(x => (T)x.Value);
        }

        public static T GetValue<T>([NotNull]this IVariable variable, Func<IVariable, T> defaultValue)
        {
            if (variable == null)
            {
                throw new ArgumentNullException(nameof(variable));
            }
            if (defaultValue == null)
            {
                throw new ArgumentNullException(nameof(defaultValue));
            }

            if (variable.HasValue() == false)
            {
                return defaultValue.Invoke(variable);
            }

            if (TryConvertValue(variable, out T value))
            {
                return value;
            }

            if (typeof(T) == typeof(string))
            {
                return KrlTypeFormatter.ToFormattedString<T>(variable.Value, true);
            }

            if (typeof(IKrlStruct).IsAssignableFrom(typeof(T)))
            {
                var thisKrlStruct = variable.Value as IKrlStruct;
                // A new T is created and filled from the stored struct, so the caller gets a copy
                // and not the stored instance.
                var krlStruct = (IKrlStruct)DataModelExtensions.CreateWithActivator<T>();
                krlStruct.InitializeFrom(thisKrlStruct);
                return (T)krlStruct;
            }

            return defaultValue.Invoke(variable);
        }

        private static bool TryConvertValue<T>(IVariable variable, out T value)
        {
            var v = variable.Value;
            if (v is T)
            {
                value = (T)v;
                return true;
            }
            
            // Only variables that implement IVariableValueConverter get this second conversion
            // attempt.
            if (variable is IVariableValueConverter variableValueConverter && variableValueConverter.TryConvertValue(out value))
            {
                return true;
            }
            
            value = default(T);
            return false;
        }

        public static void SetValue<T>([NotNull]this IVariable variable, T value)
        {
            if (variable == null)
            {
                throw new ArgumentNullException(nameof(variable));
            }

            // The value is stored as given, with no conversion or type check.
            variable.Value = value;
        }
    }
}
