/*
 * Immutable record of one file build: whether it succeeded, where the built file lies, and the
 * manifest describing its deployment.
 */
namespace BelneVel.CodeGeneration
{
  using System.IO;

  using BelneVel.Atoms.Device;

  /// <summary>
  /// Stores a Result from a file build.
  /// </summary>
  public class BuildResult : IBuildResult
  {
    public BuildResult(bool buildSucceeded, string targetPath, ExternalFileManifest deploymentDescription)
    {
      this.BuildSucceeded = buildSucceeded;
      this.TargetPath = targetPath;
      this.DeploymentDescription = deploymentDescription;
    }

    public bool BuildSucceeded { get; private set; }

    public ExternalFileManifest DeploymentDescription { get; private set; }

    public string TargetPath { get; private set; }

    public void Clean()
    {
      // Files of failed builds are left alone, and a missing file is ignored instead of causing an
      // error.
      if (this.BuildSucceeded && File.Exists(this.TargetPath))
      {
        File.Delete(this.TargetPath);
      }
    }

    public override string ToString()
    {
      // Falls back to a fixed text when no manifest was given.
      if (this.DeploymentDescription != null)
      {
        return this.DeploymentDescription.ActionParameter;
      }

      return "No ActionParameter";
    }
  }
}
