/*
 * Reads project info, restores base, initial or arbitrary project files, and uploads packages.
 */
using BelneVel.BackupManagerService.Implementation;
using BelneVel.Contracts;

namespace BelneVel.BackupManagerService.Interfaces
{
	public interface IProjectManager
	{
		RestoreProjectInfo GetProjectInfo(string projectPath);
		void RestoreBaseProject(string baseProjectFilePath);
		void RestoreInitialProject(string initialProjectFilePath);
		void RestoreProjectFile(string sourceProjectFilePath, string targetProjectPath);
		ProjectInfo UploadPackage(string path);
	}
}
