/*
 * Starts the console user interface the way a program start does and runs its message loop, then
 * answers console questions from scripted input. Console output and input are redirected to
 * strings and restored in finally, because both are process-wide. The first test keeps a strict
 * order: main form, then the initialized component framework, then the counter reset, then
 * Application.Run, which returns once the component closes the user interface.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.UIFramework.Dialogs;
using Xunit;

namespace UIFramework.Tests
{
    public class ConsoleUIFrameworkTests
    {
        /// <summary>
        /// As the application core starts a console program: the user interface type named by the program, its
        /// static GetMainForm, the component framework from the program's configuration, then the main form's
        /// message loop, which raises Loaded once and ends when the component closes the user interface.
        /// </summary>
        [Fact]
        public void ConsoleProgramRunsInTheMessageLoopAndEndsIt()
        {
            string config = Configs.FromProgramConfig(
                "Syritia.ConsoleUI.ConsoleUIFramework, Syritia.StandardUIImpl",
                "UIFramework.Tests.ConsoleProgramComponent, UIFramework.Tests");
            Type uiType = Type.GetType("Syritia.ConsoleUI.ConsoleUIFramework, Syritia.StandardUIImpl");
            // The type is named by a string, so its static GetMainForm is found by reflection and
            // invoked with no target and no arguments.
            var mainForm = (Form)uiType.GetMethod("GetMainForm", BindingFlags.Static | BindingFlags.Public).Invoke(null, null);
            var output = new StringWriter();
            TextWriter previous = Console.Out;
            Console.SetOut(output);
            try
            {
                // User settings go to user.config next to the generated configuration, and
                // UserInteractive is switched off.
                using (var framework = new SyritiaComponentFramework(config, Path.Combine(Path.GetDirectoryName(config), "user.config")) { UserInteractive = false })
                {
                    framework.Init();
                    // The static counter is reset after Init and before the loop, so it counts
                    // only the Loaded raised inside the message loop.
                    ConsoleProgramComponent.LoadedCount = 0;
                    Application.Run(mainForm);

                    Assert.Equal(1, ConsoleProgramComponent.LoadedCount);
                    Assert.False(mainForm.Visible);
                    Assert.True(mainForm.IsDisposed);
                    // The component named UIFramework and the IUIFramework2 service are one and
                    // the same object.
                    Assert.Same(framework.GetComponent("UIFramework"), framework.GetService<IUIFramework2>());
                }
            }
            finally
            {
                Console.SetOut(previous);
            }

            // The component's single line is the only console output.
            Assert.Equal("running in ProjectGeneratorConsole" + Environment.NewLine, output.ToString());
        }

        [Fact]
        public void QuestionsAreAnsweredOnTheConsole()
        {
            var ui = new Syritia.ConsoleUI.ConsoleUIFramework();
            IMessageBox box = ui;
            TextWriter previousOut = Console.Out;
            TextReader previousIn = Console.In;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // One line per question: Yes gives Yes, an empty line gives Cancel for
                // YesNoCancel, n gives No, and foo gives No for a YesNo question.
                Console.SetIn(new StringReader("Yes\n\nn\nfoo\n"));
                Assert.Equal(MessageBoxResult.Yes, box.Show("Overwrite?", "Project", MessageBoxButton.YesNoCancel, MessageBoxImage.Question));
                Assert.Equal(MessageBoxResult.Cancel, box.Show("Overwrite?", "Project", MessageBoxButton.YesNoCancel));
                Assert.Equal(MessageBoxResult.No, box.Show("Overwrite?", "Project", MessageBoxButton.YesNoCancel));
                Assert.Equal(MessageBoxResult.No, box.Show("Continue?", null, MessageBoxButton.YesNo));
                // The input is used up by now, and OKCancel then gives Cancel; a message with only
                // OK gives OK.
                Assert.Equal(MessageBoxResult.Cancel, box.Show("Continue?", null, MessageBoxButton.OKCancel));
                Assert.Equal(MessageBoxResult.OK, box.Show("Done", "Project"));
            }
            finally
            {
                Console.SetOut(previousOut);
                Console.SetIn(previousIn);
            }

            // The caption, a colon and the message form one line, followed by a prompt listing the
            // buttons' keys; the OK-only message ends the output with its line and no prompt.
            Assert.StartsWith("Project: Overwrite?" + Environment.NewLine + "[Y]es/[N]o/[C]ancel? ", output.ToString());
            Assert.EndsWith("Project: Done" + Environment.NewLine, output.ToString());
        }
    }
}
