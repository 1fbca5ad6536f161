/*
 * Round-trips inline forms of TpBasis. A form's parameters are set, and its "krl" code generator
 * writes the fold and the statement. The code is wrapped in a DEF Main() … END module and parsed.
 * The technology's import handler then rebuilds a form from the parsed statements, and that form
 * must hold the same parameter values. A third test checks that an out-of-range velocity is
 * refused and the earlier value kept.
 */
using System;
using System.Linq;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.ExpertTechnologies;
using Xunit;

namespace Technology.Tests
{
    public class InlineFormRoundTripTests
    {
        [Fact]
        public void OutFormCodeIsImportedBackIntoTheSameParameters()
        {
            // As the editor does it: the basis technology's form generates its fold, and opening the
            // program again hands the fold to the technology's import handler.
            var technology = new TpBasis();
            Assert.True(technology.TryGetInlineForm("OUT", out var form));
            form.SetParameterValue("UseInlineForm", true);
            form.SetParameterValue("IoNumber", 12);
            form.SetParameterValue("IoState", true);
            form.SetParameterValue("IoCont", true);

            // The parse of the generated code uses the environment's KrlModel, so it happens
            // inside the using block while the environment is still alive.
            using (var environment = new NoCodeGeneratorEnvironment())
            {
                var code = form.GetCodeGenerator("krl").GenerateCode(environment).Code;
                // The fold title repeats the parameters: number 12, an empty '' slot, State=True,
                // and CONT because IoCont is set.
                Assert.Contains(";FOLD OUT 12 '' State=True CONT", code);
                Assert.Contains("$OUT[12] = TRUE", code);

                // The generated lines get an enclosing DEF … END so the model parses them as the
                // statements of a main function.
                var module = environment.KrlModel.Parse("R1/Program/Main.src",
                    "DEF Main()" + Environment.NewLine + code + Environment.NewLine + "END");
                var handler = technology.GetImportHandler(new KrlContext(module.SourceFile.MainFunction.Statements.ToList()));
                // The handler must claim the parsed statements before Import is relied on.
                Assert.True(handler.IsResponsible);
                var imported = handler.Import();

                Assert.Equal("OUT", imported.Name);
                Assert.Equal(12, imported.GetParameterValue<int>("IoNumber"));
                Assert.True(imported.GetParameterValue<bool>("IoState"));
                Assert.True(imported.GetParameterValue<bool>("IoCont"));
            }
        }

        [Fact]
        public void WaitForConditionIsImportedBackFromItsFold()
        {
            var technology = new TpBasis();
            Assert.True(technology.TryGetInlineForm("WAITFOR", out var form));
            form.SetParameterValue("WaitForCondition", "( $IN[3] AND NOT $OUT[2] ) OR ( $TIMER_FLAG[1] )");

            using (var environment = new NoCodeGeneratorEnvironment())
            {
                var code = form.GetCodeGenerator("krl").GenerateCode(environment).Code;
                // In the fold title, $IN[3], $OUT[2] and $TIMER_FLAG[1] are written as IN 3 '',
                // OUT 2 '' and TIMER 1 ''. The condition in the code stays as given.
                Assert.Contains(";FOLD WAIT FOR ( IN 3 '' AND NOT OUT 2 '' ) OR ( TIMER 1 '' )", code);
                Assert.Contains("( $IN[3] AND NOT $OUT[2] ) OR ( $TIMER_FLAG[1] )", code);

                var module = environment.KrlModel.Parse("R1/Program/Main.src",
                    "DEF Main()" + Environment.NewLine + code + Environment.NewLine + "END");
                var imported = technology.GetImportHandler(new KrlContext(module.SourceFile.MainFunction.Statements.ToList())).Import();

                // Import must rebuild the condition text exactly, parentheses and spacing
                // included.
                Assert.Equal("( $IN[3] AND NOT $OUT[2] ) OR ( $TIMER_FLAG[1] )", imported.GetParameterValue<string>("WaitForCondition"));
            }
        }

        [Fact]
        public void VelocityOutOfRangeIsRefusedWithTheValidationMessage()
        {
            var technology = new TpBasis();
            Assert.True(technology.TryGetInlineForm("PTP", out var form));
            var velocity = form.GetParameter("PtpVelocity");

            // 150 exceeds the maximum of 100, so the setter throws ParameterValidationException
            // instead of storing the value.
            var error = Assert.Throws<ParameterValidationException>(() => velocity.Value = 150.0);

            Assert.Contains("The value 150 is greater than the maximum 100.", error.Message);
            // The refused assignment leaves the value the parameter already had, which here is
            // 100.0.
            Assert.Equal(100.0, velocity.Value);
        }
    }
}
