using System;
using TelveVo.Create3D;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Contains extension methods for IRoutine.
    /// </summary>
    public static class RoutineExtensions
    {
        /// <summary>
        /// Gets the return type of a routine. Returns null if it has no return value.
        /// </summary>
        /// <param name="routine">The routine.</param>
        public static string GetReturnType(this IRoutine routine)
        {
            // A property that is missing, empty or only whitespace all give null, so callers see a
            // single "no return value" case.
            var returnType = routine.GetPropertyValue<string>("ReturnType", () => null);
            if (!string.IsNullOrWhiteSpace(returnType))
            {
                return returnType;
            }
            return null;
        }

        /// <summary>
        /// Sets the return value type of a routine.
        /// </summary>
        /// <param name="routine">The routine.</param>
        /// <param name="value">The return value.</param>
        public static void SetReturnType(this IRoutine routine, string value)
        {
            // The old property is removed first so that a fresh one can be created; an empty or
            // whitespace value therefore leaves the routine with no return type at all.
            routine.RemoveProperty("ReturnType");

            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }

            var property = routine.CreateProperty(typeof(string), PropertyConstraintType.Default, "ReturnType");
            // Order -1 puts these helper properties ahead of the other routine properties.
            property.Order = -1;
            property.Value = value;
        }

        /// <summary>
        /// Gets whether the routine is global.
        /// </summary>
        /// <param name="routine">The routine.</param>
        public static bool GetIsGlobal(this IRoutine routine)
        {
            return routine.GetPropertyValue("IsGlobal", () => false);
        }

        /// <summary>
        /// Sets whether the routine is global.
        /// </summary>
        /// <param name="routine">The routine.</param>
        /// <param name="value">The value.</param>
        public static void SetIsGlobal(this IRoutine routine, bool value)
        {
            // The property is recreated even when the value is false, so the stored flag always
            // matches the last call.
            routine.RemoveProperty("IsGlobal");

            var property = routine.CreateProperty(typeof(bool), PropertyConstraintType.Default, "IsGlobal");
            property.Order = -1;
            property.Value = value;
        }

        /// <summary>
        /// Forces a change in routine.
        /// When you change structure of the routine it's not updated in real time in Common tree.
        /// </summary>
        /// <param name="routine">The routine.</param>
        /// <exception cref="System.ArgumentNullException">routine</exception>
        public static void ForcePropertyChange(this IRoutine routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }

            // The change is raised on the owning program, because changes to a routine's structure
            // are not picked up on their own.
            ForcePropertyChange(routine.Program);
        }

        /// <summary>
        /// Forces a change in program.
        /// </summary>
        /// <param name="program">The program.</param>
        /// <exception cref="System.ArgumentNullException">program</exception>
        public static void ForcePropertyChange(this IProgram program)
        {
            if (program == null)
            {
                throw new ArgumentNullException(nameof(program));
            }

            var property = program.EnsureProperty<string>("LastForceTime");
            // Ticks change on every call, so each write sets a new value and raises a property
            // change.
            property.Value = DateTime.Now.Ticks.ToString();
        }

        private static IProperty EnsureProperty<T>(this IPropertyContainer program, string name)
        {
            var property = program.GetProperty(name);

            if (property != null)
            {
                return property;
            }

            // The property is hidden and not persistent, so it only triggers refreshes and is
            // never saved with the program.
            property = program.CreateProperty(typeof(T), PropertyConstraintType.Default, name);
            property.IsVisible = false;
            property.IsPersistent = false;
            property.Order = -1;

            return property;
        }
    }
}
