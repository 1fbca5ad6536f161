/*
 * Tests the motion inline forms and their helpers. A PTP fold line is built from the configured
 * fields and the user values, run through the code generator and read back with FoldParams.
 * IlfFunctions checks and corrects switch points, and AnsweringMessages records the message shown.
 * Spline block folds are located from a FoldModel and through SplineBlockInfo. FoldParams reads a
 * header with spaces before its commas, and IlfService keeps a fold added before its list was
 * initialized.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Parser.Params;
using BelneVel.DraraNor.InlineForms.Services;
using BelneVel.VWCodeGenerator;
using BelneVel.VWCodeGenerator.Interfaces;
using Xunit;

namespace Technology.Tests
{
    public class VwInlineFormTests
    {
        // The values a user gives the VW PTP motion form, by field key of its configuration.
        private static readonly Dictionary<string, int> PtpValues = new Dictionary<string, int>
        {
            { "vb", 50 }, { "ve", 10 }, { "acc", 80 }, { "robwzg", 2 }, { "base", 3 }, { "spstrig", 5 },
        };

        private static VWKrlGenerator Generator()
        {
            // The user ini is looked up under Init in the folder of the generator's assembly.
            string folder = Path.GetDirectoryName(new Uri(typeof(VWKrlGenerator).Assembly.CodeBase).LocalPath);
            return new VWKrlGenerator(Path.Combine(folder, "Init", "vw_user.ini"), null);
        }

        // The fold line the motion form (MovementBase) writes from its configured fields: title from
        // each shown field's fold pattern, %P from each field's parameter pattern (the form's fields
        // themselves need the editor's WPF form generator, which Mono cannot load).
        private static string MotionFoldLine(InlineFormConfig config, MovementTypes type, IDictionary<string, int> values)
        {
            // Only visible fields go into the title. Each is formatted from label, value and unit,
            // and a field without a fold pattern gets the three run together. Every visible field
            // needs an entry in values, or the lookup throws KeyNotFoundException.
            string title = string.Join(" ", config.Where(f => f.Value.Visible)
                .Select(f => string.Format(string.IsNullOrEmpty(f.Value.ToFoldPattern) ? "{0}{1}{2}" : f.Value.ToFoldPattern, f.Value.Label, values[f.Key], f.Value.Unit)));
            // Every field, shown or not, adds a parameter. A field without a value gets 0, and one
            // without a parameter pattern adds an empty string, which leaves a doubled space in
            // the join.
            string parameters = string.Join(" ", config.Select(f => string.Format(f.Value.ToParameterPattern ?? string.Empty, f.Value.Label, values.ContainsKey(f.Key) ? values[f.Key] : 0, f.Value.Unit)));
            // The movement type fills both the title start and the %V variant. The braces are
            // doubled so that %{P} survives string.Format. The trailing entries are appended
            // unchanged.
            return string.Format(CultureInfo.InvariantCulture, ";FOLD {0} {1};%{{P}}%MKUKATPVW,%CMOVE,%V{0},%P {2} 19:7, 20:-1", type, title, parameters);
        }

        [Fact]
        public void MotionFormParametersGenerateTheFoldAndItsParametersImportBackTheSame()
        {
            InlineFormConfig ptp = GlobalConfigAccess.GlobalConfig.GetMovementIlfConfig(MovementTypes.PTP);
            // The header gets the point name PUNKT1 and is followed by the motion statement and
            // ENDFOLD, completing the fold.
            string[] fold = { MotionFoldLine(ptp, MovementTypes.PTP, PtpValues) + " PUNKT1", "PTP PUNKT1", ";ENDFOLD" };

            string code, trigger, secondTrigger;
            Assert.True(Generator().GenerateFoldKrl("folge1.src", fold, 7, 0, 1, 0, out code, out trigger, out secondTrigger));
            // The user values must reach the generated title in the generator's notation: 50 as
            // VB=50%, 5 as SPSTrig=5[1/100s].
            Assert.Contains("PTP VB=50% VE=10% ACC=80% RobWzg=2 Base=3 SPSTrig=5[1/100s]", code);

            var imported = new FoldParams();
            // Only the first line, the fold header, holds the parameters. Carriage returns are
            // dropped before splitting so the line has no trailing \r.
            imported.Parse(code.Replace("\r", string.Empty).Split('\n')[0]);

            Assert.Equal("draranor.move8", imported["IlfProvider"]);
            Assert.Equal("PTP", imported["variant"]);
            foreach (KeyValuePair<string, int> value in PtpValues)
            {
                // Each field's ParamKey is mapped through GetParameterKey to the key FoldParams
                // stores it under. The value must come back as the invariant-culture text of the
                // number put in.
                string parameterKey = ptp.GetParameterKey(ptp[value.Key].ParamKey);
                Assert.Equal(value.Value.ToString(CultureInfo.InvariantCulture), imported[parameterKey]);
            }
        }

        [Fact]
        public void SwitchPointOutOfItsRangeAtAPtpMotionGivesTheValidationMessage()
        {
            // A PTP motion whose child BSBO fold has switch point 5.
            string motion = string.Join(Environment.NewLine,
                ";FOLD PTP VB=50% VE=0% ACC=100% RobWzg=1 Base=0 SPSTrig=0[1/100s] PUNKT1;%{PE}%MKUKATPVW,%CMOVE,%VPTP,%P 1:1",
                ";FOLD BSBO A12=EIN Schaltpkt: 5;%{PE}%MKUKATPVW,%CVW_SPS,%VBSBO,%P 2:BSBO A12=EIN Schaltpkt: 5", "BSBO", ";ENDFOLD",
                "PTP PUNKT1", ";ENDFOLD");
            // Answers Ok to every message box, so the correction below runs without waiting for a
            // user.
            var messages = new AnsweringMessages(MessageBoxButtons.Ok);

            // The same text passes the check for LIN when 50 is passed, and fails it for PTP
            // without that argument.
            Assert.False(IlfFunctions.ChildsContainInvalidBsSwitchPointValue(motion, MovementTypes.LIN, 50));
            Assert.True(IlfFunctions.ChildsContainInvalidBsSwitchPointValue(motion, MovementTypes.PTP));
            // The correction shows one message and rewrites the switch point to 0, the value
            // passed as second argument.
            string corrected = IlfFunctions.ChangeBsSwitchPointValues(motion, 0, MovementTypes.PTP, null, messages, "PUNKT1", new MessageHelper(messages));

            Assert.Equal("VwInlineForms#BsSwitchPointValuePtpInvalid", messages.Shown.Single().Key);
            // The message receives the old switch point as text and the motion type name.
            Assert.Equal(new object[] { "5", "PTP" }, messages.Shown.Single().Value);
            Assert.Contains("Schaltpkt: 0;%{PE}", corrected);
            // The corrected text must pass the same check that flagged the original.
            Assert.False(IlfFunctions.ChildsContainInvalidBsSwitchPointValue(corrected, MovementTypes.PTP));
        }

        [Fact]
        public void SplineBlockFoldsAreFoundFromAnyLineOfTheBlock()
        {
            // Lines count from 0: PTP HOME fold 0–2, SPLINE 3–5, SPL 6–8, ENDSPLINE 9–11, LIN
            // 12–14.
            FoldModel model = string.Join(Environment.NewLine,
                ";FOLD PTP HOME;%{PE}%MKUKATPVW,%CMOVE,%VPTP,%P 1:1", "PTP HOME", ";ENDFOLD",
                ";FOLD SPLINE;%{PE}%MKUKATPVW,%CSPLINEBLOCK,%VBEGIN,%P 1:Block", "SPLINE", ";ENDFOLD",
                ";FOLD . SPL P5;%{PL1}%MKUKATPVW,%CSPLINE,%VSPL,%P 1:SPL", "SPL P5", ";ENDFOLD",
                ";FOLD ;%{H}%MKUKATPVW,%CENDSPLINE,%VEND,%P 1:Endspline", "ENDSPLINE", ";ENDFOLD",
                ";FOLD LIN P6;%{PE}%MKUKATPVW,%CMOVE,%VLIN,%P 1:2", "LIN P6", ";ENDFOLD").ConvertStringToFoldModel();

            List<FoldModelFold> block = IlfFunctions.GetSplineBlockFolds(model, 7);

            Assert.Equal(new[] { 3, 6, 9 }, block.Select(f => f.StartLine.LineNumber));
            Assert.Same(block.Last(), IlfFunctions.GetSplineEndFold(model, 4));
            Assert.Null(IlfFunctions.GetSplineBlockFold(model, 1));
            Assert.Null(IlfFunctions.GetSplineBlockFold(model, 13));
        }

        [Fact]
        public void SplineBlockWithAnEndMovementRunsUpToItsEndFold()
        {
            // The empty line after the SPL P5 fold shifts the rest: SPL P6 runs 10–12 and
            // ENDSPLINE 13–15.
            FoldModel model = string.Join(Environment.NewLine,
                ";FOLD PTP HOME;%{PE}%MKUKATPVW,%CMOVE,%VPTP,%P 1:1", "PTP HOME", ";ENDFOLD",
                ";FOLD SPLINE;%{PE}%MKUKATPVW,%CSPLINEBLOCK,%VBEGIN,%P 1:Block", "SPLINE", ";ENDFOLD",
                ";FOLD . SPL P5;%{PL1}%MKUKATPVW,%CSPLINE,%VSPL,%P 1:SPL", "SPL P5", ";ENDFOLD", string.Empty,
                ";FOLD . SPL P6;%{PL1}%MKUKATPVW,%CENDSPLINE,%VSPL,%P 1:SPL", "SPL P6", ";ENDFOLD",
                ";FOLD ;%{H}%MKUKATPVW,%CENDSPLINE,%VEND,%P 1:Endspline", "ENDSPLINE", ";ENDFOLD").ConvertStringToFoldModel();

            var info = new SplineBlockInfo(model, 9, OpenActions.None, null, "folge1.src");

            Assert.True(info.HasEndMovement);
            Assert.Equal(10, info.CurrentEndMovement.StartLine.LineNumber);
            Assert.Equal(13, info.CurrentEndBlock.StartLine.LineNumber);
        }

        [Fact]
        public void FoldHeaderWithoutParametersAndWithSpacesBeforeItsCommasKeepsItsCommandAndVariant()
        {
            var parameters = new FoldParams();
            // The header has %{P}, no %P part, and spaces before the commas after %MKUKATPVW and
            // %CSTEP.
            parameters.Parse(";FOLD SCHRITT 1 --Start--;%{P}%MKUKATPVW ,%CSTEP ,%VST_NR");

            // Command and variant come back without the %C and %V prefixes and without the spaces
            // before the commas.
            Assert.Equal("STEP", parameters["command"]);
            Assert.Equal("ST_NR", parameters["variant"]);
        }

        [Fact]
        public void FoldCopiedBeforeTheListIsInitializedIsKept()
        {
            var service = new IlfService();
            // The service is new, so its list has not been initialized when the fold is added.
            service.AddFold(";FOLD SPRUNG M1;%{PE}%MKUKATPVW,%CJUMP,%VJUMP,%P 2:M1");

            // The added line must be the list's only entry, unchanged.
            Assert.Equal(new[] { ";FOLD SPRUNG M1;%{PE}%MKUKATPVW,%CJUMP,%VJUMP,%P 2:M1" }, service.InlineFormList);
        }

        // The host's message service: records each message box and gives the answer set.
        private sealed class AnsweringMessages : Messages
        {
            /// <summary>
            /// The answer returned for every message box.
            /// </summary>
            private readonly MessageBoxButtons answer;

            public AnsweringMessages(MessageBoxButtons answer)
            {
                this.answer = answer;
            }

            public List<KeyValuePair<string, object[]>> Shown { get; } = new List<KeyValuePair<string, object[]>>();

            /// <summary>
            /// Records the message key and its arguments in order of display. It ignores caption,
            /// buttons and symbol and always returns the preset answer.
            /// </summary>
            public override MessageBoxButtons ShowMessageBox(string captionKey, string messageKey, MessageBoxButtons buttons, MessageBoxSymbols symbol, params object[] messageParams)
            {
                this.Shown.Add(new KeyValuePair<string, object[]>(messageKey, messageParams));
                return this.answer;
            }
        }
    }
}
