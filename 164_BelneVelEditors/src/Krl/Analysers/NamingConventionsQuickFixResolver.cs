/*
 * Offers a rename fix for "SystemNameUsed" results, showing the suggested "NewName" in the fix
 * text. Solve runs the variable-rename refactoring in the current KRL context, passing the
 * result's "OldName" as "CurrentName" together with "NewName".
 */
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Krl2.Analysers;
using System.Collections.Generic;
using ReferenceResources = BelneVel.Editors.Properties.Resources;

namespace BelneVel.Editors.Krl.Analysers
{
    [AnalyserId("SystemNameUsed")]
    public class NamingConventionsQuickFixResolver : QuickFixResolverBase
    {
        public NamingConventionsQuickFixResolver(IRefactoringManager refactoringManager) : base(refactoringManager) { }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            List<Resolution> resolutions = new List<Resolution>();

            // All three keys must be present; otherwise the list stays empty and no fix is shown.
            if (result.Userdata.ContainsKey("NewName") && result.Userdata.ContainsKey("Module") && result.Userdata.ContainsKey("Model"))
            {
                resolutions.Add(new Resolution(this, "RenameVariable", result, string.Format(ReferenceResources.RenameTo, result.Userdata["NewName"])));
            }

            return resolutions;
        }

        public override bool Solve(Resolution resolution)
        {
            // ProvideResolutions does not check for "OldName"; any non-string value becomes null
            // through "as".
            var newName = resolution.Result.Userdata["NewName"] as string;
            var oldName = resolution.Result.Userdata["OldName"] as string;

            var refactoring = RefactoringManager.CreateRefactoring<IVariableRenameRefactoring, IKrlContext>();

            var parms = new Krl.Refactoring.RefactoringParameters();
            parms.AddParameter("CurrentName", oldName);
            parms.AddParameter("NewName", newName);

            refactoring.Execute(RefactoringManager.CurrentContext<IKrlContext>(), parms);

            // Returns true in every case, because the outcome of Execute is not read.
            return true;
        }
    }
}
