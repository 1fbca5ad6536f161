/*
 * Decides whether a repository path lies on a fixed local drive by taking the path's root and
 * asking the drive factory for that drive's information.
 */
using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using System.IO;


namespace BelneVel.DeploymentPackage.OptionPackage
{
    

    public class RepositoryLocationAnalyzer : IRepositoryLocationAnalyzer
    {
        private readonly IDriveInfoFactory driveInfoFactory;

        public RepositoryLocationAnalyzer([NotNull] IDriveInfoFactory driveInfoFactory)
        {
            this.driveInfoFactory = driveInfoFactory ?? throw new ArgumentNullException(nameof(driveInfoFactory));
        }

        public bool IsValidLocalRepository([NotNull] string repositoryPath)
        {
            // A null or whitespace path throws instead of returning false.
            if (string.IsNullOrWhiteSpace(repositoryPath))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(repositoryPath));

            try
            {
                string root = Path.GetPathRoot(repositoryPath);
                return this.driveInfoFactory.TryCreate(root, out IDriveInfo driveInfo) && driveInfo.DriveType == DriveType.Fixed;
            }
            catch (ArgumentException)
            {
                // An ArgumentException raised during the root or drive lookup counts as not a
                // local repository.
                return false;
            }
        }
    }
}
