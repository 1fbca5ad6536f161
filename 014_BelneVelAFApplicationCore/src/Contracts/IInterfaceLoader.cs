namespace BelneVel.AFApplicationCore.Contracts
{
    using System;
    using System.Collections.Generic;
    using JetBrains.Annotations;
    /// <summary>
    /// Creates built-in types from their type names, optionally with an error callback.
    /// </summary>
    public interface IInterfaceLoader
    {
        /// <summary>
        ///   Loads one ore more buildin types by name.
        /// </summary>
        /// <typeparam name="T">
        ///   The type of interface to compare
        /// </typeparam>
        /// <param name="typeToLoad">
        ///   The names of the types to load.
        /// </param>
        /// <returns>
        ///   The <paramref name="typeToLoad" /> type or null if not found.
        /// </returns>
        T LoadType<T>(string typeToLoad) where T : class;
        /// <summary>
        ///   Loads one ore more buildin types by name, calling the onError delegate on errors
        /// </summary>
        /// <typeparam name="T">
        ///   The type of interface to compare
        /// </typeparam>
        /// <param name="typeToLoad">
        ///   The names of the types to load.
        /// </param>
        /// <param name="onError">
        /// Called if loading failed. Return true to continue, false to throw.
        /// </param>
        /// <returns>
        ///   The <paramref name="typeToLoad" /> type or null if not found.
        /// </returns>
        T LoadType<T>(string typeToLoad, Func<Exception, bool> onError) where T : class;

        /// <summary>
        ///   Loads one ore more buildin types by name.
        /// </summary>
        /// <param name="typesToLoad">
        ///   The names of the types to load.
        /// </param>
        /// <typeparam name="T">
        ///   The type of interface to compare
        /// </typeparam>
        /// <returns>
        ///   The <paramref name="typesToLoad" /> type or null if not found.
        /// </returns>
        IEnumerable<T> LoadTypes<T>([NotNull] IEnumerable<string> typesToLoad) where T : class;
        /// <summary>
        ///   Loads one ore more buildin types by name.
        /// </summary>
        /// <param name="typesToLoad">
        ///   The names of the types to load.
        /// </param>
        /// <param name="onError">
        /// Called if loading failed. Return true to continue, false to throw.
        /// </param>
        /// <typeparam name="T">
        ///   The type of interface to compare
        /// </typeparam>
        /// <returns>
        ///   The <paramref name="typesToLoad" /> type or null if not found.
        /// </returns>
        IEnumerable<T> LoadTypes<T>([NotNull] IEnumerable<string> typesToLoad, Func<Exception, bool> onError) where T : class;
    }
}
