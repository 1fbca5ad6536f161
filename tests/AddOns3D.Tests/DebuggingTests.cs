using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.ErrorHandling;
using LanviTix.Programming.Debugging.VariableCompletion;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 163's debugging job: the watch window's completion (163's VariableCompletionProvider) offers the program's
    /// variables to watch. The run of a program on 046/118's controller and its stop at a breakpoint line are
    /// Krl.Tests' (KrlControllerTests).
    /// </summary>
    public class DebuggingTests
    {
        private const string Dat = "DEFDAT JOB\r\nDECL INT COUNTER=0\r\nENDDAT\r\n";

        private const string Src = "DEF JOB( )\r\n  $OUT[2] = TRUE\r\n  $OUT[3] = TRUE\r\nEND\r\n";

        [Fact]
        public void TheProgramsVariablesAreOfferedToWatch()
        {
            var model = new KrlModel(new SwallowErrorsStrategy());
            model.Parse("JOB.DAT", Dat);
            var module = model.Parse("JOB.SRC", Src);
            var completion = new VariableCompletionProvider(model, module);

            var counter = completion.CompletionVariables.Single(v => v.Name == "COUNTER");
            Assert.Equal("JOB.DAT", counter.ModuleName, ignoreCase: true);
            Assert.Equal(1500, counter.Priority);
        }
    }
}
