namespace BelneVel.DraraNor.InlineForms.Interfaces
{
    using System;
    using BelneVel.Common.KfdXml;
    using BelneVel.Common.Technology.Common.Injection;
    using BelneVel.Common.Technology.InlineFormGeneration;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Common.Technology.TechHandler2.FileWork;
    using BelneVel.DraraNor.InlineForms.Configuration;

    /// <summary>
    /// An interface that represents a base class with a provider interface.
    /// Used as a flyweight with one InlineFormRoot and differing root.Children
    /// as branches.
    /// </summary>
    public interface IIlfProvider
    {
        #region Properties

        /// <summary>
        /// Gets or sets the command provider.
        /// </summary>
        CommandProvider Commands { get; set; }

        /// <summary>
        /// Gets or sets the configurationaccess.
        /// </summary>
        ConfigurationAccess Configuration { get; set; }

        /// <summary>
        /// Gets or sets the data provider.
        /// </summary>
        IDataAccessProvider DataProvider { get; set; }

        /// <summary>
        /// Gets the default resource module name.
        /// </summary>
        string DefaultResourceModuleName { get; }

        /// <summary>
        /// Gets the global cache.
        /// </summary>
        GlobalCache GlobalCache { get; }

        /// <summary>
        /// Gets or sets the injection manager.
        /// </summary>
        InjectionManager Injection { get; set; }

        /// <summary>
        /// Gets or sets the inlineformgenerator.
        /// </summary>
        InlineFormGenerator InlineFormGenerator { get; set; }

        /// <summary>
        /// Gets the HMI configurationaccess.
        /// </summary>
        HmiConfigAccess HmiConfigurationAccess { get; }

        /// <summary>
        /// Gets or sets the jogging.
        /// </summary>
        Jogging Jogging { get; set; }

        /// <summary>
        /// Gets or sets the math.
        /// </summary>
        BelneVel.Common.Technology.TechHandler2.Math Math { get; set; }

        /// <summary>
        /// Gets or sets the messages.
        /// </summary>
        Messages Messages { get; set; }

        /// <summary>
        /// Gets the migration mode.
        /// </summary>
        string MigrationMode { get; }

        /// <summary>
        /// Gets or sets the module.
        /// </summary>
        Module Module { get; set; }

        /// <summary>
        /// Gets or sets the module parameters.
        /// </summary>
        ModuleParameters ModuleParameters { get; set; }

        /// <summary>
        /// Gets a value indicating whether to notfiy the children on valuechange.
        /// </summary>
        bool NotfiyChildrenOnChange { get; }

        /// <summary>
        /// Gets the current open reason.
        /// </summary>
        InlineFormOpenReasons OpenReason { get; }

        /// <summary>
        /// Gets the name of the option package.
        /// </summary>
        string OptionPackageName { get; }

        /// <summary>
        /// Gets the name of the provider command.
        /// </summary>
        string ProviderCommand { get; }

        /// <summary>
        /// Gets the name of the provider.
        /// </summary>
        string ProviderName { get; }

        /// <summary>
        /// Gets the name of the provider variant.
        /// </summary>
        string ProviderVariant { get; }

        /// <summary>
        /// Gets or sets the resource provider.
        /// </summary>
        ResourceProvider Resources { get; set; }

        /// <summary>
        /// Gets the service provider.
        /// </summary>
        IServiceProvider ServiceProvider { get; }

        /// <summary>
        /// Gets or sets the soft key bar provider.
        /// </summary>
        SoftKeyBarProvider SoftKeyBars { get; set; }

        /// <summary>
        /// Gets or sets the user access provider.
        /// </summary>
        UserAccessProvider UserAccess { get; set; }

        /// <summary>
        /// Gets or sets the variable provider.
        /// </summary>
        VariableProvider Variables { get; set; }

        /// <summary>
        /// Gets the xEditor instance.
        /// </summary>
        BelneVel.PlugIn.XEditor.IXEditor XEditor { get; }

        /// <summary>
        /// Gets the maximum number of inputs.
        /// </summary>
        int MaxInput { get; }

        /// <summary>
        /// Gets the maximum number of outputs.
        /// </summary>
        int MaxOutput { get; }

        /// <summary>
        /// Gets the maximum number of tools.
        /// </summary>
        int MaxTool { get; }

        /// <summary>
        /// Gets the maximum numer of bases.
        /// </summary>
        int MaxBase { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Releases the resources of the provider.
        /// </summary>
        void Dispose();
        #endregion
    }
}
