using JetBrains.Annotations;
using BelneVel.ProjectAnalysis.Ioc.Strategies;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BelneVel.ProjectAnalysis.Ioc
{
    /// <summary>
    /// The IContainer interface defines the API for the container which can be used
    /// for the  creation of different instances which needed. 
    /// </summary>
    /// <remarks>
    /// This interface and all his sub interfaces will not be part of the documentation,
    /// because this container is only an internal service for the creation off instances.
    /// </remarks> 
    public interface IContainer
    {


        /// <summary>
        /// Injects all not satisfied dependencies into the instance by using runtime time dependency injection.
        /// </summary>
        /// <param name="instance">The instance in which the dependencies will be injected. instance must not be null.</param>
        void BuildUp([NotNull] object instance);

        /// <summary>
        /// Injects by using runtime time dependency injection all not satisfied dependencies into the instance.
        /// </summary>
        /// <param name="instance">The instance in which the dependencies will be injected. instance must not be null.</param>
        /// <param name="selectionStrategy">The selection strategy which will be used for the resolving of the dependencies. selectionStrategy must not be null.</param>
        void BuildUp([NotNull] object instance, [NotNull] PropertySelectionStrategy selectionStrategy);

        /// <summary>
        /// Gets or creates an instance of the specified type. 
        /// </summary>
        /// <param name="type">The type of the instance which will be created. type must not be null</param>
        /// <returns>An instance of the specified type</returns>
        object Create([NotNull] Type type);

        /// <summary>
        /// Gets or creates an instance of the specified type with specific informations.
        /// </summary>
        /// <param name="type">The type of the instance which will be created. type must not be null.</param>
        /// <param name="options">
        /// The build options which will be used during the creation of the instance. 
        /// options must not be null.
        /// </param>
        /// <returns>An instance of the specified type</returns>
        object Create([NotNull] Type type, [NotNull] ContainerOptions options);

        /// <summary>
        /// Gets or creates an instance of the specified type. 
        /// </summary>
        /// <typeparam name="T">The specified type of the requested instance.</typeparam>
        /// <returns>An instance of the specified type.</returns>
        T Create<T>() where T : class;

        /// <summary>
        /// Gets or creates an instance of the specified type.
        /// </summary>
        /// <typeparam name="T">The specified type of the requested instance.</typeparam>
        /// <param name="options">
        /// The build options which will be used during the creation of the instance.
        /// options must not be null.
        /// </param>
        /// <returns>An instance of the specified type.</returns>
        T Create<T>([NotNull] ContainerOptions options) where T : class;


        /// <summary>
        /// Gets the instances of the specified type.
        /// </summary>
        /// <param name="service">The type of the instance which will be created.</param>
        /// <returns>All instances of the specified type.</returns>
        [NotNull, ItemNotNull]
        IEnumerable<object> ResolveAll(Type service);

        /// <summary>
        /// Gets the instances of the specified type.
        /// </summary>
        /// <typeparam name="T">The specified type of the requested instance.</typeparam>
        /// <returns>All instances of the specified type.</returns>
        [NotNull, ItemNotNull]
        IEnumerable<T> ResolveAll<T>() where T : class;


        /// <summary>
        /// Gets an instance of the specified type.
        /// </summary>
        /// <param name="service">The type of the instance which will be created.</param>
        /// <returns>An instance of the specified type.</returns>
        object Resolve(Type service);

        /// <summary>
        /// Gets an instance of the specified type.
        /// </summary>
        /// <typeparam name="T">The specified type of the requested instance.</typeparam>
        /// <returns>An instance of the specified type.</returns>
        T Resolve<T>() where T : class;


        /// <summary>
        /// Gets an instance of the specified type which was registered with a specific name.
        /// </summary>
        /// <typeparam name="T">The specified type of the requested instance.</typeparam>
        /// <param name="name">The specific name of the registered instance type.</param>
        /// <returns>An instance of the specified type.</returns>
        T ResolveNamed<T>([NotNull] string name) where T : class;

        /// <summary>
        /// Gets an instance of the specified type which was registered with a specific name.
        /// </summary>
        /// <param name="service">The type of the instance which will be created.</param>
        /// <param name="name">The specific name of the registered instance type.</param>
        /// <returns>An instance of the specified type.</returns>
        object ResolveNamed(Type service, [NotNull] string name);


        /// <summary>
        /// Registers the specified type for the specific creation of the instance.
        /// </summary>
        /// <param name="service">The type which will be registered.</param>
        /// <param name="handler">The delegate which creates the instance.</param>
        /// <returns>An IContainerEntry instance from which further registration configurations can be performed.</returns>
        IContainerEntry Register(Type service, [NotNull] Func<IContainer, object> handler);

        /// <summary>
        /// Registers the specified type for the specific creation of the instance.
        /// </summary>
        /// <typeparam name="T">The type which will be registered.</typeparam>
        /// <param name="handler">The delegate which creates the instance.</param>
        /// <returns>An IContainerEntry instance from which further registration configurations can be performed.</returns>
        IContainerEntry Register<T>([NotNull] Func<IContainer, object> handler) where T : class;

        /// <summary>
        /// Registers the service type to map to the specified instance.
        /// </summary>
        /// <param name="service">The type which will be registered.</param>
        /// <param name="implementation">The instance which will be registered.</param>
        /// <returns>An IContainerEntry instance from which further registration configurations can be performed.</returns>
        IContainerEntry Register(Type service, [NotNull] object implementation);

        /// <summary>
        /// Registers the service type to map to the specified type.
        /// In the case that the specified type has no constructor which has no arguments, 
        /// Inject must be used for the resolving of the constructor arguments.
        /// </summary>
        /// <param name="service">The type which will be registered.</param>
        /// <param name="implementation">
        /// The type which will be registered and must have an constructor with no arguments 
        /// or with a constructor which can be resolved.
        /// </param>
        /// <returns>An IContainerEntry instance from which further registration configurations can be performed.</returns>
        IContainerEntry Register([NotNull] Type service, [NotNull] Type implementation);

        /// <summary>
        /// Registers the specified type to map to the specified instance.
        /// </summary>
        /// <typeparam name="T">The type which which will be registered.</typeparam>
        /// <param name="implementation">The instance which will be registered.</param>
        /// <returns>An IContainerEntry instance from which further registration configurations can be performed.</returns>
        IContainerEntry Register<T>([NotNull] object implementation) where T : class;

        /// <summary>
        /// Registers the instance under its own (inferred) type.
        /// </summary>
        /// <typeparam name="T">The type which will be registered.</typeparam>
        /// <param name="implementation">The instance which will be registered.</param>
        /// <returns>An IContainerEntry instance from which further registration configurations can be performed.</returns>
        IContainerEntry Register<T>([NotNull] T implementation) where T : class;

        /// <summary>
        /// Registers the specified service type to map to the specified type.
        /// In the case that the specified type has no constructor which has no arguments, 
        /// Inject must be used for the resolving of the constructor arguments.
        /// </summary>
        /// <typeparam name="TService">The type which which will be registered.</typeparam>
        /// <typeparam name="TImplementation">The type which will be registered and must have an constructor with no arguments or with a constructor which can be resolved.</typeparam>
        /// <returns>An IContainerEntry instance from which further registration configurations can be performed.</returns>
        IContainerEntry Register<TService, TImplementation>()
            where TService : class
            where TImplementation : class;
    }
}
