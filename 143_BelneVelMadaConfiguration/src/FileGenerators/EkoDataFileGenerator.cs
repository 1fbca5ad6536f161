/*
 * Adds the generated EKOData XML to the MADA file model when the generator service says the
 * controller context requires it. GenerateMadaFile checks the service, asks it for the file data,
 * and opens that content as a stream. It wraps the stream in a BlobFile with a Config manifest
 * pointing at the fixed path. If generation is not required, nothing is produced or added.
 */
namespace BelneVel.MadaConfiguration.FileGenerators
{
    using Landalia.MachineConfig.Generators;
    using Landalia.MachineConfig.Model;

    using BelneVel.Atoms.Device;
    using BelneVel.MadaConfiguration.Parsing;

    public class EkoDataFileGenerator : MadaFileGenerator
    {
        /// <summary>
        /// Fixed controller path written into the manifest's ActionParameter.
        /// </summary>
        private const string FilePath = "Config:\\User\\Common\\Mada\\EKOData.xml";

        private readonly IControllerGenerationContext generationContext;

        private readonly IMachineConfigFilesGeneratorService generatorService;

        private readonly IMadaFileModel madaFileModel;

        public EkoDataFileGenerator(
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
            // Skipping here avoids calling GenerateEkoData for contexts that do not need the file.
            if (!this.generatorService.IsEkoDataGenerationRequired(this.generationContext))
            {
                return;
            }

            var fileData =
                this.generatorService.GenerateEkoData(this.generationContext);

            // Disposal happens right after AddFile, so the content has to be consumed within this
            // block.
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
