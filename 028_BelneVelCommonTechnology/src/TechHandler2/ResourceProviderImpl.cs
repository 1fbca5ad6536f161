namespace BelneVel.Common.Technology.TechHandler2
{
    using Syritia.Components;

    using BelneVel.Common.ResourceAccess;

    /// <summary>
    /// Provides the methods for loading resources, mainly strings.
    /// </summary>
    public class ResourceProviderImpl : ResourceProvider, System.IDisposable
    {
        private readonly SyritiaComponent component;

        private FrameworkResourceAccessor resourceAccessor;

        /// <summary>
        /// Initializes a new instance for the running technology handler component.
        /// </summary>
        public ResourceProviderImpl(string defaultModuleName)
            : this(defaultModuleName, TechHandler2Component.Component)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceProviderImpl"/> class.
        /// </summary>
        /// <param name="defaultModuleName">
        /// The default module name.
        /// </param>
        /// <param name="component">
        /// The component.
        /// </param>
        public ResourceProviderImpl(string defaultModuleName, SyritiaComponent component)
        {
            this.DefaultModuleName = defaultModuleName;
            this.component = component;
        }

        /// <summary>
        /// The name of the default module, which is used, when no other has been set.
        /// </summary>
        public override string DefaultModuleName { get; }

        public override FrameworkResourceAccessor ResourceAccessor
        {
            get
            {
                // The shared accessor is made on first use for the default module and kept until
                // Dispose.
                if (this.resourceAccessor == null)
                {
                    this.resourceAccessor = new FrameworkResourceAccessor(this.component, this.DefaultModuleName);
                }

                return this.resourceAccessor;
            }
        }

        public override void Dispose()
        {
            if (this.resourceAccessor != null)
            {
                // Only the cached accessor is disposed; ones returned by GetResourceAccessor
                // belong to the caller.
                this.resourceAccessor.Dispose();
                this.resourceAccessor = null;
            }

            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the name of the of the input according to the user defined input names or the signal designation if no user defined name was set
        /// </summary>
        /// <param name="number">indicates the number of the input</param>
        /// <returns>returnvalue is a string with the name of the input</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public override string GetNameOfInput(int number)
        {
            // The input and output name members are not provided by this class and always throw.
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Gets the name of the output.
        /// </summary>
        /// <param name="number">indicates the number of the output</param>
        /// <returns>returnvalue is a string with the name of the output</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public override string GetNameOfOutput(int number)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Gets as string from current language output with placeholders
        /// </summary>
        /// <param name="key">The key, specifying the string to load.</param>
        /// <param name="args">The parameters, with which to replace the placeholders.</param>
        /// <returns>The string that was loaded with the given parameters.</returns>
        public override string GetString(string key, params object[] args)
        {
            // Text is looked up in the default module.
            return this.ResourceAccessor.GetString(this, key, args);
        }

        /// <summary>
        /// Sets the name of the input. The length of the names is limited to 40 characters.
        /// </summary>
        /// <param name="number">indicates the number of the input</param>
        /// <param name="name">contains the name of the input </param>
        /// <exception cref="System.NotImplementedException"></exception>
        public override void SetNameOfInput(int number, string name)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Sets the name of the output. The length of the names is limited to 40 characters.
        /// </summary>
        /// <param name="number">indicates the number of the output</param>
        /// <param name="name">contains the name of the output</param>
        /// <exception cref="System.NotImplementedException"></exception>
        public override void SetNameOfOutput(int number, string name)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Gets the resource accessor for the given module.
        /// This is the newer, more dependency-injected way to access string resources.
        /// </summary>
        /// <param name="module">The resource module, whose accessor to get.</param>
        /// <returns>The given module's resource accessor.</returns>
        public override FrameworkResourceAccessor GetResourceAccessor(string module)
        {
            // A null module falls back to the default one; an empty string is passed on as it is.
            if (module == null)
            {
                module = this.DefaultModuleName;
            }

            // A new accessor is made on each call, and the caller must dispose it, as MessagesImpl
            // does with using.
            return new FrameworkResourceAccessor(this.component, module);
        }
    }
}
