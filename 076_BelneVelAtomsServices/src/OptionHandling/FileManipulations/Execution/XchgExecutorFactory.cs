/*
 * Maps a FileManipulationTool value to the executor that runs it, either for manipulation actions
 * or for file update actions. Each executor gets the path resolvers passed to the call and the
 * tools location given at construction. Every call builds a new executor. Any value other than
 * XchgFile or XchgXml throws InvalidEnumArgumentException.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution
{
	using System.ComponentModel;

	using BelneVel.AtomsServices.Interfaces.FileManipulation;
	using BelneVel.AtomsServices.Interfaces.FileUpdate;
	using BelneVel.AtomsServices.Interfaces.OptionHandling;
	using BelneVel.AtomsServices.OptionHandling.FileUpdate;

	public class XchgExecutorFactory : IXchgExecutorFactory
	{
		/// <summary>
		/// Passed unchanged to every executor this factory creates; the constructor does not check
		/// it for null.
		/// </summary>
		private readonly IFileManipulationToolsLocation fileManipulationToolsLocation;

		/// <summary>
		/// Initializes a new instance of the <see cref="XchgExecutorFactory" /> class.
		/// </summary>
		/// <param name="fileManipulationToolsLocation">The file manipulation tools location.</param>
		public XchgExecutorFactory(IFileManipulationToolsLocation fileManipulationToolsLocation)
		{
			this.fileManipulationToolsLocation = fileManipulationToolsLocation;
		}

		/// <summary>
		/// Manipulation executors take a single resolver, which turns the action's file paths into
		/// absolute ones.
		/// </summary>
		public IXchgExecutor<FileManipulationAction> CreateFileManipulationExecutor(FileManipulationTool fileManipulationTool, ITargetFileResolver targetFileResolver)
		{
			switch (fileManipulationTool)
			{
				case FileManipulationTool.XchgFile: return new XchgFileExecutor(targetFileResolver, fileManipulationToolsLocation);
				case FileManipulationTool.XchgXml: return new XchgXmlExecutor(targetFileResolver, fileManipulationToolsLocation);
				// The cast lets the exception report the raw number, so an undefined
				// (FileManipulationTool)7 is reported as 7.
				default: throw new InvalidEnumArgumentException(nameof(fileManipulationTool), (int)fileManipulationTool, typeof(FileManipulationTool));
			}
		}

		/// <summary>
		/// Update executors take two resolvers, one for source paths and one for destination paths,
		/// and get them in that order.
		/// </summary>
		public IXchgExecutor<FileUpdateAction> CreateFileUpdateExecutor(
			FileManipulationTool fileManipulationTool,
			ITargetFileResolver sourceFileResolver,
			ITargetFileResolver destinationFileResolver)
		{
			switch (fileManipulationTool)
			{
				case FileManipulationTool.XchgFile:
					return new XchgFileFileUpdateExecutor(sourceFileResolver, destinationFileResolver, fileManipulationToolsLocation);
				case FileManipulationTool.XchgXml:
					return new XchgXmlFileUpdateExecutor(sourceFileResolver, destinationFileResolver, fileManipulationToolsLocation);
				default: throw new InvalidEnumArgumentException(nameof(fileManipulationTool), (int)fileManipulationTool, typeof(FileManipulationTool));
			}
		}
	}
}
