/*
 * Adds the damp table binary to the MADA file model, but only when the generator service reports
 * that the current controller context needs it. GenerateMadaFile first asks the service, then has
 * it generate the data. It opens the generated content as a stream and wraps it in a BlobFile
 * whose manifest places it at the fixed config path. When the service reports the table is not
 * required, the model is left untouched.
 */
namespace BelneVel.MadaConfiguration.FileGenerators
{
    using Landalia.MachineConfig.Generators;
    using Landalia.MachineConfig.Model;

    using BelneVel.Atoms.Device;
    using BelneVel.MadaConfiguration.Parsing;

    public class DampTabFileGenerator : MadaFileGenerator
    {
        private readonly IControllerGenerationContext generationContext;

        private readonly IMachineConfigFilesGeneratorService generatorService;

        private readonly IMadaFileModel madaFileModel;

        #region Constants

        /// <summary>
        /// Destination on the controller, handed to the manifest as ActionParameter.
        /// </summary>
        private const string FilePath = "Config:\\User\\Common\\Mada\\DampTab.bin";

        #endregion

        /// <summary>
        /// The damp tab file generator.
        /// </summary>
        public DampTabFileGenerator(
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
            // Returning here means GenerateDampTab is never called for contexts that do not need
            // the table.
            if (!this.generatorService.IsDampTabRequired(this.generationContext))
            {
                return;
            }

            var fileData = this.generatorService.GenerateDampTab(this.generationContext);

            // The stream is disposed as soon as AddFile returns, so whatever reads it has to do so
            // inside this block.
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
