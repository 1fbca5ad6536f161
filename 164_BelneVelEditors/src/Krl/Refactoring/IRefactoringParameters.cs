using System;

namespace BelneVel.Editors.Krl.Refactoring
{
    /// <summary>
    /// Service that provides additional parameters for the refactoring, which may be supplied
    /// by other components while executing a refactoring.
    /// </summary>
    public interface IRefactoringParameters
    {
        /// <summary>
        /// Determines whether the service contains a parameter of the specified type with the default name.
        /// </summary>
        /// <typeparam name="T">The type of the parameter.</typeparam>
        bool Contain<T>(string name);

        /// <summary>
        /// Determines whether the service contains a parameter of the specified type with the default name.
        /// </summary>
        /// <typeparam name="T">The type of the parameter.</typeparam>
        bool Contain<T>();

        /// <summary>
        /// Determines whether the service contains any parameter with the specified name.
        /// </summary>
        bool Contain(string name);

        /// <summary>
        /// Gets the parameter with the specified name, or <code>null</code>, if it does not exist.
        /// </summary>
        /// <typeparam name="T">The type of the parameter.</typeparam>
        T GetValue<T>(string name);

        /// <summary>
        /// Gets the parameter with the default name, or <code>null</code>, if it does not exist.
        /// </summary>
        /// <typeparam name="T">The type of the parameter.</typeparam>
        T GetValue<T>();

        /// <summary>
        /// Gets the parameter with the default name, or uses the given function to determine
        /// its value.
        /// </summary>
        /// <typeparam name="T">The type of the parameter.</typeparam>
        T GetValue<T>(Func<T> defaultValue);

        /// <summary>
        /// Gets the parameter with the given name, or uses the given value.
        /// </summary>
        /// <typeparam name="T">The type of the parameter.</typeparam>
        T GetValue<T>(string name, T defaultValue);
    }
}
