using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.ModifiedFiles
{
    /// <summary>
    /// A modified file that additionally carries the file element information it was created with.
    /// </summary>
    public class SystemUserFileModifiedFile : ModifiedFile
    {
		///<inheritdoc/>
		public SystemUserFileModifiedFile(ModificationType modificationType, ExecutionTarget executionTarget, string path, bool isHistoryAvailable, bool useHistory, bool useHistoryCanBeOverridden, FileElementInfo fileElementInfo)
		    : base( modificationType, executionTarget, path, isHistoryAvailable, useHistory, useHistoryCanBeOverridden)
		{
		    // Set once here; the private setter keeps it unchanged afterwards.
		    FileElementInfo = fileElementInfo;
		}
		
		/// <summary>
		/// Gets the FileElementInfo for this modified file.
		/// </summary>
		/// <value>
		/// The file element information for this modified file.
		/// </value>
		public FileElementInfo FileElementInfo { get; private set; }
    }
}
