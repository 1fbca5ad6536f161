using System;

namespace BelneVel.CoreUtil
{
    /// <summary>
    /// Checks of method arguments.
    /// </summary>
    public static class ArgumentExtensions
    {
        /// <summary>
        /// Throws <see cref="ArgumentNullException"/> naming the parameter when the argument is null.
        /// </summary>
        public static void ThrowIfNull<T>(this T argument, string parameterName) where T : class
        {
            if (argument == null)
            {
                throw new ArgumentNullException(parameterName);
            }
        }
    }
}
