using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using Syritia.Components;
using Syritia.UIFramework;
using WorkVisual.ScriptRunner;

namespace Scripting.Tests
{
    /// <summary>
    /// Runs one script runner command as wvsr does: 084's command-line mapping (ScriptRunnerArguments) gives the
    /// command, and the command's own Execute runs. Every command but Register and Help hands its work to
    /// ScriptRunnerApplicationCore, whose base ApplicationCore (014) has a field of a WPF type: Mono cannot load it
    /// (DESIGN.md), so it refuses to compile such an Execute and throws a TypeLoadException before the command's first
    /// statement. There the host goes on as the core would once its command has been mapped: the console user
    /// interface the core names, the component framework from the runner's shipped configuration (wvsr.exe.config),
    /// and, when the user interface has loaded, the IScriptExecutor member that takes the command's arguments (the
    /// interface has one per command; the command's own choice is inside its Execute, out of Mono's reach); the exit
    /// code is the member's result. The first argument names the command (as on wvsr's command line), the rest are its
    /// arguments.
    /// Under Mono the components that reach TheApplication (a WPF member) or hold WPF types are left out of the
    /// configuration: AFCore, AtomsServices and BrisaLio.
    /// </summary>
    internal static class ScriptRunnerHost
    {
        private static readonly string[] NotUnderMono = { "AFCore", "AtomsServices", "BrisaLio" };

        private static int Main(string[] args)
        {
            string config = Path.Combine(Path.GetTempPath(), "wvsr." + Guid.NewGuid().ToString("N") + ".config");
            XDocument document = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wvsr.exe.config"));
            if (Type.GetType("Mono.Runtime") != null)
            {
                document.Descendants("Component").Where(c => NotUnderMono.Contains((string)c.Attribute("Name"))).Remove();
            }

            document.Save(config);

            // NLog reads its configuration from the program's configuration file (here the host's own file is another).
            NLog.LogManager.Configuration = new NLog.Config.XmlLoggingConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wvsr.exe.config"));

            // The logging set-up of the program's Main (NLog from the configuration, -LogLevel, -LogFile).
            Type.GetType("WorkVisual.ScriptRunner.Program, wvsr", true).GetMethod("ManageLoggerSetting", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });

            var engine = new CommandLineEngine();
            var arguments = engine.Map<ScriptRunnerArguments>(args);
            var command = (ICommand)typeof(ScriptRunnerArguments).GetProperties().Select(p => p.GetValue(arguments)).FirstOrDefault(c => c is ICommand);
            try
            {
                command.Execute();
                File.Delete(config);
                return Environment.ExitCode;
            }
            catch (TypeLoadException) when (Type.GetType("Mono.Runtime") != null)
            {
                // The command's Execute names ScriptRunnerApplicationCore, which Mono cannot load.
            }

            object commandArguments = command.GetType().GetProperty("Arguments").GetValue(command);
            Func<IScriptExecutor, int> action = Action(commandArguments);

            Type uiType = Type.GetType("Syritia.ConsoleUI.ConsoleUIFramework, Syritia.StandardUIImpl", true);
            var mainForm = (Form)uiType.GetMethod("GetMainForm", BindingFlags.Static | BindingFlags.Public).Invoke(null, null);
            int result = 0;
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(Path.GetTempPath(), "Scripting.Tests.user.config")) { UserInteractive = false })
            {
                framework.Init();
                var ui = (IUIFramework2)framework.GetService(typeof(IUIFramework2));
                ui.Loaded += (s, e) =>
                {
                    try
                    {
                        result = action((IScriptExecutor)framework.GetService(typeof(IScriptExecutor)));
                    }
                    finally
                    {
                        ui.Close();
                    }
                };
                Application.Run(mainForm);
            }

            File.Delete(config);
            return result;
        }

        /// <summary>The IScriptExecutor member that takes the command's arguments.</summary>
        private static Func<IScriptExecutor, int> Action(object commandArguments)
        {
            MethodInfo method = typeof(IScriptExecutor).GetMethods().First(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == commandArguments.GetType());
            return executor => (int)method.Invoke(executor, new[] { commandArguments });
        }
    }
}
