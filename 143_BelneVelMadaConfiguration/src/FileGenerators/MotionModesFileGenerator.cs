namespace BelneVel.MadaConfiguration.FileGenerators
{
    using Landalia.MachineConfig.Generators;
    using Landalia.MachineConfig.Model;

    using BelneVel.Atoms.Device;
    using BelneVel.MadaConfiguration.Parsing;

    public class MotionModesFileGenerator : MadaFileGenerator
    {
        #region Constants

        private const string FilePath = "Config:\\User\\Common\\Mada\\MotionModes.xml";

        #endregion

        private readonly IControllerGenerationContext generationContext;

        private readonly IMachineConfigFilesGeneratorService generatorService;

        private readonly IMadaFileModel madaFileModel;

        public MotionModesFileGenerator(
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
            // Only when the service says motion modes are required is a file added.
            if (!this.generatorService.IsMotionModesGenerationRequired(this.generationContext))
            {
                return;
            }

            var fileData =
                this.generatorService.GenerateMotionModes(this.generationContext);

            // The stream lives only for this block, ending after AddFile.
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
