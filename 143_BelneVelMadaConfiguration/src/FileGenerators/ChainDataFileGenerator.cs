/*
 * Generates chain-data content through the machine-config generator service and adds it to the
 * mada file model as one blob file. Nothing is added when the service reports that chain data is
 * not required for the current controller context. The blob is built from the content stream of
 * the generated data. Its manifest deploys it to a fixed path, overwriting any existing file and
 * creating missing folders.
 */
using Landalia.MachineConfig.Generators;
using Landalia.MachineConfig.Model;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
   public class ChainDataFileGenerator : MadaFileGenerator
   {
      /// <summary>
      /// Controller-side destination of the generated file, written into the manifest's
      /// ActionParameter.
      /// </summary>
      private const string FilePath = @"Config:\User\Common\Mada\ChainData.xml";
      private readonly IControllerGenerationContext generationContext;
      private readonly IMachineConfigFilesGeneratorService generatorService;
      private readonly IMadaFileModel madaFileModel;

      public ChainDataFileGenerator(IControllerGenerationContext generationContext, IMachineConfigFilesGeneratorService generatorService, IMadaFileModel madaFileModel)
      {
         this.generationContext = generationContext;
         this.generatorService = generatorService;
         this.madaFileModel = madaFileModel;
      }

      public virtual void GenerateMadaFile()
      {
         if (generatorService.IsChainDataGenerationRequired(generationContext))
         {
            var chainData = generatorService.GenerateChainData(generationContext);
            // The blob is built and added to the model while this stream is still open; the using
            // block disposes the stream only after AddFile returns.
            using (var stream = chainData.Content.OpenRead())
            {
               var blobFile = new BlobFile(stream)
                              {
                                 Manifest = new ExternalFileManifest
                                            {
                                               ElementType     = "Config", 
                                               ActionParameter = FilePath,
                                               AdditionType    = ExternalFileAdditionType.CopyOverrideIfExistsAndCreateFolder,
                                            },
                              };
               this.madaFileModel.AddFile(blobFile);
            }
         }
      }
   }
}
