using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;

namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// Base class for inline form providers managers that manage the configuration of technologies.
    /// </summary>
    public abstract class InlineFormProvidersManagerBase : IInlineFormProviderManager
    {
        /// <summary>
        /// Available inline form providers (key = name)
        /// </summary>
        private readonly Dictionary<string, InlineFormProviderBase> availableInlineFormProvider;

        /// <summary>
        /// Available Inline form provider selectors (key = name)
        /// </summary>
        private readonly Dictionary<string, InlineFormProviderSelectorBase> availableInlineFormProviderSelectors;

        /// <summary>
        /// Indicates if a provider was used or not (key = provider name).
        /// </summary>
        private readonly Dictionary<string, bool> availableInlineFormProviderWasUsed;

        /// <summary>
        /// The configuration service from which all parsers are gathered.
        /// </summary>
        private readonly ISyritiaConfigurationService configService;

        /// <summary>
        /// List of old provider names mapped to a list of new provider names (key = old provider name).
        /// </summary>
        private readonly Dictionary<string, string> migrationProviders;

        /// <summary>
        /// The service provider.
        /// </summary>
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Stores the setting of the general DAT file path. Is null as long this setting is not read.
        /// </summary>
        private bool? globalDatPathEnabled;

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormProvidersManagerBase"/> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="configService">The config service.</param>
        /// <exception cref="System.ArgumentNullException">
        /// serviceProvider
        /// or
        /// configService
        /// </exception>
        protected InlineFormProvidersManagerBase([NotNull] IServiceProvider serviceProvider, [NotNull] ISyritiaConfigurationService configService)
        {
            // Both arguments are checked before any field is set. The checks must come before the
            // Container is built and before Initialize runs, because loading reads configuration
            // and hands the service provider to every provider.
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            this.serviceProvider = serviceProvider;

            if (configService == null)
            {
                throw new ArgumentNullException("configService");
            }

            this.configService = configService;

            // The container wraps the same service provider. CreateType uses it to build providers
            // and parsers whose constructors take injected dependencies.
            Container = new Container(serviceProvider);

            // Provider and selector names are compared without regard to case. GetProvider("Foo")
            // therefore finds a provider stored as "foo"; LoadConfiguredProvider stores its names
            // in lower case.
            availableInlineFormProvider = new Dictionary<string, InlineFormProviderBase>(StringComparer.InvariantCultureIgnoreCase);
            availableInlineFormProviderWasUsed = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);
            migrationProviders = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            availableInlineFormProviderSelectors = new Dictionary<string, InlineFormProviderSelectorBase>(StringComparer.InvariantCultureIgnoreCase);
            // The parser dictionaries keep the default case-sensitive comparer, so parser ids that
            // differ only in case are separate entries.
            OldParamsParsers = new Dictionary<string, IParamsParser>();
            FoldParamsParsers = new Dictionary<string, IParamsParser>();

            // reads all technology providers
            Initialize();
        }

        /// <summary>
        /// Gets the type specific paramsParsers that are used for the fold integration.
        /// </summary>
        public Dictionary<string, IParamsParser> FoldParamsParsers { get; }

        /// <summary>
        /// Gets the type specific paramsParsers that are used for the old integration.
        /// </summary>
        public Dictionary<string, IParamsParser> OldParamsParsers { get; }

        /// <summary>
        /// Gets a value indicating whether there is any migration provider.
        /// </summary>
        public bool HasAnyMigrationProvider()
        {
            return this.migrationProviders.Count > 0;
        }

        /// <summary>
        /// Determines whether a provider with the given name exists.
        /// </summary>
        /// <param name="providerName">The provider name.</param>
        /// <returns><c>true</c> if the specified provider exists; otherwise, <c>false</c>.</returns>
        public bool IsProviderExisting(string providerName)
        {
            // Names are looked up first among plain providers, then among selectors. A name counts
            // as existing if either dictionary holds it.
            if (availableInlineFormProvider.ContainsKey(providerName))
            {
                return true;
            }

            if (availableInlineFormProviderSelectors.ContainsKey(providerName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines of a provider with the given name exists in the list of migration providers.
        /// </summary>
        /// <param name="providerName">The provider name.</param>
        /// <returns><c>true</c> if the specified provider exists; otherwise, <c>false</c>.</returns>
        public bool IsMigrationProviderExisting(string providerName)
        {
            return migrationProviders.ContainsKey(providerName);
        }

        /// <summary>
        /// Determines whether a inline form provider selector with the given name exists.
        /// </summary>
        /// <param name="selectorName">The selector name.</param>
        /// <returns><c>true</c> if the specified provider selector exists; otherwise, <c>false</c>.</returns>
        public bool IsProviderSelectorExisting(string selectorName)
        {
            // A null or empty name returns false before the lookup. Dictionary.ContainsKey would
            // throw on null.
            if (string.IsNullOrEmpty(selectorName))
            {
                return false;
            }

            return availableInlineFormProviderSelectors.ContainsKey(selectorName);
        }

        /// <summary>
        /// Gets the inline form provider with the given name.
        /// </summary>
        /// <param name="providerName">The name of the provider.</param>
        /// <returns>The inline form provider.</returns>
        /// <exception cref="ProviderNotFoundException">If the provider does not exist.</exception>
        public InlineFormProviderBase GetProvider(string providerName)
        {
            // The existence check covers selectors as well as providers, but the value is read
            // only from the provider dictionary.
            if (!IsProviderExisting(providerName))
            {
                throw new ProviderNotFoundException(providerName);
            }

            return availableInlineFormProvider[providerName];
        }

        /// <summary>
        /// Gets the old inline form provider selector with the given name.
        /// </summary>
        /// <param name="selectorName">The name of the provider selector.</param>
        /// <returns>The inline form provider selector.</returns>
        /// <exception cref="ProviderSelectorNotFoundException">If the provider selector does not exist.</exception>
        public InlineFormProviderSelectorBase GetProviderSelector(string selectorName)
        {
            InlineFormProviderSelectorBase selector;
            if (!availableInlineFormProviderSelectors.TryGetValue(selectorName, out selector))
            {
                throw new ProviderSelectorNotFoundException(selectorName);
            }

            return selector;
        }

        /// <summary>
        /// Gets the new provider name form the migration provider list for migrating an old syntax with only the given old provider name.
        /// </summary>
        /// <param name="providerName">The old provider name.</param>
        /// <exception cref="ProviderNotFoundException">If the provider does not exist.</exception>
        public string GetMigrationProviderName(string providerName)
        {
            string providerNames;
            // The value is a single provider name. When several configurations name the same old
            // name, HandleMigrationProviders decides which one is kept.
            if (!migrationProviders.TryGetValue(providerName, out providerNames))
            {
                throw new ProviderNotFoundException(providerName);
            }

            return providerNames;
        }

        /// <summary>
        /// Gets a value indicating whether the given provider used during analysing the current inline form.
        /// </summary>
        /// <param name="providerName">The provider name.</param>
        /// <param name="providerCommand">The provider command.</param>
        /// <param name="providerVariant">The provider variant/selector.</param>
        /// <returns><c>true</c> if the provider was used during analysing; otherwise, <c>false</c>.</returns>
        public bool WasInlineFormProviderUsed(string providerName, string providerCommand, string providerVariant)
        {
            // The indexer throws KeyNotFoundException for a name that was never loaded. Command
            // and variant are accepted but do not affect the result.
            return availableInlineFormProviderWasUsed[providerName];
        }

        /// <summary>
        /// Sets the value indicating that the given provider used during analysing the current inline form.
        /// </summary>
        /// <param name="providerName">The provider name.</param>
        /// <param name="providerCommand">The provider command.</param>
        /// <param name="providerVariant">The provider variant/selector.</param>
        public void SetInlineFormProviderWasUsed(string providerName, string providerCommand, string providerVariant)
        {
            // The indexer setter also adds a new entry for an unknown name, so this never throws
            // for a missing key. Flags are only ever set to true here; they are reset to false
            // only when a provider is loaded again.
            availableInlineFormProviderWasUsed[providerName] = true;
        }

        /// <summary>
        /// Gets the container used to create all available type specific parsers.
        /// </summary>
        protected IContainer Container { get; }

        /// <summary>
        /// Gets a value indicating whether a global DAT file shall be used.
        /// </summary>
        protected bool GlobalDatPathEnabled
        {
            get
            {
                if (!globalDatPathEnabled.HasValue)
                {
                    // The cached value is set to false before the read. If reading or parsing
                    // throws, later calls return false instead of reading again.
                    globalDatPathEnabled = false;
                    var param = this.configService.ReadConfiguration("BelneVel.ConfigurationBasisTech") as Entry[];
                    var entry = param?.FirstOrDefault(i => i.Key == "BelneVel.Techhandler.MovementBasic.MovementBase.GlobalDatPathEnabled");
                    if (entry != null)
                    {
                        // bool.Parse accepts only "True" or "False" (any case, surrounding
                        // whitespace allowed). Any other value throws out of this getter, and
                        // through LoadConfiguredProvider it is reported as a failed provider load.
                        this.globalDatPathEnabled = bool.Parse(entry.Value);
                    }
                }

                return globalDatPathEnabled.Value;
            }
        }

        /// <summary>
        /// Creates the type of the provider form the given configuration item.
        /// Type can be specified relativ to TechnologyHandler.exe (assembly = dll name)
        /// or relativ to the optional own hint path (assembly = full path).
        /// <para>
        /// Examples:
        /// <list type="bullet">
        /// <item><term>Relative</term><description>Type="BelneVel.Common.Technology.Implementation.InlineForms.BasicTechnology.PtpLinEnd4Axes.PtpLinEnd4AxesProvider" Assembly="BasicTechnology.PtpLinEnd4Axes.dll"</description></item>
        /// <item><term>Absolute</term><description>Type="BasicTechnology.PtpLinEnd4Axes.dll;BelneVel.Common.Technology.Implementation.InlineForms.BasicTechnology.PtpLinEnd4Axes.PtpLinEnd4AxesProvider"</description></item>
        /// </list>
        /// </para>
        /// </summary>
        /// <param name="providerConfig">The provider config.</param>
        /// <param name="hintPath">The hint path.</param>
        /// <returns>The type.</returns>
        protected virtual Type ComputeProviderType(IlfProviderConfiguration providerConfig, string hintPath)
        {
            // If the hint path is an existing file, that assembly is loaded by path. If the path
            // is null or missing, File.Exists returns false and the type is resolved by assembly
            // name. Either branch returns null when the type is not found.
            if (File.Exists(hintPath))
            {
                return Assembly.LoadFrom(hintPath).GetType(providerConfig.Type);
            }

            // Builds an assembly-qualified name such as "Ns.MyProvider, MyProvider.dll". With
            // throwOnError false, a missing type yields null, which the caller reports through
            // OnProviderTypeNotFound.
            return Type.GetType(providerConfig.Type + ", " + providerConfig.Assembly, throwOnError: false);
        }

        /// <summary>
        /// Creates the type from the given type.
        /// You can also create an instance with injected dependency parameters of a certain dependency container.
        /// </summary>
        /// <typeparam name="T">The type the type has to derive from.</typeparam>
        /// <param name="type">The type.</param>
        /// <returns>An instance of T.</returns>
        protected virtual T CreateType<T>(Type type)
            where T : class
        {
            try
            {
                var constructors = type.GetConstructors();
                // Dependency injection is used when there is exactly one public constructor, or
                // when a constructor is marked with InjectionConstructorAttribute. Otherwise the
                // type needs a public parameterless constructor.
                if (constructors.Length == 1 || constructors.Any(x => x.GetCustomAttributes<InjectionConstructorAttribute>().Any()))
                {
                    // use dependency injection
                    return this.Container.Create(type) as T;
                }

                return Activator.CreateInstance(type) as T;
            }
            catch (Exception)
            {
                // Any failure, including one from the container, is retried with the parameterless
                // constructor. If that retry throws too, the exception escapes to the caller's
                // catch.
                return Activator.CreateInstance(type) as T;
            }
        }

        /// <summary>
        /// Gets the assembly path of the assembly in the option directory.
        /// </summary>
        /// <param name="optionPackageName">Name of the option package.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="providerName">Name of the provider</param>
        /// <returns>The path.</returns>
        protected virtual string GetAssemblyPath(string optionPackageName, string assemblyName, string providerName)
        {
            // The base returns null, so File.Exists fails and types are resolved by assembly name
            // only. Derived managers return an option-package path here.
            return null;
        }

        /// <summary>
        /// Hook method being called after initialization has been finished.
        /// </summary>
        protected virtual void Initialized()
        {
        }

        /// <summary>
        /// Hook method being called before loading mechanism is triggered.
        /// </summary>
        protected virtual void Initializing()
        {
        }

        /// <summary>
        /// Hook method being called when loading a provider has failed.
        /// </summary>
        /// <param name="providerConfig">The provider configuration.</param>
        /// <param name="exception">The exception that has been thrown.</param>
        protected virtual void OnLoadingProviderFailed(IlfProviderConfiguration providerConfig, Exception exception)
        {
        }

        /// <summary>
        /// Hook method being called when creating a legacy provider has failed.
        /// </summary>
        /// <param name="providerConfig">The provider configuration.</param>
        /// <param name="type">The provider type.</param>
        protected virtual void OnProviderCreationFailed(IlfProviderConfiguration providerConfig, Type type)
        {
        }

        /// <summary>
        /// Hook method being called when provider is not loadable;
        /// </summary>
        /// <param name="providerConfig">The provider configuration.</param>
        /// <param name="assemblyPath">The assembly path.</param>
        protected virtual void OnProviderTypeNotFound(IlfProviderConfiguration providerConfig, string assemblyPath)
        {
        }

        /// <summary>
        /// Hook method being called when param parser is not loadable;
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="exception">The exception.</param>
        protected virtual void OnParamParserLoadFailed(IlfParamsParserConfiguration configuration, Exception exception)
        {
        }

        /// <summary>
        /// Hook method being called when creating a paramParser failed;
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="exception">The exception.</param>
        protected virtual void OnParamParserCreationFailed(IlfParamsParserConfiguration configuration, Exception exception)
        {
            TraceError("Could not instantiate configured IlfParamsParser type " + configuration.Impl + ".");
        }

        /// <summary>
        /// Writes an error message to any trace system being used by the technology handler.
        /// </summary>
        /// <param name="message">The message to be traced.</param>
        protected virtual void TraceError(string message)
        {
        }

        /// <summary>
        /// Adds a parser
        /// </summary>
        /// <param name="configuration">The configuration</param>
        /// <param name="paramsParser">The params parser to add</param>
        private void AddParser(IlfParamsParserConfiguration configuration, IParamsParser paramsParser)
        {
            string parserId;
            // Parsers for old params and fold params are stored in separate dictionaries. An empty
            // id falls back to the default id, so a configured parser without an id replaces the
            // built-in default.
            if (configuration.ParsesOldParams)
            {
                parserId = string.IsNullOrEmpty(configuration.Id) ? "OldParamsRegExParser" : configuration.Id;
                if (OldParamsParsers.ContainsKey(parserId))
                {
                    // A duplicate id replaces the earlier entry, so the last configuration with a
                    // given id wins.
                    OldParamsParsers[parserId] = paramsParser;
                }
                else
                {
                    OldParamsParsers.Add(parserId, paramsParser);
                }
            }
            else
            {
                parserId = string.IsNullOrEmpty(configuration.Id) ? "FoldParamsParser" : configuration.Id;
                if (FoldParamsParsers.ContainsKey(parserId))
                {
                    FoldParamsParsers[parserId] = paramsParser;
                }
                else
                {
                    FoldParamsParsers.Add(parserId, paramsParser);
                }
            }
        }

        /// <summary>
        /// Adds the default parsers to guarantee that vanilla always has a basic parser.
        /// </summary>
        private void EnsureDefaultParsers()
        {
            // Defaults are added only when a dictionary is empty.
            // UpdateAvailableInlineFormParamsParsers clears both dictionaries just before calling
            // this, so both defaults are always present before configured parsers are added or
            // replace them.
            if (OldParamsParsers.Count == 0)
            {
                OldParamsParsers.Add("OldParamsRegExParser", new OldParamsRegexParser());
            }

            if (FoldParamsParsers.Count == 0)
            {
                FoldParamsParsers.Add("FoldParamsParser", new FoldParamsParser());
            }
        }

        /// <summary>
        /// Clears the provider selectors and disposes all of them.
        /// </summary>
        private void ClearProviderSelectors()
        {
            foreach (var pair in availableInlineFormProviderSelectors)
            {
                // Each selector is disposed before the dictionary is cleared, so no selector is
                // dropped without being disposed.
                pair.Value.Dispose();
            }

            this.availableInlineFormProviderSelectors.Clear();
        }

        /// <summary>
        /// Traverses the path given via key and initializes the available inline form providers with the content found at the path.
        /// </summary>
        private void Initialize()
        {
            try
            {
                // Order matters: providers, then selectors, then parsers. Initialized runs from
                // finally, so it runs even when one of the steps throws; the exception still
                // reaches the constructor.
                Initializing();

                UpdateAvailableInlineFormProviders();
                UpdateAvailableInlineFormProviderSelectors();
                UpdateAvailableInlineFormParamsParsers();
            }
            finally
            {
                Initialized();
            }
        }

        /// <summary>
        /// Loads the configured provider.
        /// </summary>
        /// <param name="providerConfig">The provider configuration.</param>
        private void LoadConfiguredProvider(IlfProviderConfiguration providerConfig)
        {
            // we try to load the provider and don't trust the configuration!
            // This prevents getting runtime failures if a invalid configuration 
            // is committed to the svn repository.
            try
            {
                // Every failure in this block goes to OnLoadingProviderFailed, so one broken
                // configuration entry does not stop the remaining providers from loading.
                string hintPath = GetAssemblyPath(providerConfig.OptionPackageName, providerConfig.Assembly, providerConfig.Name);
                Type type = ComputeProviderType(providerConfig, hintPath);
                if (type == null)
                {
                    OnProviderTypeNotFound(providerConfig, hintPath);
                    return;
                }

                InlineFormProviderBase provider = this.CreateType<InlineFormProviderBase>(type);
                if (provider == null)
                {
                    OnProviderCreationFailed(providerConfig, type);
                    return;
                }

                // The key is stored in lower case. HandleMigrationProviders compares against
                // lower-case namespace prefixes and relies on this.
                provider.ProviderName = providerConfig.Name.ToLower();
                provider.ServiceProvider = this.serviceProvider;
                provider.OptionPackageName = providerConfig.OptionPackageName;
                provider.MigrationMode = providerConfig.MigrationMode;
                // An empty spline type falls back to "BLOCK_TYPE_OFF".
                provider.SplineType = string.IsNullOrEmpty(providerConfig.SplineType) ? "BLOCK_TYPE_OFF" : providerConfig.SplineType;
                // The configured global DAT path is used only when it is non-empty and the
                // GlobalDatPathEnabled setting is true. Otherwise the shared
                // TechnologyHandler.GlobalPointsDatFileName is used.
                provider.GlobalDatPath = (string.IsNullOrEmpty(providerConfig.GlobalDatPath) || !this.GlobalDatPathEnabled ? TechnologyHandler.GlobalPointsDatFileName : providerConfig.GlobalDatPath);
                bool supportsBlockCopyMode;
                // bool.TryParse accepts "true" or "false" in any case. Null, empty or any other
                // text gives false.
                if (bool.TryParse(providerConfig.SupportsBlockPasteMode, out supportsBlockCopyMode))
                {
                    provider.SupportsBlockPasteMode = supportsBlockCopyMode;
                }
                else
                {
                    provider.SupportsBlockPasteMode = false;
                }

                // Dictionary.Add throws on a duplicate name, including a name that differs only in
                // case. The exception is caught below and reported as a failed load; the used-flag
                // entry added first remains.
                this.availableInlineFormProviderWasUsed.Add(provider.ProviderName, false);
                this.availableInlineFormProvider.Add(provider.ProviderName, provider);

                // Migration entries are registered only after the provider has been added. If a
                // migration conflict throws here, the provider stays loaded while the error is
                // still reported.
                this.HandleMigrationProviders(providerConfig, provider);
            }
            catch (Exception ex)
            {
                OnLoadingProviderFailed(providerConfig, ex);
            }
        }

        /// <summary>
        /// Handles the migration provider form which we migrate old syntax.
        /// </summary>
        /// <param name="providerConfig">The provider configuration.</param>
        /// <param name="provider">The provider.</param>
        private void HandleMigrationProviders(IlfProviderConfiguration providerConfig, InlineFormProviderBase provider)
        {
            if (!string.IsNullOrEmpty(providerConfig.OldName))
            {
                // OldName may list several names separated by ';', and empty segments are skipped.
                // For example "Spot.*;Glue.*" yields "spot" and "glue".
                var oldNames = providerConfig.OldName.Split(
                    new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var oldName in oldNames)
                {
                    // remove the old command if present. every command was named something.*
                    var oldNameTemp = oldName.Replace(".*", string.Empty).ToLower();
                    if (!this.migrationProviders.ContainsKey(oldNameTemp))
                    {
                        this.migrationProviders.Add(oldNameTemp, provider.ProviderName);
                    }
                    else
                    {
                        // Make sure the movement basics providers have less priority than all other providers. They use the
                        // belnevel.common.technology.movementbasics namspace.
                        if (this.migrationProviders[oldNameTemp].StartsWith("belnevel.common.technology.movementbasics"))
                        {
                            this.migrationProviders[oldNameTemp] = provider.ProviderName;
                        }
                        else
                        {
                            if (!provider.ProviderName.StartsWith("belnevel.common.technology.movementbasics"))
                            {
                                throw new InvalidOperationException("There is already another provider for migrating old inline forms of type <" + oldNameTemp + ">! Please check your configuration!");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the available inline form providers.
        /// </summary>
        private void UpdateAvailableInlineFormProviders()
        {
            var configs = this.configService.ReadConfiguration("BelneVel.TechHandler2.IlfProviders") as IlfProviderConfiguration[];

            // no provider configured? we do not load anything
            if (configs == null)
            {
                foreach (var pair in availableInlineFormProvider)
                {
                    pair.Value.Dispose();
                }

                this.availableInlineFormProvider.Clear();
                this.availableInlineFormProviderWasUsed.Clear();
                return;
            }

            // Remove all no longer available provider
            foreach (string name in this.availableInlineFormProvider.Keys)
            {
                // Configuration names are compared with ordinal, case-sensitive inequality here,
                // while the dictionary keys are lower case.
                if (configs.All(x => x.Name != name))
                {
                    var removedProvider = this.availableInlineFormProvider[name];
                    this.availableInlineFormProvider.Remove(name);
                    this.availableInlineFormProviderWasUsed.Remove(name);
                    removedProvider.Dispose();
                }
            }

            // the load all configured providers
            foreach (IlfProviderConfiguration providerConfig in configs)
            {
                this.LoadConfiguredProvider(providerConfig);
            }
        }

        /// <summary>
        /// Updates the available inline form params parsers.
        /// </summary>
        private void UpdateAvailableInlineFormParamsParsers()
        {
            this.OldParamsParsers.Clear();
            this.FoldParamsParsers.Clear();

            this.EnsureDefaultParsers();

            // The cast yields null for a missing or wrongly typed setting. In that case only the
            // default parsers remain.
            var configs = this.configService.ReadConfiguration("BelneVel.TechHandler2.IlfParamsParsers") as IlfParamsParserConfiguration[];

            // no parser configured? we do not load anything
            if (configs == null)
            {
                return;
            }

            foreach (var configuration in configs)
            {
                // Impl is expected as "TypeName, AssemblyName". A value without a comma makes
                // parserComp[1] throw IndexOutOfRangeException, which is reported as a load
                // failure.
                var parserComp = configuration.Impl.Split(',');
                Type type;
                try
                {
                    // GetType is called with throwOnError and ignoreCase both true, so a missing
                    // type throws and is reported, and the type name's case does not have to
                    // match.
                    type = Assembly.Load(parserComp[1].Trim()).GetType(parserComp[0].Trim(), true, true);
                }
                catch (Exception ex)
                {
                    this.OnParamParserLoadFailed(configuration, ex);
                    continue;
                }

                try
                {
                    IParamsParser paramsParser = this.CreateType<IParamsParser>(type);
                    if (paramsParser == null)
                    {
                        // The null exception tells the hook that the type was created but does not
                        // implement IParamsParser.
                        this.OnParamParserCreationFailed(configuration, null);
                        continue;
                    }

                    this.AddParser(configuration, paramsParser);
                }
                catch (Exception ex)
                {
                    this.OnParamParserCreationFailed(configuration, ex);
                }
            }
        }

        /// <summary>
        /// Updates the available inline form provider selectors.
        /// </summary>
        private void UpdateAvailableInlineFormProviderSelectors()
        {
            var configs = this.configService.ReadConfiguration("BelneVel.TechHandler2.IlfProviderSelectors") as IlfProviderSelectorConfiguration[];

            // no provider selectors configured? we do not load anything
            if (configs == null)
            {
                this.ClearProviderSelectors();
                return;
            }

            // Remove all no longer available provider
            foreach (string name in this.availableInlineFormProviderSelectors.Keys)
            {
                if (configs.All(x => x.Name != name))
                {
                    var removedSelector = this.availableInlineFormProviderSelectors[name];
                    this.availableInlineFormProviderSelectors.Remove(name);
                    removedSelector.Dispose();
                }
            }

            // the load all configured providers
            foreach (IlfProviderSelectorConfiguration config in configs)
            {
                try
                {
                    Type t;
                    // Selectors are resolved the same way as providers in ComputeProviderType: by
                    // hint path when the file exists, otherwise by assembly-qualified name.
                    string hintPath = this.GetAssemblyPath(config.OptionPackageName, config.Assembly, config.Name);
                    if (File.Exists(hintPath))
                    {
                        Assembly hintAssembly = Assembly.LoadFrom(hintPath);
                        t = hintAssembly.GetType(config.Type);
                    }
                    else
                    {
                        t = Type.GetType(config.Type + ", " + config.Assembly, throwOnError: false);
                    }

                    if (t == null)
                    {
                        this.TraceError("Assembly " + hintPath + " does not contain type " + config.Type + ".");
                        // continue skips only this entry, so configurations after a failing entry
                        // are still processed.
                        continue;
                    }

                    // Selectors are created only through a public parameterless constructor;
                    // dependency injection is not used here.
                    var provider = Activator.CreateInstance(t) as InlineFormProviderSelectorBase;
                    if (provider == null)
                    {
                        this.TraceError("Could not instantiate type " + config.Type + ".");
                        continue;
                    }

                    // ProviderName keeps the configured case, while the dictionary key is lower
                    // case.
                    provider.ProviderName = config.Name;
                    provider.ServiceProvider = this.serviceProvider;
                    provider.OptionPackageName = config.OptionPackageName;

                    this.availableInlineFormProviderSelectors.Add(config.Name.ToLower(), provider);
                }
                catch (Exception ex)
                {
                    // Exceptions, including a duplicate key from Add, are only logged, and the
                    // loop moves on to the next configuration.
                    DebugLogger.WriteError(ex);
                }
            }
        }
    }
}
