/*
 * Builds and applies quick fixes for "CaseMismatch" analyser results that carry a declared name.
 * ProvideResolutions always offers one top-level fix that rewrites the flagged span to the
 * declared spelling. When the result also carries the used name (IdName), the declaration object
 * and its path, it adds three child fixes: rename everything to the declared name, rewrite the
 * declaration to the used name, or rename everything to the used name. Solve dispatches on the
 * resolution id strings set in ProvideResolutions, so both places must use the same spelling.
 * Single edits throw ContextActionException on failure, while the rename-all fixes run the
 * variable-rename refactoring in the current KRL context.
 */
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Krl2.Analysers;
using System.Collections.Generic;
using System;

namespace BelneVel.Editors.Krl.Analysers
{
    [AnalyserId("CaseMismatch")]
    public class CaseMatchQuickFixResolver : QuickFixResolverBase
    {
        public CaseMatchQuickFixResolver(IRefactoringManager refactoringManager) : base(refactoringManager) { }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            // Without a DeclarationName entry no fix can be built, so the method falls through and
            // returns an empty array.
            if (result.TryGet<string>(nameof(DeclarationData.DeclarationName), out string name))
            {
                var useExisting = new Resolution(this, nameof(ChangeToDeclaration), result, string.Format(Properties.Resources.ChangeUsage, name));

                // ChangeDeclaration reads IdName, Declaration and Path, so the child fixes are
                // only offered when all three are present.
                if (result.TryGet<string>(nameof(DeclarationData.IdName), out var id) && result.Contains(nameof(DeclarationData.Declaration)) && result.Contains(nameof(DeclarationData.Path)))
                {
                    // "ChangeAllToDeclaration" and "RenameAllId" are plain literals rather than
                    // nameof, so the matching cases in Solve must keep exactly this spelling.
                    useExisting.ChildResolutions.Add(new Resolution(this, "ChangeAllToDeclaration", result, string.Format(Properties.Resources.ChangeAllTo, name)));
                    useExisting.ChildResolutions.Add(new Resolution(this, nameof(ChangeDeclaration), result, string.Format(Properties.Resources.ChangeDeclaration, id)));
                    useExisting.ChildResolutions.Add(new Resolution(this, "RenameAllId", result, string.Format(Properties.Resources.ChangeAllTo, id)));
                }

                return new[] { useExisting };
            }

            return Array.Empty<Resolution>();
        }

        public override bool Solve(Resolution resolution)
        {
            // An id that matches no case returns false, meaning nothing was applied.
            switch (resolution.Id)
            {
                case nameof(ChangeToDeclaration):
                    {
                        return ChangeToDeclaration(resolution.Result);
                    }
                case "ChangeAllToDeclaration":
                    {
                        // The rename-all cases report true unconditionally, because ChangeAllTo
                        // returns nothing to check.
                        ChangeAllTo(resolution.Result.Userdata[nameof(DeclarationData.DeclarationName)] as string);
                        return true;
                    }

                case nameof(ChangeDeclaration):
                    {
                       return ChangeDeclaration(resolution.Result);
                    }
                case "RenameAllId":
                    {
                        ChangeAllTo(resolution.Result.Userdata[nameof(DeclarationData.IdName)] as string);
                        return true;
                    }

                default:
                    return false;
            }
        }

        /// <summary>
        /// Only "NewName" is passed, with no "CurrentName", so the target is whatever the rename
        /// refactoring resolves from the current KRL context.
        /// </summary>
        private void ChangeAllTo(string newName)
        {
            var renameRefactoring = RefactoringManager.CreateRefactoring<IVariableRenameRefactoring, IKrlContext>();

            var parms = new Krl.Refactoring.RefactoringParameters();
            parms.AddParameter("NewName", newName);

            renameRefactoring.Execute(RefactoringManager.CurrentContext<IKrlContext>(), parms);
        }

        private bool ChangeDeclaration(AnalyserResult result)
        {
            // Returns false unless the declaration is IIdentifiable and DeclarationName is a
            // string.
            if (result.Userdata[nameof(DeclarationData.Declaration)] is Krl2.Interfaces.IIdentifiable identifiable && result.Userdata[nameof(DeclarationData.DeclarationName)] is string declName)
            {
                var loc = identifiable.Id;
                var ids = identifiable.GetIds();

                // One declaration can hold several ids, so the id whose name equals declName
                // ignoring case is chosen; if none matches, identifiable.Id is kept.
                if (ids.Count > 1)
                {
                    foreach (var id in ids)
                    {
                        if (id.Name.Equals(declName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            loc = id;
                            break;
                        }
                    }
                }

                // The span replaced starts at the chosen id and is declName.Length long, so the
                // declared spelling there is overwritten with the used spelling (IdName).
                var changeToDecl = new ReplaceChange(result.Userdata[nameof(DeclarationData.Path)].ToString(), loc.Line, loc.Column, declName.Length, result.Userdata[nameof(DeclarationData.IdName)].ToString());
                var refResult = RefactoringManager.MakeChange(changeToDecl);

                if (!refResult.Success)
                {
                    throw new Common.ContextActions.ContextActionException(refResult.ErrorMessage);
                }

                return true;
            }

            return false;
        }

        private bool ChangeToDeclaration(AnalyserResult result)
        {
            if (result.TryGet<string>(nameof(DeclarationData.DeclarationName), out var name))
            {
                // The flagged span from the analyser result (path, line, column, length) is
                // replaced with the declared name; a failed change throws with its message rather
                // than returning false.
                var change = new ReplaceChange(result.Path, result.Line, result.Column, result.Length, name);
                var refResult = RefactoringManager.MakeChange(change);

                if (refResult.Success)
                {
                    return true;
                }
                else
                {
                    throw new Common.ContextActions.ContextActionException(refResult.ErrorMessage);
                }
            }

            return false;
        }
    }
}
