using BelneVel.Common.Technology.TechHandler2.FileWork;
using System;

namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// Base class for choosing which inline form provider to open; the manager fills its properties
    /// through the internal setters.
    /// </summary>
    public abstract class InlineFormProviderSelectorBase : IDisposable
    {
        /// <summary>
        /// Gets or sets the global cache.
        /// </summary>
        /// <value>The global cache.</value>
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public GlobalCache GlobalCache { get; internal set; }

        /// <summary>
        /// Gets or sets the name of the option package.
        /// </summary>
        /// <value>The name of the option package.</value>
        public string OptionPackageName { get; internal set; }

        /// <summary>
        /// Gets or sets the name of the provider.
        /// </summary>
        /// <value>The name of the provider.</value>
        public string ProviderName { get; internal set; }

        /// <summary>
        /// Gets or sets the service provider in which the inline form provider is loaded.
        /// </summary>
        /// <value>The service provider.</value>
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public IServiceProvider ServiceProvider { get; internal set; }

        /// <summary>
        /// Gets or sets the module.
        /// </summary>
        /// <value>The module.</value>
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public Module Module { get; internal set; }

        /// <summary>
        /// Determines which inline form provider (the primary provider or the alternative provider) should be selected.
        /// </summary>
        /// <returns>Returns the name of the uri of the form that should be opened.</returns>
        protected internal abstract string OnSelectProvider();

        /// <summary>
        /// Frees the allocated resource
        /// </summary>
        public virtual void Dispose()
        {
        }

    }
}
