using System;
using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.BasisTech.InlineForms.ParamsParser;
using BelneVel.Common.Technology.TechHandler2;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.ExpertTechnologies;
using Landalia.TechnologyCore.InlineForms;
using Xunit;

namespace Technology.Tests
{
    public class BasisTechParameterImportTests
    {
        [Fact]
        public void TimerLineIsImportedByTheBasisTechParameterParserIntoTheSameParameters()
        {
            // The basis technology's TIMER form (provider belnevel.basistech.inlineforms.logics.timer) writes its
            // blended timeout line; 106's parameter parser reads that line back into the values its Timer form
            // starts from.
            var technology = new TpBasis();
            Assert.True(technology.TryGetInlineForm("TIMER", out var form));
            ((TimerInlineForm)form).TimerCurrentVersion = TimerVersion.TimerWithActionTimer;
            form.SetParameterValue("TimerAction", "#Timeout");
            form.SetParameterValue("TimerNumber", 3);
            form.SetParameterValue("TimerValue", -500);
            form.SetParameterValue("TimerBlending", true);

            string code;
            using (var environment = new NoCodeGeneratorEnvironment())
            {
                code = form.GetCodeGenerator("krl").GenerateCode(environment).Code;
            }
            Assert.Equal("TimerAction(#Timeout, 3, -500)", code.Trim());

            if (Type.GetType("Mono.Runtime") != null)
            {
                // Under Mono the parser stops before its timer branch: its DECL branch reads a key of the
                // DeclVariable form, whose base (028's InlineFormProviderBase) returns a WPF Control, and Mono
                // cannot set up such a type. On .NET Framework the checks below run.
                var error = Assert.Throws<TypeLoadException>(() => new BasisTechParamsParser(code));
                Assert.Contains("DeclVariable", error.Message);
                return;
            }

            var imported = new BasisTechParamsParser(code);
            var moduleParameters = new ModuleParameters();
            var globalCache = new GlobalCache();

            Assert.Equal("BelneVel.BasisTech.InlineForms.Logics.Timer",
                ParameterHelper.GetInitialValue("IlfProvider", imported, moduleParameters, globalCache, string.Empty));
            Assert.Equal("#Timeout",
                ParameterHelper.GetInitialValue("BelneVel.BasisTech.InlineForms.Logics.Timer.Action", imported, moduleParameters, globalCache, "#TimerStart"));
            Assert.Equal(3,
                ParameterHelper.GetInitialValue("BelneVel.BasisTech.InlineForms.Logics.Timer.Index", imported, moduleParameters, globalCache, 0));
            Assert.Equal(-500,
                ParameterHelper.GetInitialValue("BelneVel.BasisTech.InlineForms.Logics.Timer.Value", imported, moduleParameters, globalCache, -1));
        }
    }
}
