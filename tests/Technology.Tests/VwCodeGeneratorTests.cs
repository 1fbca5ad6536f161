/*
 * Runs the VW inline form code against the VW user ini that sits beside the generator's assembly,
 * building a fresh generator in each test so no state carries over between tests. The user-call
 * tests pass one parameter string to VWUserService: GetVWUserILF reads it, then GetInlineForm
 * builds the form XML. They then check that XML, the parameter string rebuilt from it and the
 * generated KRL call. The other tests check that a motion fold regenerates unchanged, that a
 * declaration goes to the data writer and that a nested structure value is parsed.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BelneVel.Common.KfdXml.Model;
using BelneVel.KrcFileLib.Code;
using BelneVel.KrcFileLib.Code.KRLDOM;
using BelneVel.VWCodeGenerator;
using BelneVel.VWCodeGenerator.Interfaces;
using BelneVel.VWCodeGenerator.KrlParser;
using Xunit;

namespace Technology.Tests
{
    public class VwCodeGeneratorTests
    {
        private const string UserCall = "%P 2:Kleben.KLEBEN CN=101 P1=5 P2=1 P3=1 P4=1 P5=1 P6=1 P7=0 P8=0 P9=0 P10=EIN,3:USER";

        /// <summary>
        /// A PTP fold with an output fold nested inside it that sets $OUT[12]; the generator turns
        /// that output into the fold's trigger action.
        /// </summary>
        private static readonly string[] PtpWithOutput =
        {
            ";FOLD PTP VB=100% VE=0% ACC=100% RobWzg=1 Base=0 SPSTrig=0[1/100s] PUNKT1;%{PE}%MKUKATPVW,%CMOVE,%VPTP,%P 1:PTP, 2:PUNKT1",
            ";FOLD A12=EIN;%{PE}%MKUKATPVW,%CVW_SPS,%VOUT", "$OUT[12]=TRUE", ";ENDFOLD",
            "PTP PUNKT1", ";ENDFOLD",
        };

        // The VW user ini shipped with 221 (Init/vw_user.ini, copied beside the assembly).
        private static VWKrlGenerator Generator()
        {
            // CodeBase is a URI; LocalPath turns it into a file path, so the ini is found next to
            // the loaded assembly whatever the working directory is.
            string folder = Path.GetDirectoryName(new Uri(typeof(VWKrlGenerator).Assembly.CodeBase).LocalPath);
            return new VWKrlGenerator(Path.Combine(folder, "Init", "vw_user.ini"), null);
        }

        [Fact]
        public void UserFormShowsTheIniGroupAndGeneratesTheUserCallFromItsParameters()
        {
            var service = new VWUserService(Generator(), "test");

            // Each user-call test reads the call with GetVWUserILF before it asks for the form or
            // the strings.
            service.GetVWUserILF(UserCall);
            string form = null, command = null, variant = null, revision = null;
            int flags = 0;
            service.GetInlineForm(ref form, ref flags, UserCall, "folge1.src", 1, 0, ref command, ref variant, ref revision);

            Assert.Contains("<Item Disp=\"Kleben\"/>", form);
            Assert.Contains("<Number Value=\"5\"", form);
            // The parameter string is the call without its "%P 2:" prefix, so it starts at
            // "Kleben.KLEBEN".
            Assert.Equal(UserCall.Substring("%P 2:".Length), service.GetParamString(string.Empty));
            // Traced: CN=101 comes first, then P1 to P9 in order (5,1,1,1,1,1,0,0,0), and P10=EIN
            // is written as TRUE.
            Assert.Contains("VW_USR_R(#unspecified ,101,5,1,1,1,1,1,0,0,0,TRUE)", service.GetVWUserFoldString(string.Empty));
        }

        [Fact]
        public void UserFormXmlIsReadIntoTheFieldsTheInlineFormShows()
        {
            var service = new VWUserService(Generator(), "test");
            service.GetVWUserILF(UserCall);
            string form = null, command = null, variant = null, revision = null;
            int flags = 0;
            service.GetInlineForm(ref form, ref flags, UserCall, "folge1.src", 1, 0, ref command, ref variant, ref revision);

            InlineForm model = form.DeserializeXmlStringToInlineForm();

            ListField mainGroup = model.AllFields.OfType<ListField>().First();
            // InitialSelectedId is one-based, so subtracting 1 indexes Items; the selected item is
            // the ini group "Kleben".
            Assert.Equal("Kleben", mainGroup.Items[int.Parse(mainGroup.InitialSelectedId) - 1].DisplayString);
            NumberField p1 = model.AllFields.OfType<NumberField>().First(f => f.InitialValue == 5);
            Assert.InRange(5, p1.Minimum, p1.Maximum);
            // Every field belongs to exactly one group, so the group sizes add up to the total
            // field count.
            Assert.Equal(model.AllFields.Count, model.Groups.Sum(g => g.Fields.Count));
        }

        [Fact]
        public void OperandIndexBeyondItsRangeIsSetToTheLargestIndex()
        {
            var service = new VWUserService(Generator(), "test");

            // P1 becomes the process parameter index p300 and P10 becomes the negated input !E3.
            service.GetVWUserILF(UserCall.Replace("P1=5", "P1=p300").Replace("P10=EIN", "P10=!E3"));

            // Index 300 is past the range, so it is clamped to 256: p256 in the parameter string,
            // PROCPAR[256] in the call. !E3 becomes NOT $IN[3].
            Assert.Contains(" P1=p256 ", service.GetParamString(string.Empty));
            Assert.Contains("VW_USR_R(#unspecified ,101,PROCPAR[256],1,1,1,1,1,0,0,0,NOT $IN[3])", service.GetVWUserFoldString(string.Empty));
        }

        [Fact]
        public void MotionFoldIsGeneratedWithItsTriggerAndReadsBackTheSame()
        {
            string fold, trigger, secondTrigger;
            // The arguments 5 and 3 come back as the point P5 and as SPS_TRIG(3) in the generated
            // fold.
            Assert.True(Generator().GenerateFoldKrl("folge1.src", PtpWithOutput, 5, 0, 3, 0, out fold, out trigger, out secondTrigger));

            Assert.Contains("%{PE}%MKUKATPVW,%CMOVE8,%VPTP", fold);
            Assert.Contains("TRIGGER WHEN DISTANCE=1 DELAY=0 DO SPS_TRIG(3) PRIO=-1", fold);
            Assert.Contains("PTP P5 C_PTP", fold);
            // The nested fold's $OUT[12]=TRUE is returned as the trigger text rather than kept as
            // a line of the fold.
            Assert.Equal("$OUT[12] = TRUE", trigger.Trim());

            string again, triggerAgain, secondAgain;
            // The generated fold is split back into lines (CR removed, split on LF) and
            // regenerated; equal output shows the generator reads its own output back unchanged.
            Assert.True(Generator().GenerateFoldKrl("folge1.src", fold.Replace("\r", string.Empty).Split('\n'), 5, 0, 3, 0, out again, out triggerAgain, out secondAgain));
            Assert.Equal(fold, again);
        }

        [Fact]
        public void DeclarationWithInitialValueIsWrittenWholeToTheDataWriter()
        {
            var data = new StringWriter();
            var source = new StringWriter();

            KRLDomProvider.CreateGenerator().GenerateCodeFromStatement(
                new KRLVariableDeclarationStatement("INT", "COUNTER", new KRLPrimitiveExpression(5)), data, source, null);

            // The tuple checks both writers in one assertion: the whole declaration with its value
            // is in data, and source stays empty.
            Assert.Equal(("DECL INT COUNTER = 5", string.Empty), (data.ToString().TrimEnd(), source.ToString()));
        }

        [Fact]
        public void NestedStructureValueIsReadAsOneComponent()
        {
            // Run with a time limit: a nested structure once kept the parser looping.
            var parse = Task.Run(() => new StructParser("{LDAT: VEL 2, CB {AUX_PT {ORI #CONSIDER}}}"));

            // Wait returns false once 30 seconds pass, so a looping parser fails the test instead
            // of hanging it.
            Assert.True(parse.Wait(TimeSpan.FromSeconds(30)));
            // The component keys are lower case ("vel", "cb"), although the input writes VEL and
            // CB.
            Assert.Equal("2", parse.Result.Components["vel"]);
            // The nested braces of CB stay one component's text and are not split further.
            Assert.Equal("{AUX_PT {ORI #CONSIDER}}", parse.Result.Components["cb"]);
        }
    }
}
