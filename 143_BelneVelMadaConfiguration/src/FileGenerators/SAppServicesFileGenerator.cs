/*
 * Adds the SAppServices XML to the MADA file model. The document already on the controller is
 * preferred; otherwise a freshly built default from the injected IDefaultXmlCreator is used. The
 * path provider and the external file provider are taken from the service provider on first use
 * and cached in two mutable fields. The chosen document is wrapped in an SAppServicesFile with a
 * FromMc manifest at that path.
 */
namespace BelneVel.MadaConfiguration.FileGenerators
{
    using System;
    using System.Xml;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.MadaConfiguration.Interfaces;
    using BelneVel.MadaConfiguration.Parsing;

    public class SAppServicesFileGenerator : MadaFileGenerator
    {
        private readonly IDefaultXmlCreator defaultXmlCreator;

        private readonly IPropertyAccess propertyAccess;

        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Cache filled by the FilePathProvider property on first access.
        /// </summary>
        private IFilePathProvider filePathProvider;

        /// <summary>
        /// Cache filled by the ExternalFileProvider property on first access.
        /// </summary>
        private IExternalFileProvider fileProvider;

        public SAppServicesFileGenerator(IMadaFileGeneratorFactory fileGeneratorFactory, IMadaFileModel madaFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext, IPropertyAccess propertyAccess, IServiceProvider serviceProvider, IDefaultXmlCreator defaultXmlCreator)
            : base(fileGeneratorFactory, madaFileModel, parametersFactory, environmentContext)
        {
            this.propertyAccess = propertyAccess;
            this.serviceProvider = serviceProvider;
            this.defaultXmlCreator = defaultXmlCreator;
        }

        /// <summary>
        /// If GetService returns null, the field stays null and the lookup is repeated on the next
        /// access.
        /// </summary>
        private IExternalFileProvider ExternalFileProvider => this.fileProvider ?? (this.fileProvider = this.serviceProvider.GetService<IExternalFileProvider>());

        private IFilePathProvider FilePathProvider => this.filePathProvider ?? (this.filePathProvider = this.serviceProvider.GetService<IFilePathProvider>());

        public void GenerateMadaFile()
        {
            var path = this.FilePathProvider.GetPath(ConfigFiles.SAppServices);

            // Whitespace-only text nodes are dropped while reading; the default document is built
            // only when GetXmlDocument returns null.
            var content = this.ExternalFileProvider.GetXmlDocument(this.DeviceController, path, new XmlReaderSettings { IgnoreWhitespace = true }) ?? this.defaultXmlCreator.CreateDefaultXml();

            var file = new SAppServicesFile(content)
                                   {
                                       Manifest =
                                           new ExternalFileManifest
                                               {
                                                   ElementType = "Config",
                                                   ActionParameter = path,
                                                   AdditionType =
                                                       ExternalFileAdditionType
                                                       .FromMc
                                               }
                                   };

            this.MadaFileModel.AddFile(file);
        }
    }
}
