using BelneVel.AtomsServices.Interfaces.OptionHandling;

namespace BelneVel.DeploymentPackage.OptionPackage.ProjectInstallation
{
    /// <summary>
    /// Editor closer for installations without an editor (on the controller): there is never an open
    /// document to close, and nothing is modified.
    /// </summary>
    internal class NullableEditorControlCloser : IEditorControlCloser
    {
        public void Close(string archiveFilePath)
        {
        }

        public bool HasModifications(string archiveFilePath)
        {
            return false;
        }
    }
}
