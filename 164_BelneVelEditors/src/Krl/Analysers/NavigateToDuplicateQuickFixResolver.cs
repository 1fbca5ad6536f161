/*
 * Offers a quick fix that opens the editor at the other declaration clashing with the flagged one.
 * The fix is offered only when the result carries a "Duplicate" entry and an "IsLocal" entry whose
 * value is false. Solve opens the duplicate node's file at its line and column through the
 * injected editor environment.
 */
using System;
using System.Collections.Generic;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.Analysers;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Analysers
{
    using Resources = BelneVel.Editors.Properties.Resources;
    [AnalyserId("DeclarationHidesGlobalVariable", "DuplicateDeclaration")]
    public class NavigateToDuplicateQuickFixResolver : QuickFixResolverBase
    {
        private readonly IEditorEnvironment environment;

        public NavigateToDuplicateQuickFixResolver(IRefactoringManager refactoringManager, IEditorEnvironment environment) : base(refactoringManager) 
        {
            this.environment = environment;
        }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            var resolutions = new List<Resolution>();
            if (result.Userdata.ContainsKey("Duplicate") && 
                result.Userdata.ContainsKey("IsLocal") && 
                !(bool) result.Userdata["IsLocal"])
            {
                resolutions.Add(new Resolution(this, "NavigateToDuplicate", result, Resources.NavigateToDuplicate));
            }
            return resolutions;
        }

        public override bool Solve(Resolution resolution)
        {
            var node = resolution.Result.Userdata["Duplicate"] as IKrlNode;
            if (node == null)
            {
                return false;
            }
            
            // A node outside any function is opened in the module's data file; one inside a
            // function is opened in the source file.
            var path = node.GetParentNode<IKrlFunction>() == null ? node.Module.DatPath : node.Module.SourcePath;
            // The selection length is the column span clamped at zero: columns 5 to 3 give 0
            // instead of -2.
            var length = Math.Max(node.EndColumn - node.Column, 0);
            this.environment.Open(path, new NavigationInfo(node.Line, node.Column, length));

            return true;
        }
    }
}
