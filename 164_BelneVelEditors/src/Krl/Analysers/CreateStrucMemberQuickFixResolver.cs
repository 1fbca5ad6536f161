/*
 * Offers and applies a quick fix that adds a missing member to a KRL struc declaration.
 * ProvideResolutions offers the fix only when the analyser result carries a "Struc" entry that is
 * a struc declaration with a module of type Program. Solve reads the missing member's name and
 * type from the same userdata, rebuilds the declaration from the original with one extra member,
 * and replaces the declaration's line through the refactoring manager.
 */
using System.Collections.Generic;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.Analysers;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Krl.Analysers
{
    using Resources = BelneVel.Editors.Properties.Resources;
    [AnalyserId("InvalidAggregateComponent")]
    internal class CreateStrucMemberQuickFixResolver : QuickFixResolverBase
    {
        public CreateStrucMemberQuickFixResolver(IRefactoringManager refactoringManager) : base(refactoringManager) { }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            var resolutions = new List<Resolution>();
            if (result.Userdata.ContainsKey("Struc"))
            {
                var declaration = result.Userdata["Struc"] as IKrlStrucDeclaration;
                if (declaration == null || !declaration.HasModule)
                    return resolutions;
                if (declaration.Module.ModuleType != ModuleType.Program)
                    return resolutions;
                resolutions.Add(new Resolution(this, "CreateStrucMember", result, Resources.CreateStrucMember));
            }

            return resolutions;
        }

        public override bool Solve(Resolution resolution)
        {
            // Solve re-checks only for null and a missing module; the Program module-type test
            // from ProvideResolutions is not repeated here.
            var struc = resolution.Result.Userdata["Struc"] as IKrlStrucDeclaration;
            if (struc == null || !struc.HasModule)
                return false;

            var memberName = resolution.Result.Userdata["MissingMemberName"] as string;
            var memberDatatype = resolution.Result.Userdata["MissingMemberType"] as IKrlDataType;

            // When no member type was supplied, or it is unknown, the member is declared with a
            // custom enumeration-kind type named "Unknown" instead.
            var datatype = memberDatatype != null && !memberDatatype.IsUnknown()
                ? memberDatatype
                : new CustomDataType("Unknown", KnownCustomTypes.Enumeration);

            var update = StatementBuilder.CreateStrucDeclaration().
                FromTemplate(struc).
                AddMember(datatype, memberName).
                Build();

            // A struc with no IDeclarationList ancestor is edited in the module's source file; one
            // inside a declaration list is edited in the module's data file.
            var path = struc.GetParentNode<IDeclarationList>() == null ? struc.Module.SourcePath : struc.Module.DatPath;
            // The struc's single line is replaced by the regenerated KRL text, so the original
            // member list is rewritten together with the added member.
            RefactoringManager.MakeChange(new ReplaceLineChange(path, struc.Line, update.ToKrl(), true));
            return true;
        }
    }
}
