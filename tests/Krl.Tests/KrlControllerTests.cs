/*
 * Runs KRL programs on a controller built from temporary files or from a parsed model, and checks
 * interpreter states, output signals, controller messages and the selection of background (submit)
 * programs. Load writes an $OPERATE.dat that declares eight inputs and eight outputs, plus one
 * program's src/dat pair, under a temporary root, then builds a file-system controller; Dispose
 * deletes that root. The interpreter runs on its own thread, so the tests poll with WaitUntil
 * instead of asserting right after a call. The submit tests write a $CUSTOM.dat whose $PRO_I_O_SYS
 * names SPS.
 */
using System;
using System.IO;
using System.Threading;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Messaging;
using BelneVel.KrlController.Core.Signals;
using BelneVel.KrlController.IO;
using ErrorType = BelneVel.KrlInterpreter.ErrorType;
using InterpreterError = BelneVel.KrlInterpreter.InterpreterError;
using Xunit;

namespace Krl.Tests
{
    public class KrlControllerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own root and tests
        /// can run side by side.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "krlctrl_" + Guid.NewGuid().ToString("N"));

        private KrlControllerBase Load(string name, string body, string declarations = "")
        {
            Directory.CreateDirectory(Path.Combine(root, "R1", "Program"));
            // Extra declarations go ahead of the I/O block, so a test can add globals such as
            // $INTERPRETER; $IN[5] and $OUT[2] to $OUT[4], the signals the tests use, start as
            // FALSE.
            File.WriteAllText(Path.Combine(root, "R1", "$OPERATE.dat"), "DEFDAT $OPERATE PUBLIC\r\n" + declarations +
                "DECL GLOBAL BOOL $IN[8]\r\nDECL GLOBAL BOOL $OUT[8]\r\n$IN[5]=FALSE\r\n$OUT[2]=FALSE\r\n$OUT[3]=FALSE\r\n$OUT[4]=FALSE\r\nENDDAT\r\n");
            File.WriteAllText(Path.Combine(root, "R1", "Program", name + ".dat"), "DEFDAT " + name + "\r\nENDDAT\r\n");
            File.WriteAllText(Path.Combine(root, "R1", "Program", name + ".src"), "DEF " + name + "( )\r\n" + body + "END\r\n");
            // The built controller is cast to KrlControllerBase, the type the tests call Select,
            // GetInterpreter and Signals on.
            return (KrlControllerBase)KrlControllerBuilder.ForFileSystem(new KrlFileSystem(root)).Build();
        }

        /// <summary>Waits for the interpreter's thread: the deadline is generous, as a loaded machine may be slow.</summary>
        private static void WaitUntil(Func<bool> condition)
        {
            // The condition is polled every 10 ms for up to 60 seconds.
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (!condition() && DateTime.UtcNow < deadline)
                Thread.Sleep(10);
            // The condition is checked once more, so a timeout fails here instead of returning
            // quietly.
            Assert.True(condition());
        }

        public void Dispose()
        {
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        [Fact]
        public void LoadedProgramRunsToItsEndSettingOutputsAndCanBeStoppedAndReset()
        {
            using (var controller = Load("MAIN",
                "  $OUT[2] = TRUE\r\n  WHILE NOT $IN[5]\r\n  ENDWHILE\r\n  $OUT[3] = TRUE\r\n"))
            {
                controller.Select(InterpreterType.Robot, "KRC:/R1/Program/MAIN.src");
                var interpreter = controller.GetInterpreter(InterpreterType.Robot);
                // Selecting loads the program but does not run it: the interpreter stays in Reset
                // until Start.
                Assert.Equal(InterpreterState.Reset, interpreter.State);

                interpreter.Start();
                // $OUT[2] is set before the WHILE, and $IN[5] is FALSE, so the loop keeps the
                // program Active and $OUT[3] stays FALSE.
                WaitUntil(() => true.Equals(controller.Signals.GetValue(SignalType.DigitalOutput, 2)));
                Assert.Equal(InterpreterState.Active, interpreter.State);
                Assert.False((bool)controller.Signals.GetValue(SignalType.DigitalOutput, 3));

                interpreter.Stop();
                WaitUntil(() => interpreter.State == InterpreterState.Stop);
                interpreter.Reset();
                Assert.Equal(InterpreterState.Reset, interpreter.State);

                // A breakpoint (the line the run is started to, as the debugger starts it) stops the run before that
                // line; started again, the run goes on to the end.
                controller.Signals.SetValue(SignalType.DigitalInput, 5, true);
                interpreter.Start(5);
                // The test waits for any state other than Reset or Active, then requires that
                // state to be Stop.
                WaitUntil(() => interpreter.State != InterpreterState.Reset && interpreter.State != InterpreterState.Active);
                Assert.Equal(InterpreterState.Stop, interpreter.State);
                Assert.False((bool)controller.Signals.GetValue(SignalType.DigitalOutput, 3));

                // A start while the stopped run is still being wound up is ignored: Stop waits for that, as after a stop.
                interpreter.Stop();
                interpreter.Start();
                WaitUntil(() => interpreter.State == InterpreterState.End);
                Assert.True((bool)controller.Signals.GetValue(SignalType.DigitalOutput, 3));
            }
        }

        [Fact]
        public void RuntimeErrorStopsTheProgramAndBecomesAControllerMessage()
        {
            using (var controller = Load("FAIL", "  $OUT[2] = TRUE\r\n  $OUT[3] = 1 / 0 > 0\r\n  $OUT[4] = TRUE\r\n"))
            {
                controller.Select(InterpreterType.Robot, "FAIL");
                var interpreter = controller.GetInterpreter(InterpreterType.Robot);
                IMessage message = null;
                // Only messages tagged with an InterpreterError are kept; any other change leaves
                // the earlier value.
                controller.Messages.Changed += (s, e) => message = e.Message?.Tag is InterpreterError ? e.Message : message;
                interpreter.Start();

                WaitUntil(() => message != null);
                // The division error comes as a message to acknowledge, not as a warning.
                Assert.Equal(MessageSeverity.Acknowledgment, message.Severity);
                Assert.Equal(ErrorType.DivisionByZero, ((InterpreterError)message.Tag).ErrorType);
                WaitUntil(() => interpreter.State == InterpreterState.Stop);
                Assert.True((bool)controller.Signals.GetValue(SignalType.DigitalOutput, 2));
                Assert.False((bool)controller.Signals.GetValue(SignalType.DigitalOutput, 4));
            }
        }

        [Fact]
        public void WaitOfTheRobotProgramIsAWarningWhoseSimulationLetsTheProgramGoOn()
        {
            // WAIT SEC 600 would hold the program for ten minutes; the test expects a warning it
            // can simulate instead.
            using (var controller = Load("WAITS", "  WAIT SEC 600\r\n  $OUT[2] = TRUE\r\n"))
            {
                controller.Select(InterpreterType.Robot, "WAITS");
                var interpreter = controller.GetInterpreter(InterpreterType.Robot);
                interpreter.Start();

                IMessage message = null;
                // The interpreter thread adds its messages while the list is read: a read that meets a change is tried again.
                WaitUntil(() =>
                {
                    try
                    {
                        return (message = System.Linq.Enumerable.FirstOrDefault(controller.Messages, m => m.Severity == MessageSeverity.Warning)) != null;
                    }
                    catch (InvalidOperationException)
                    {
                        return false;
                    }
                });
                Assert.Contains("600", message.Text);
                // SimulateWait ends the wait, so the program sets $OUT[2] and ends, and the
                // warning leaves the list.
                controller.Messages.SimulateWait(message.Id);
                WaitUntil(() => interpreter.State == InterpreterState.End);
                Assert.True((bool)controller.Signals.GetValue(SignalType.DigitalOutput, 2));
                Assert.DoesNotContain(message, controller.Messages);
            }
        }

        /// <summary>
        /// Read from outside an interpreter, the program name follows $INTERPRETER: 1 is the robot interpreter.
        /// </summary>
        [Fact]
        public void ProgramNameOfTheRobotInterpreterIsReadWhenInterpreterIsOne()
        {
            // $INTERPRETER=1 and the character array $PRO_NAME are declared as globals in
            // $OPERATE.dat.
            using (var controller = Load("MAIN", "  $OUT[2] = TRUE\r\n",
                "DECL GLOBAL INT $INTERPRETER=1\r\nDECL GLOBAL CHAR $PRO_NAME[24]\r\n"))
            {
                controller.Select(InterpreterType.Robot, "MAIN");

                // "$PRO_NAME[]" reads the whole character array as one value, here the selected
                // program's name.
                var name = controller.Variables.GetVariable(new BelneVel.KrlController.Core.Memory.VariableIdentifier("$PRO_NAME[]"));
                Assert.Equal("MAIN", name.Value);
            }
        }

        [Fact]
        public void ModelControllerReportsBackgroundProgramsItCannotStartAsErrorsToAcknowledge()
        {
            // The model holds none of the $PRO_I_O_* structures, so each of the eight submit slots fails.
            using (var controller = new KrlModelController(new BelneVel.Krl2.KrlModel(new BelneVel.Krl2.ErrorHandling.SwallowErrorsStrategy())))
            {
                // The messages arrive from background work, so the test waits until all eight are
                // there.
                WaitUntil(() => controller.Messages.Count == 8);
                Assert.All(controller.Messages, m => Assert.Equal(MessageSeverity.Error, m.Severity));
                foreach (var message in System.Linq.Enumerable.ToList(controller.Messages))
                    controller.Messages.Acknowledge(message.Id);
                Assert.Empty(controller.Messages);
            }
        }

        /// <summary>Declares $PRO_I_O_SYS naming the background program SPS (MODULE a character array, as KRL declares it).</summary>
        private string WriteSubmitPrograms()
        {
            Directory.CreateDirectory(Path.Combine(root, "R1", "System"));
            // Declares the enum, the PRO_IO_T structure and $PRO_I_O_SYS, whose MODULE is "SPS()"
            // and whose COLD_BOOT_RUN is #OFF.
            File.WriteAllText(Path.Combine(root, "R1", "System", "$CUSTOM.dat"), "DEFDAT $CUSTOM PUBLIC\r\nGLOBAL ENUM SW_ONOFF ON, OFF\r\n" +
                "GLOBAL STRUC PRO_IO_T CHAR MODULE[24], SW_ONOFF COLD_BOOT_RUN\r\n" +
                "DECL GLOBAL PRO_IO_T $PRO_I_O_SYS={MODULE[] \"SPS()\", COLD_BOOT_RUN #OFF}\r\nENDDAT\r\n");
            File.WriteAllText(Path.Combine(root, "R1", "System", "SPS.dat"), "DEFDAT SPS\r\nENDDAT\r\n");
            File.WriteAllText(Path.Combine(root, "R1", "System", "SPS.src"), "DEF SPS( )\r\nEND\r\n");
            // The root is returned so a caller can build either a file-system controller or a
            // model from the same files.
            return root;
        }

        private BelneVel.Krl2.KrlModel LoadSubmitModel()
        {
            var model = new BelneVel.Krl2.KrlModel(new BelneVel.Krl2.ErrorHandling.SwallowErrorsStrategy());
            // Every file in System is parsed into one model: $CUSTOM.dat, SPS.dat and SPS.src, in
            // the order GetFiles returns them.
            foreach (var file in Directory.GetFiles(Path.Combine(WriteSubmitPrograms(), "R1", "System")))
                model.Parse(file, File.ReadAllText(file));
            return model;
        }

        [Fact]
        public void ModelControllerSelectsTheBackgroundProgramItsSystemVariableNames()
        {
            using (var controller = new KrlModelController(LoadSubmitModel()))
            {
                // The seven other slots name no program (not declared): their messages come after the first slot.
                WaitUntil(() => controller.Messages.Count == 7);
                Assert.NotNull(controller.GetInterpreter(InterpreterType.Submit1));
                // Only the file name without extension is compared, so the form of the
                // interpreter's path does not matter.
                Assert.Equal("SPS", System.IO.Path.GetFileNameWithoutExtension(controller.GetInterpreter(InterpreterType.Submit1).Path));
            }
        }

        /// <summary>Holds the background selection of a program, before the controller registers it, until released.</summary>
        private sealed class HoldingExtension : IKrlInterpreterExtension
        {
            /// <summary>
            /// Reached is set once the controller calls OnInterpreterCreated; Release lets that
            /// call return, and its wait is capped at two seconds so the test cannot hang.
            /// </summary>
            public readonly ManualResetEventSlim Reached = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Release = new ManualResetEventSlim();

            public void OnInterpreterCreated(IKrlController controller, BelneVel.KrlInterpreter.IKrlInterpreter interpreter)
            {
                Reached.Set();
                Release.Wait(2000);
            }

            public void OnInterpreterDisposing(IKrlController controller, BelneVel.KrlInterpreter.IKrlInterpreter interpreter)
            {
            }
        }

        /// <summary>
        /// A caller reading the interpreters while the background task selects a program (both controllers) waits for
        /// that selection rather than working on the interpreter list beside it.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CallerWaitsWhileTheBackgroundTaskSelectsAProgram(bool fromModel)
        {
            var extension = new HoldingExtension();
            // Both builders work on the same submit files, one from a parsed model and one from
            // the file system.
            var builder = fromModel ? KrlControllerBuilder.ForModel(LoadSubmitModel()) : KrlControllerBuilder.ForFileSystem(new KrlFileSystem(WriteSubmitPrograms()));
            using (var controller = (KrlControllerBase)builder.WithInterpreterExtensions(new[] { extension }).Build())
            {
                // Once Reached is set, the background selection is held inside the extension.
                Assert.True(extension.Reached.Wait(60000));
                // Release is still unset here, so if GetInterpreter waits for the selection, it
                // returns only when the extension's two-second wait runs out, and it then returns
                // the registered Submit1 interpreter rather than null.
                var selected = controller.GetInterpreter(InterpreterType.Submit1);
                extension.Release.Set();
                Assert.NotNull(selected);
            }
        }
    }
}
