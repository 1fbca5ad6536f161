/*
 * Adds the safety bus topology XML to the MADA file model when the generator service says the
 * controller context requires it. GenerateMadaFile checks with the service, asks it to generate
 * the data and opens the content as a stream. It wraps the stream in a BlobFile whose Config
 * manifest targets the fixed path. If the check fails, neither generation nor addition happens.
 */
namespace BelneVel.MadaConfiguration.FileGenerators
{
    using Landalia.MachineConfig.Generators;
    using Landalia.MachineConfig.Model;

    using BelneVel.Atoms.Device;
    using BelneVel.MadaConfiguration.Parsing;

    public class SafetyBusTopologyGenerator : MadaFileGenerator
    {
        #region Constants

        /// <summary>
        /// Destination path on the controller, used as the manifest's ActionParameter.
        /// </summary>
        private const string FilePath = "Config:\\User\\Common\\Mada\\SafeMaDaBusTopology.xml";

        #endregion

        private readonly IControllerGenerationContext generationContext;

        private readonly IMachineConfigFilesGeneratorService generatorService;

        private readonly IMadaFileModel madaFileModel;

        public SafetyBusTopologyGenerator(
            IControllerGenerationContext generationContext,
            IMachineConfigFilesGeneratorService generatorService,
            IMadaFileModel madaFileModel)
        {
            this.generationContext = generationContext;
            this.generatorService = generatorService;
            this.madaFileModel = madaFileModel;
        }

        public virtual void GenerateMadaFile()
        {
            // GenerateSafetyBusTopology is reached only after this check succeeds.
            if (!this.generatorService.IsSafetyBusTopologyGenerationRequired(this.generationContext))
            {
                return;
            }

            var fileData =
                this.generatorService.GenerateSafetyBusTopology(this.generationContext);

            // The stream is disposed once AddFile returns, so BlobFile and the model have to read
            // it within this block.
            using (var contentStream = fileData.Content.OpenRead())
            {
                var madaFile = new BlobFile(contentStream)
                {
                    Manifest = new ExternalFileManifest
                    {
                        ElementType = "Config",
                        ActionParameter = FilePath,
                        AdditionType = ExternalFileAdditionType.FromBlob
                    }
                };

                this.madaFileModel.AddFile(madaFile);
            }
        }
    }
}
