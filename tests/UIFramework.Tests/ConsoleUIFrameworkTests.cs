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
            var mainForm = (Form)uiType.GetMethod("GetMainForm", BindingFlags.Static | BindingFlags.Public).Invoke(null, null);
            var output = new StringWriter();
            TextWriter previous = Console.Out;
            Console.SetOut(output);
            try
            {
                using (var framework = new SyritiaComponentFramework(config, Path.Combine(Path.GetDirectoryName(config), "user.config")) { UserInteractive = false })
                {
                    framework.Init();
                    ConsoleProgramComponent.LoadedCount = 0;
                    Application.Run(mainForm);

                    Assert.Equal(1, ConsoleProgramComponent.LoadedCount);
                    Assert.False(mainForm.Visible);
                    Assert.True(mainForm.IsDisposed);
                    Assert.Same(framework.GetComponent("UIFramework"), framework.GetService<IUIFramework2>());
                }
            }
            finally
            {
                Console.SetOut(previous);
            }

            Assert.Equal("running in ProjectGeneratorConsole" + Environment.NewLine, output.ToString());
        }

        /// <summary>
        /// The control bars of the configuration are created at start: each control gets a site under its name that
        /// serves the framework's services, is initialized, and its frame is listed under the name.
        /// </summary>
        [Fact]
        public void ConfiguredControlBarsAreCreatedAndListedUnderTheirNames()
        {
            string config = Configs.FromProgramConfig(
                "Syritia.ConsoleUI.ConsoleUIFramework, Syritia.StandardUIImpl",
                new[] { "<Syritia.UIFramework.ControlBars type=\"Syritia.UIFramework.ControlBarConfiguration, Syritia.UIFramework\"><ControlBar SystemName=\"TestBar\" Type=\"UIFramework.Tests.TestControlBar, UIFramework.Tests\" /></Syritia.UIFramework.ControlBars>" },
                "UIFramework.Tests.MenuCommandsComponent, UIFramework.Tests");
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(Path.GetDirectoryName(config), "user.config")) { UserInteractive = false })
            {
                framework.Init();
                var ui = framework.GetService<IUIFramework2>();

                IControlBarFrame2 frame = ui.ControlBarFrameDictionary["TestBar"];
                Assert.Equal("TestBar/True", Assert.IsType<TestControlBar>(frame.Control).InitializedAs);
                Assert.Equal("TestBar", frame.SystemName);
                Assert.Null(ui.ControlBarFrameDictionary["SearchResults"]);
            }
        }

        /// <summary>
        /// A file is opened by its extension: the provider listed for the type in the documents configuration reads
        /// it, and its editor factory shows it in an editor window of the framework holding the document.
        /// </summary>
        [Fact]
        public void EditorIsOpenedForAFileThroughTheProviderOfItsType()
        {
            string config = Configs.FromProgramConfig(
                "Syritia.ConsoleUI.ConsoleUIFramework, Syritia.StandardUIImpl",
                new[] { "<Syritia.Documents.DocumentProviders type=\"Syritia.Documents.DocumentProviderConfiguration, Syritia.ObjectStore\"><DocumentProvider><Provider>TestDocumentEditor</Provider><DocumentTypes>dat SRC</DocumentTypes></DocumentProvider></Syritia.Documents.DocumentProviders>" },
                "UIFramework.Tests.TestDocumentEditor, UIFramework.Tests");
            string file = Path.Combine(Path.GetDirectoryName(config), "robot.src");
            File.WriteAllText(file, "DEF robot()");
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(Path.GetDirectoryName(config), "user.config")) { UserInteractive = false })
            {
                framework.Init();
                var ui = framework.GetService<IUIFramework2>();

                IEditorFrame2 frame = ui.OpenEditor(Path.GetExtension(file), new Uri(file), false);

                Assert.Equal("DEF robot()", Assert.IsType<TextBox>(frame.Control).Text);
                Assert.Equal("SRC", frame.DocumentType);
                Assert.True(frame.Document.ReadOnly);
                Assert.Contains(frame, ui.Editors);
                Assert.Throws<InvalidOperationException>(() => ui.OpenEditor(".txt", new Uri(file), false));
            }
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
                Console.SetIn(new StringReader("Yes\n\nn\nfoo\n"));
                Assert.Equal(MessageBoxResult.Yes, box.Show("Overwrite?", "Project", MessageBoxButton.YesNoCancel, MessageBoxImage.Question));
                Assert.Equal(MessageBoxResult.Cancel, box.Show("Overwrite?", "Project", MessageBoxButton.YesNoCancel));
                Assert.Equal(MessageBoxResult.No, box.Show("Overwrite?", "Project", MessageBoxButton.YesNoCancel));
                Assert.Equal(MessageBoxResult.No, box.Show("Continue?", null, MessageBoxButton.YesNo));
                Assert.Equal(MessageBoxResult.Cancel, box.Show("Continue?", null, MessageBoxButton.OKCancel));
                Assert.Equal(MessageBoxResult.OK, box.Show("Done", "Project"));
            }
            finally
            {
                Console.SetOut(previousOut);
                Console.SetIn(previousIn);
            }

            Assert.StartsWith("Project: Overwrite?" + Environment.NewLine + "[Y]es/[N]o/[C]ancel? ", output.ToString());
            Assert.EndsWith("Project: Done" + Environment.NewLine, output.ToString());
        }
    }
}
