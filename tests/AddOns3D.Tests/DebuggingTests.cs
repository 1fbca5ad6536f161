using System;
using System.IO;
using System.Linq;
using System.Threading;
using BelneVel.Krl2;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Signals;
using BelneVel.KrlController.IO;
using LanviTix.Programming.Debugging.VariableCompletion;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 163's debugging job on 046/118: the controller runs a program and a breakpoint (the line the
    /// interpreter is started to) stops it before that line; the watch window's completion (163's
    /// VariableCompletionProvider) offers the program's variables to watch.
    /// </summary>
    public class DebuggingTests : IDisposable
    {
        private const string Dat = "DEFDAT JOB\r\nDECL INT COUNTER=0\r\nENDDAT\r\n";

        private const string Src = "DEF JOB( )\r\n  $OUT[2] = TRUE\r\n  $OUT[3] = TRUE\r\nEND\r\n";

        private readonly string root = Path.Combine(Path.GetTempPath(), "debug163_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
        }

        private static void WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 500 && !condition(); i++)
            {
                Thread.Sleep(10);
            }

            Assert.True(condition());
        }

        [Fact]
        public void BreakpointStopsTheRunningProgramAndItsVariablesAreOfferedToWatch()
        {
            Directory.CreateDirectory(Path.Combine(root, "R1", "Program"));
            File.WriteAllText(Path.Combine(root, "R1", "$OPERATE.dat"), "DEFDAT $OPERATE PUBLIC\r\nDECL GLOBAL BOOL $OUT[8]\r\n$OUT[2]=FALSE\r\n$OUT[3]=FALSE\r\nENDDAT\r\n");
            File.WriteAllText(Path.Combine(root, "R1", "Program", "JOB.dat"), Dat);
            File.WriteAllText(Path.Combine(root, "R1", "Program", "JOB.src"), Src);

            using (var controller = (KrlControllerBase)KrlControllerBuilder.ForFileSystem(new KrlFileSystem(root)).Build())
            {
                controller.Select(InterpreterType.Robot, "KRC:/R1/Program/JOB.src");
                var interpreter = controller.GetInterpreter(InterpreterType.Robot);
                interpreter.Start(3);

                WaitUntil(() => interpreter.State != InterpreterState.Reset && interpreter.State != InterpreterState.Active);
                Assert.Equal(InterpreterState.Stop, interpreter.State);
                Assert.True((bool)controller.Signals.GetValue(SignalType.DigitalOutput, 2));
                Assert.False((bool)controller.Signals.GetValue(SignalType.DigitalOutput, 3));

                interpreter.Start();
                WaitUntil(() => interpreter.State != InterpreterState.Stop && interpreter.State != InterpreterState.Active);
                Assert.Equal(InterpreterState.End, interpreter.State);
                Assert.True((bool)controller.Signals.GetValue(SignalType.DigitalOutput, 3));
            }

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
