using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Syritia.Components;

// The test classes share static stores (command provider, component framework): they run one after the other.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ProjectGenerator.Tests
{
    /// <summary>
    /// Starts the console program as the application core does once it has parsed its arguments (the core itself
    /// cannot load under Mono): the main form of the user interface the program names, the component framework
    /// from the program's shipped configuration, the message loop; the exit code is the one the program's Main
    /// returns. The program's component reads the arguments from this process's command line.
    /// </summary>
    internal static class ConsoleHost
    {
        private static int Main()
        {
            string config = ShippedConfiguration.Write(Path.Combine(Path.GetTempPath(), "ProjectGeneratorConsole." + Guid.NewGuid().ToString("N") + ".config"));
            Type uiType = Type.GetType("Syritia.ConsoleUI.ConsoleUIFramework, Syritia.StandardUIImpl", true);
            var mainForm = (Form)uiType.GetMethod("GetMainForm", BindingFlags.Static | BindingFlags.Public).Invoke(null, null);
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(Path.GetTempPath(), "ProjectGenerator.Tests.user.config")) { UserInteractive = false })
            {
                framework.Init();
                Application.Run(mainForm);
            }

            File.Delete(config);

            Type program = Type.GetType("BelneVel.ProjectGenerator.Program, ProjectGeneratorConsole", true);
            return (int)program.GetProperty("ReturnValue", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null, null);
        }
    }
}
