/*
 * Offers quick fixes for a tool or base entry in a dat file whose type constant needs changing,
 * and applies the chosen one. ProvideResolutions reads the analyser result's Userdata and builds
 * ConvertResolution objects, each carrying the replacement text "TCP" or "BASE". Solve later reads
 * the same Userdata to find the constant's position in the module's .dat file and hands a
 * ReplaceChange to the refactoring manager.
 */
using System.Collections.Generic;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Analysers
{
    using Resources = BelneVel.Editors.Properties.Resources;
    /// <summary>
    /// Quickfix resolution for a tool or base without a type in the dat file.
    /// </summary>
    [AnalyserId("ToolNameWithoutToolType")]
    public class ToolBaseTypeQuickFixResolver : QuickFixResolverBase
    {
        public ToolBaseTypeQuickFixResolver(IRefactoringManager refactoringManager)
            : base(refactoringManager)
        {
        }

        /// <summary>
        /// Both blocks also need "Index", which is formatted into each label; with neither type key
        /// the list is empty, and with both keys present four resolutions are returned.
        /// </summary>
        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            var resolutions = new List<Resolution>();
            if (result.Userdata.ContainsKey("TOOLType") && result.Userdata.ContainsKey("Index"))
            {
                // "Tool" writes TCP and "workpiece" writes BASE. The
                // base pair below keeps its labels' order. Each Value is written verbatim into the
                // dat file.
                resolutions.Add(new ConvertResolution(this, "ChangeUsage", result,
                    string.Format(Resources.ConvertToTool, result.Userdata["Index"]), "TCP"));
                resolutions.Add(new ConvertResolution(this, "ChangeUsage", result,
                    string.Format(Resources.ConvertToWorkpiece, result.Userdata["Index"]), "BASE"));
            }
            // For a base, "base" writes BASE and "external tool" writes TCP, the opposite pairing
            // to the tool case.
            if (result.Userdata.ContainsKey("BASEType") && result.Userdata.ContainsKey("Index"))
            {
                resolutions.Add(new ConvertResolution(this, "ChangeUsage", result,
                    string.Format(Resources.ConvertToBase, result.Userdata["Index"]), "BASE"));
                resolutions.Add(new ConvertResolution(this, "ChangeUsage", result,
                    string.Format(Resources.ConvertToExternalTool, result.Userdata["Index"]), "TCP"));
            }
            return resolutions;
        }

        public override bool Solve(Resolution resolution)
        {
            var convertResolution = resolution as ConvertResolution;
            if (convertResolution == null) return false;

            IKrlConstantEnum value;
            // TOOLType wins when both keys are present, matching the order ProvideResolutions
            // checks them.
            if (resolution.Result.Userdata.ContainsKey("TOOLType"))
            {
                // The "as" cast gives null for any other object type, and Solve then returns false
                // without a change.
                value = resolution.Result.Userdata["TOOLType"] as IKrlConstantEnum;
            }
            else
            {
                value = resolution.Result.Userdata["BASEType"] as IKrlConstantEnum;
            }
            if (value != null)
            {
                // Only the constant's current text is replaced, by its length, so a 6-character
                // value at its line and column becomes "TCP" while the rest of the line stays.
                var change = new ReplaceChange(value.Module.Path + ".dat", value.Line, value.Column, value.Value.Length,
                    convertResolution.Value)
                {
                    InvolvedLines = new LineSpan(resolution.Result.Line, resolution.Result.Line)
                };
                RefactoringManager.MakeChange(change);
                return true;
            }
            return false;
        }

        public class ConvertResolution : Resolution
        {
            /// <summary>
            /// Constructor
            /// </summary>
            public ConvertResolution(IQuickFixResolver owner, string id, AnalyserResult result, string text, string value)
                : base(owner, id, result, text)
            {
                Value = value;
            }

            /// <summary>
            /// Set once by the constructor and read by Solve as the exact replacement text.
            /// </summary>
            public string Value { get; set; }
        }
    }
}
