/*
 * Copies controller axis data produced by the machine-config generator service into the MADA file
 * model as a config file. If the service reports that generation is not needed for this controller
 * context, nothing is added. Otherwise the generated content is streamed into a BlobFile. Its
 * manifest tells the consumer to copy it to the fixed AxisData.xml path.
 */
using Landalia.MachineConfig;
using Landalia.MachineConfig.Generators;
using Landalia.MachineConfig.Model;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
	public class AxisDataFileGenerator : MadaFileGenerator
	{
		private const string FilePath = @"Config:\User\Common\Mada\AxisData.xml";
		private readonly IControllerGenerationContext generationContext;
		private readonly IMachineConfigFilesGeneratorService generatorService;
		private readonly IMadaFileModel madaFileModel;

		public AxisDataFileGenerator(IControllerGenerationContext generationContext, IMachineConfigFilesGeneratorService generatorService,
			IMadaFileModel madaFileModel)
		{
			this.generationContext = generationContext;
			this.generatorService = generatorService;
			this.madaFileModel = madaFileModel;
		}

		public virtual void GenerateMadaFile()
		{
			if(!generatorService.IsAxisDataGenerationRequired(generationContext))
			{
				return;
			}

			var generationResult = generatorService.GenerateAxisData(generationContext);

			// The BlobFile is built and added while the content stream is still open, because the
			// using block disposes the stream once AddFile returns.
			using(var contentStream = generationResult.Content.OpenRead())
			{
				var blobFile = new BlobFile(contentStream)
				{
					Manifest = new ExternalFileManifest
					{
						ElementType = "Config",
						ActionParameter = FilePath,
						AdditionType = ExternalFileAdditionType.Copy,
					},
				};

				madaFileModel.AddFile(blobFile);
			}
		}
	}
}
