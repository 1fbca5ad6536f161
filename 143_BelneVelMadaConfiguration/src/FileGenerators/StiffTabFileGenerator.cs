/*
 * Adds the stiffness table binary to the MADA file model, but only when the generator service says
 * the controller context requires it. GenerateMadaFile checks, lets the service generate the data
 * and opens its content as a stream. It wraps the stream in a BlobFile whose manifest places it at
 * the fixed config path. A failed check leaves the model untouched and skips generation.
 */
namespace BelneVel.MadaConfiguration.FileGenerators
{
    using Landalia.MachineConfig.Generators;
    using Landalia.MachineConfig.Model;

    using BelneVel.Atoms.Device;
    using BelneVel.MadaConfiguration.Parsing;

    public class StiffTabFileGenerator : MadaFileGenerator
    {
        private readonly IControllerGenerationContext generationContext;

        private readonly IMachineConfigFilesGeneratorService generatorService;

        private readonly IMadaFileModel madaFileModel;

        #region Constants

        /// <summary>
        /// Destination of the binary table on the controller, used as ActionParameter.
        /// </summary>
        private const string FilePath = "Config:\\User\\Common\\Mada\\StiffTab.bin";

        #endregion

        /// <summary>
        /// The stiff tab file generator.
        /// </summary>
        public StiffTabFileGenerator(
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
            // Returning early means GenerateStiffTab is never called for contexts that do not need
            // the table.
            if (!this.generatorService.IsStiffTabRequired(this.generationContext))
            {
                return;
            }

            var fileData = this.generatorService.GenerateStiffTab(this.generationContext);

            // The using block closes the stream right after AddFile, so any read of it must happen
            // before then.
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
