/*
 * For "ConstantExpressionValue" results, offers to replace the flagged expression with its
 * computed value from the "ConstantValue" entry. The target node comes from result.Node, or
 * failing that from the "Root" entry. With no node, or with no constant value, no fix is offered.
 */
using System;
using System.Collections.Generic;

using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Analysers
{
    using Resources = BelneVel.Editors.Properties.Resources;
    [AnalyserId("ConstantExpressionValue")]
    internal class ReplaceWithConstantQuickFix : QuickFixResolverBase
    {
        public ReplaceWithConstantQuickFix(Common.Contracts.IRefactoringManager refactoringManager)
            : base(refactoringManager)
        {
        }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            if (GetNode(result) is null)
            {
                return Array.Empty<Resolution>();
            }

            // The label formats the stored value whatever its type, while Solve accepts only a
            // bool.
            if (result.Userdata.TryGetValue("ConstantValue", out var constantValue))
            {
                return new List<Resolution>(1)
                {
                    new Resolution(
                        this,
                        "ReplaceWithConstant",
                        result,
                        string.Format(Resources.ReplaceWithConstant, constantValue))
                };
            }

            return Array.Empty<Resolution>();
        }

        public override bool Solve(Resolution resolution)
        {
            var result = resolution.Result;
            var node = GetNode(result);
            // When the node or a bool value is missing, nothing is changed, yet Solve still
            // returns true.
            if (node != null
                && result.TryGet<bool>("ConstantValue", out var constantValue))
            {
                // The span comes from the result's own Line, Column and Length, not from the
                // node's coordinates. The text is bool.ToString(), so it is "True" or "False".
                var change = new ReplaceChange(result.Path, result.Line, result.Column, result.Length, constantValue.ToString());
                RefactoringManager.MakeChange(change);
            }

            return true;
        }

        /// <summary>
        /// Checks result.Node first, then the "Root" entry, and otherwise returns null.
        /// </summary>
        private static IKrlNode GetNode(AnalyserResult result)
        {
            if (result.Node != null)
            {
                return result.Node;
            }

            if (result.TryGet<IKrlNode>("Root", out var node))
            {
                return node;
            }

            return null;
        }
    }
}
