/*
 * Copies every instruction field into settable properties so a caller can change an instruction
 * before reuse, with the package turned into an EditableUpdatePackage.
 */
namespace BelneVel.Update.Core
{
    /// <summary>
    /// Changeable copy of an instruction; its package is copied as well.
    /// </summary>
    public class EditableUpdateInstruction : IUpdateInstruction
    {
        public EditableUpdateInstruction(IUpdateInstruction instruction)
        {
            PackageName = instruction.PackageName;
            PackageType = instruction.PackageType;
            DesiredAction = instruction.DesiredAction;
            Condition = instruction.Condition;
            UpgradeStrategy = instruction.UpgradeStrategy;
            ErrorBehaviour = instruction.ErrorBehaviour;
            RestartBehaviour = instruction.RestartBehaviour;
            // An instruction without a package, as an uninstall has, keeps a null Package.
            Package = instruction.Package?.ToEditable();
        }

        public string PackageName { get; set; }

        public string PackageType { get; set; }

        public InstallationAction DesiredAction { get; set; }

        public string Condition { get; set; }

        public UpgradeStrategy UpgradeStrategy { get; set; }

        public ErrorBehaviour ErrorBehaviour { get; set; }

        public RestartBehaviour RestartBehaviour { get; set; }

        public EditableUpdatePackage Package { get; set; }

        /// <summary>
        /// Interface readers get this same editable package, so replacing or editing Package here
        /// changes what IUpdateInstruction callers see.
        /// </summary>
        IUpdatePackage IUpdateInstruction.Package => Package;
    }
}
