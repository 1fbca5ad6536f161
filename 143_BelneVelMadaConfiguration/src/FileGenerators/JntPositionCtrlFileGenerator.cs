/*
 * Adds the joint position control XML to the MADA file model when the generator service marks it
 * as required for the controller context. GenerateMadaFile performs the check, has the service
 * generate the file data and opens the content as a stream. It wraps the stream in a BlobFile
 * whose manifest targets a fixed path under the SuCo folder. When the check fails, the method
 * returns without generating or adding anything.
 */
namespace BelneVel.MadaConfiguration.FileGenerators
{
    using Landalia.MachineConfig.Generators;
    using Landalia.MachineConfig.Model;

    using BelneVel.Atoms.Device;
    using BelneVel.MadaConfiguration.Parsing;

    public class JntPositionCtrlFileGenerator : MadaFileGenerator
    {
        private readonly IControllerGenerationContext generationContext;

        private readonly IMachineConfigFilesGeneratorService generatorService;

        private readonly IMadaFileModel madaFileModel;

        #region Constants

        private const string FilePath = "Config:\\User\\Common\\Mada\\SuCo\\JntPositionCtrl@R1.xml";

        #endregion

        /// <summary>
        /// The joint position control file generator.
        /// </summary>
        public JntPositionCtrlFileGenerator(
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
            // GenerateJntPositionCtrl runs only after this check passes.
            if (!this.generatorService.IsJntPositionCtrlRequired(this.generationContext))
            {
                return;
            }

            var fileData =
                this.generatorService.GenerateJntPositionCtrl(this.generationContext);

            // The using block disposes the stream once AddFile returns, so nothing may read it
            // afterwards.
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
