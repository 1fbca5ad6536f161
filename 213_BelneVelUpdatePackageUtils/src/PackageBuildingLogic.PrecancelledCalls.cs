/*
 * Builds a job file for one source. The file references packages that already exist rather than
 * bundling them, and is written as XML or JSON according to the job settings.
 */
using System.IO;

using BelneVel.Update.Core;

namespace BelneVel.Update.PackageUtils
{
    partial class PackageBuildingLogic
    {
        public string BuildJobFile(string source, JobBuildingData jobBuildingData)
        {
            // A plain path is wrapped in UpdateInstructionBuildingData so both overloads share one
            // path.
            return this.BuildJobFile(new UpdateInstructionBuildingData(source), jobBuildingData);
        }

        public string BuildJobFile(UpdateInstructionBuildingData source, JobBuildingData jobBuildingData)
        {
            var jobFile = jobBuildingData.JobFileName;
            // The overwrite check runs before any scanning, so a conflicting file fails fast
            // through the hook.
            if (File.Exists(jobFile) && !jobBuildingData.Overwrite)
            {
                OnJobAlreadyExists(jobFile);
            }

            // Package paths may be made relative to this directory.
            var directory = Path.GetDirectoryName(jobFile);
            var instructions = this.CreateInstructionsForExistingPackages(source, directory, jobBuildingData);
            if (instructions.Count == 0)
            {
                if (Directory.Exists(source.SourcePath))
                {
                    Logger.Warn($"No packages found in directory {source}.");
                }
                else
                {
                    Logger.Warn($"Source {source} is not a known package.");
                }
                // With no instructions, null is returned and any existing job file is left
                // untouched; the old file is deleted only once there is something to write.
                return null;
            }

            if (File.Exists(jobFile))
            {
                File.Delete(jobFile);
            }

            var instructionSet = new UpdateInstructionSet(instructions);
            if (jobBuildingData.Format == JobFileFormat.Xml)
            {
                instructionSet.SaveAsXml(jobFile);
            }
            else
            {
                instructionSet.SaveAsJson(jobFile);
            }

            Logger.Info($"Created job file with {instructions.Count} instructions at {jobFile}.");
            return jobFile;
        }
    }
}
