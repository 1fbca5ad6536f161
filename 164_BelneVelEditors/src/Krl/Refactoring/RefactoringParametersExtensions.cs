using System;

namespace BelneVel.Editors.Krl.Refactoring
{
    /// <summary>
    /// The named form with a default function, taken by callers only where no value form fits
    /// (a plain <c>null</c> default stays with <see cref="IRefactoringParameters.GetValue{T}(string, T)"/>).
    /// </summary>
    public static class RefactoringParametersExtensions
    {
        /// <summary>
        /// Gets the parameter with the given name, or uses the given function to determine
        /// its value (also when the stored value is not a T).
        /// </summary>
        /// <typeparam name="T">The type of the parameter.</typeparam>
        public static T GetValue<T>(this IRefactoringParameters parameters, string name, Func<T> defaultValue)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (defaultValue == null)
            {
                throw new ArgumentNullException("defaultValue");
            }

            return parameters.Contain<T>(name) ? parameters.GetValue<T>(name) : defaultValue();
        }
    }
}
