using System;
using System.Collections.Generic;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AFApplicationCore
{
    /// <summary>
    /// Loads a desired type attempting to retrieve them from an <see cref="ISyritiaComponentFramework"/> instance first.
    /// If the specified object could not be retrieved from the <see cref="ISyritiaComponentFramework"/> the <see cref="IContainer"/>
    /// is used to create the desired type.
    /// </summary>
    public class InterfaceLoader : IInterfaceLoader
    {
        /// <summary>
        /// Message logged when a component cannot be found.
        /// </summary>
        public const string ComponentNotFound = "Component '{0}' not found.";

        /// <summary>
        /// Message logged when an instance could not be created.
        /// </summary>
        public const string CouldNotCreateAnInstance = "Could not create an instance of '{0}'.";

        /// <summary>
        /// Message logged when an interface has been created.
        /// </summary>
        /// <remarks> Parameter {0} = interface type</remarks>
        public const string InterfaceCreated = "Added '{0}'.";

        /// <summary>
        /// Message logged in case a provider type could not be resolved.
        /// </summary>
        public const string ProviderTypeCouldNotBeResolved = "Provider type '{0}' could not be resolved.";

        private readonly ISyritiaComponentFramework componentFramework;
        private readonly IContainer container;

        /// <summary>
        /// Initializes an instance of the <see cref="InterfaceLoader"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IContainer"/> used when the <see cref="ISyritiaComponentFramework"/> does not contain the desired instance.</param>
        /// <param name="componentFramework"><see cref="ISyritiaComponentFramework"/> used to search for the desired instance.</param>
        /// <param name="logger">Used to log load operations.</param>
        /// <exception cref="System.ArgumentNullException">argumentNullException is thrown when an argument passed to a method is invalid because it is null</exception>
        public InterfaceLoader([NotNull]IContainer container, [CanBeNull]ISyritiaComponentFramework componentFramework, [NotNull]IOutputWindow logger)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            this.container = container;
            this.componentFramework = componentFramework;
            Logger = logger;
        }

        /// <summary>
        /// Initializes an instance of the <see cref="InterfaceLoader"/> class.
        /// </summary>
        /// <param name="container">The <see cref="IContainer"/> used when the <see cref="ISyritiaComponentFramework"/> does not contain the desired instance.</param>
        /// <param name="logger">Used to log load operations.</param>
        /// <exception cref="System.ArgumentNullException">argumentNullException is thrown when an argument passed to a method is invalid because it is null</exception>
        public InterfaceLoader([NotNull]IContainer container, [NotNull]IOutputWindow logger)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            this.container = container;
            // componentFramework stays null here, so LoadType always resolves through the
            // container.
            Logger = logger;
        }

        /// <summary>
        /// Loads a desired type getting it from <see cref="ISyritiaComponentFramework"/> otherwise using the <see cref="IContainer"/>
        /// </summary>
        /// <typeparam name="T">Desired interface type.</typeparam>
        /// <param name="typeToLoad">The type to load.</param>
        /// <returns>An instance of the <paramref name="typeToLoad"/> or <c>null</c>if it could not be loaded.</returns>
        public T LoadType<T>(string typeToLoad) where T : class
        {
            return this.LoadType<T>(typeToLoad, null);
        }

        /// <summary>
        /// Loads a desired type getting it from <see cref="ISyritiaComponentFramework"/> otherwise using the <see cref="IContainer"/>
        /// </summary>
        /// <typeparam name="T">Desired interface type.</typeparam>
        /// <param name="typeToLoad">The type to load.</param>
        /// <param name="onError">Action to execute if there is an error during the loading process. If onError returns
        /// <c>true</c> than no exception is thrown.</param>
        /// <returns>An instance of the <paramref name="typeToLoad"/> or <c>null</c>if it could not be loaded.</returns>
        public T LoadType<T>(string typeToLoad, Func<Exception, bool> onError) where T : class
        {
            if (typeToLoad == null)
            {
                throw new ArgumentNullException("typeToLoad");
            }

            if (componentFramework != null)
            {
                // The component framework is tried first; a null result there falls through to
                // type-name loading with the same string.
                if (componentFramework.IsComponentAvailable(typeToLoad))
                {
                    var component = this.LoadFromComponent<T>(typeToLoad);
                    if (component != null)
                    {
                        Logger.Info(InterfaceCreated, component.GetType().Name);
                        return component;
                    }
                }
            }

            // Returns null without throwing when the type cannot be resolved or created; creation
            // exceptions are rethrown unless onError returns true.
            var instance = LoadFromType<T>(typeToLoad, onError);

            if (instance == null)
            {
                return null;
            }

            Logger.Info(InterfaceCreated, instance.GetType().Name);
            return instance;
        }

        /// <summary>
        /// Loads a list of <paramref name="typesToLoad"/>.
        /// </summary>
        /// <typeparam name="T">Desired interface type.</typeparam>
        /// <param name="typesToLoad">The types to load.</param>
        /// <returns>An <see cref="IEnumerable{T}"/> with all loaded instances.</returns>
        public IEnumerable<T> LoadTypes<T>(IEnumerable<string> typesToLoad) where T : class
        {
            return this.LoadTypes<T>(typesToLoad, null);
        }

        /// <summary>
        /// Loads a list of <paramref name="typesToLoad"/>.
        /// </summary>
        /// <typeparam name="T">Desired interface type.</typeparam>
        /// <param name="typesToLoad">The types to load.</param>
        /// <param name="onError">Action to execute if there is an error during the loading process. If onError returns
        /// <c>true</c> than no exception is thrown.</param>
        /// <returns>An <see cref="IEnumerable{T}"/> with all loaded instances.</returns>
        /// <exception cref="System.ArgumentNullException">argumentNullException is thrown when an argument passed to a method is invalid because it is null</exception>
        public IEnumerable<T> LoadTypes<T>([NotNull]IEnumerable<string> typesToLoad, Func<Exception, bool> onError) where T : class
        {
            if (typesToLoad == null)
            {
                throw new ArgumentNullException("typesToLoad");
            }

            // Lazy iterator: nothing is loaded and the bracket is not opened until enumeration,
            // and an exception thrown by one type ends the whole sequence.
            using (Logger.CreateBracket(string.Format("Loading configured {0}...", typeof(T).Name)))
            {
                foreach (var typeToLoad in typesToLoad)
                {
                    // Types that fail to load are skipped, so the result may be shorter than the
                    // input.
                    var t = this.LoadType<T>(typeToLoad, onError);
                    if (t != null)
                    {
                        yield return t;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IOutputWindow"/>.
        /// </summary>
        public IOutputWindow Logger { get; set; }

        private T LoadFromComponent<T>(string componentName) where T : class
        {
            if (componentFramework == null)
            {
                return null;
            }

            var foundComponent = componentFramework.GetComponent(componentName);
            var component = foundComponent as T;

            if (component != null)
            {
                return component;
            }

            // A component that is not T itself may still supply T as a service.
            var provider = foundComponent as IServiceProvider;
            if (provider != null)
            {
                component = provider.GetService(typeof(T)) as T;

                if (component != null)
                {
                    return component;
                }
            }

            Logger.Error(ComponentNotFound, componentName);
            return null;
        }

        private T LoadFromType<T>(string providerType, Func<Exception, bool> onError) where T : class
        {
            // Needs an assembly-qualified name unless the type lives in the calling or core
            // assembly; no exception is thrown on failure.
            var type = Type.GetType(providerType);

            if (type == null)
            {
                Logger.Error(ProviderTypeCouldNotBeResolved, providerType);
                return null;
            }

            try
            {
                // A created object that is not a T is logged and returned as null.
                var instance = container.Create(type) as T;
                if (instance == null)
                {
                    Logger.Error(CouldNotCreateAnInstance, type.Name);
                }

                return instance;
            }
            catch (Exception e)
            {
                if (onError != null)
                {
                    if (onError(e))
                    {
                        return null;
                    }
                }

                throw;
            }
        }
    }
}
