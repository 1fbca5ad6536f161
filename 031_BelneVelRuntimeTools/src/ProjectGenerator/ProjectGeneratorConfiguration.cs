/*
 * Holds the project generator's settings as XML-serializable properties and moves them to and from
 * the host configuration service under the ProjectGeneratorSectionName section. The constructor
 * that takes a service reads the stored section at once and copies each value onto this instance.
 * The parameterless constructor, which XmlSerializer requires, leaves every property at its
 * default and sets no service. SaveProjectGeneratorSettings writes this whole object back under
 * the same section name.
 */
using System;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace BelneVel.RuntimeTools.ProjectGenerator
{
    /// <summary>
    ///   Represents the settings of the project generator.
    /// </summary>
    [XmlRoot("ProjectGeneratorConfiguration")]
    public class ProjectGeneratorConfiguration : Syritia.Components.SyritiaComponentConfiguration
    {
        #region Constants

        /// <summary>
        /// Used as the key for both reading and writing, so changing it leaves previously stored
        /// settings unread.
        /// </summary>
        public const string ProjectGeneratorSectionName = "BelneVel.ProjectGenerator";

        #endregion

        #region Fields

        /// <summary>
        /// Set only by the constructor that takes a service; SaveProjectGeneratorSettings writes
        /// through it, so it must be called on an instance built that way.
        /// </summary>
        private readonly Syritia.Components.ISyritiaConfigurationService configurationService;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectGeneratorConfiguration"/> class.
        /// </summary>
        public ProjectGeneratorConfiguration()
        {

        }
        /// <summary>
        ///   Initializes a new instance of the <see cref="ProjectGeneratorConfiguration" /> class.
        /// </summary>
        /// <param name="configurationService"> The <see cref="ISyritiaConfigurationService" /> for this component. </param>
        /// <exception cref="ArgumentNullException"> Occurs when the specified service is null. </exception>
        public ProjectGeneratorConfiguration([NotNull] Syritia.Components.ISyritiaConfigurationService configurationService)
            :this()
        {
            // Checked before loading, because LoadProjectGeneratorSettings reads through the
            // service immediately.
            if (configurationService == null)
            {
                throw new ArgumentNullException("configurationService");
            }

            this.configurationService = configurationService;
            // Runs after :this(), so stored values replace the defaults; if nothing usable is
            // stored, every property keeps its default.
            LoadProjectGeneratorSettings();
        }

        #endregion

        #region Properties
        
        [XmlAttribute("AtdPath")]
        public string AtdPath { get; set; }

        [XmlAttribute("BarCode")]
        public string BarCode { get; set; }

        /// <summary>
        /// BsiPath and BsiCabPath have no XmlAttribute, so XmlSerializer writes them as child
        /// elements instead of attributes.
        /// </summary>
        public string BsiPath { get; set; }

        public string BsiCabPath { get; set; }

        [XmlAttribute("CatalogPath")]
        public string CatalogPath { get; set; }

        [XmlAttribute("ConfigFile")]
        public string ConfigFile { get; set; }

        [XmlAttribute("ForceCatalogScan")]
        public bool ForceCatalogScan { get; set; }

        [XmlAttribute("ForceSaveProject")]
        public bool ForceSaveProject { get; set; }

        [XmlAttribute("LogPath")]
        public string LogPath { get; set; }

        [XmlAttribute("ProjectName")]
        public string ProjectName { get; set; }

        [XmlAttribute("SingleAtdPath")]
        public string SingleAtdPath { get; set; }

        [XmlAttribute("SuppressCodeGen")]
        public bool SuppressCodeGen { get; set; }

        [XmlAttribute("SuppressExportResult")]
        public bool SuppressExportResult { get; set; }

        [XmlAttribute("SuppressSafety")]
        public bool SuppressSafety { get; set; }

        [XmlAttribute("SuppressVerify")]
        public bool SuppressVerify { get; set; }

        [XmlAttribute("TargetIp")]
        public string TargetIp { get; set; }

        [XmlAttribute("BsiKRobPath")]
        public string BsiKRobPath { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///   Stores the project generator configuration settings to the path
        /// </summary>
        public void SaveProjectGeneratorSettings()
        {
            // Passes this instance itself, with every public property, for the service to store
            // under the section name.
            configurationService.WriteConfiguration(ProjectGeneratorSectionName, this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the stored values property by property; a property added to the class must also
        /// be added here, or it is not restored on load.
        /// </summary>
        private void InitProperties(ProjectGeneratorConfiguration configuration)
        {
            AtdPath = configuration.AtdPath;
            BsiPath = configuration.BsiPath;
            BsiCabPath = configuration.BsiCabPath;
            BsiKRobPath = configuration.BsiKRobPath;
            BarCode = configuration.BarCode;
            ConfigFile = configuration.ConfigFile;
            CatalogPath = configuration.CatalogPath;
            LogPath = configuration.LogPath;
            TargetIp = configuration.TargetIp;
            ProjectName = configuration.ProjectName;

            SuppressSafety = configuration.SuppressSafety;
            SuppressCodeGen = configuration.SuppressCodeGen;
            SuppressVerify = configuration.SuppressVerify;
            SuppressExportResult = configuration.SuppressExportResult;

            ForceCatalogScan = configuration.ForceCatalogScan;
            ForceSaveProject = configuration.ForceSaveProject;
            SingleAtdPath = configuration.SingleAtdPath;
        }

        private void LoadProjectGeneratorSettings()
        {
            // The as cast gives null both when nothing is stored and when the section holds
            // another type, and either case leaves the defaults in place.
            var config = configurationService.ReadConfiguration(ProjectGeneratorSectionName) as ProjectGeneratorConfiguration;
            if (config != null)
            {
                InitProperties(config);
            }
        }

        #endregion
    }
}
