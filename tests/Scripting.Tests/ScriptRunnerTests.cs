using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Landalia.WorkVisual.Scripting;
using Xunit;

namespace Scripting.Tests
{
    /// <summary>
    /// wvsr's commands run through ScriptRunnerComponent in the component framework of the runner's shipped
    /// configuration with the console user interface (ScriptRunnerHost, started as a process).
    /// </summary>
    public class ScriptRunnerTests
    {
        /// <summary>
        /// Update: each #r of a script naming the scripting API assembly is pointed at the installed one; a
        /// reference no extension knows is left as it is.
        /// </summary>
        [Fact]
        public void UpdatePointsTheScriptingReferenceOfEachScriptAtTheInstalledAssembly()
        {
            string directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wvsr-" + Guid.NewGuid().ToString("N"))).FullName;
            string script = Path.Combine(directory, "main.csx");
            File.WriteAllText(script, "#r \"/old/lib/Landalia.WorkVisual.Scripting.dll\"\n#r \"/old/lib/Other.dll\"\nreturn 0;\n");

            string output = Run("Update Directory=\"" + directory + "\"", out int exitCode);

            string[] lines = File.ReadAllLines(script);
            Assert.Equal("#r \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Landalia.WorkVisual.Scripting.dll") + "\"", lines[0]);
            Assert.Equal("#r \"/old/lib/Other.dll\"", lines[1]);
            Assert.Contains("[Skipped]", output);
            Assert.Equal(ScriptExecutorReturnCodes.ExecutionSuccessful, exitCode);
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// Add: the extension configured in wvsr.exe.config (ToolsAndBases, "toolBase") is referenced (#r) and imported
        /// in scriptrunner.csx and imported in the script named.
        /// </summary>
        [Fact]
        public void AddReferencesAConfiguredExtensionInTheScripts()
        {
            string directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wvsr-" + Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(directory, "scriptrunner.csx"), "using System;\n");
            File.WriteAllText(Path.Combine(directory, "main.csx"), "using System;\nreturn 0;\n");
            File.WriteAllText(Path.Combine(directory, "other.csx"), "return 0;\n");

            Run("Add Name=toolBase FileName=main Directory=\"" + directory + "\"", out int exitCode);

            string assembly = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Landalia.WorkVisual.Scripting.ToolsAndBases.dll");
            string[] runner = File.ReadAllLines(Path.Combine(directory, "scriptrunner.csx"));
            Assert.Contains("#r \"" + assembly + "\"", runner);
            Assert.Contains("using Landalia.WorkVisual.Scripting.ToolsAndBases;", runner);
            string[] main = File.ReadAllLines(Path.Combine(directory, "main.csx"));
            Assert.Contains("using Landalia.WorkVisual.Scripting.ToolsAndBases;", main);
            Assert.DoesNotContain(main, l => l.StartsWith("#r"));
            Assert.Equal("return 0;\n", File.ReadAllText(Path.Combine(directory, "other.csx")));
            Assert.Equal(ScriptExecutorReturnCodes.ExecutionSuccessful, exitCode);
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// Add of an extension name nobody configured is a parameter error.
        /// </summary>
        [Fact]
        public void AddOfAnUnknownExtensionIsAParameterError()
        {
            string output = Run("Add Name=nosuch Directory=\"" + Path.GetTempPath() + "\"", out int exitCode);

            Assert.Contains("An extension with the name nosuch could not be found.", output);
            Assert.Equal(ScriptExecutorReturnCodes.InvalidCommandLineParameters & 0xFF, exitCode & 0xFF);
        }

        /// <summary>
        /// Update of a directory without scripts is a parameter error.
        /// </summary>
        [Fact]
        public void UpdateOfADirectoryWithoutScriptsIsAParameterError()
        {
            string directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wvsr-" + Guid.NewGuid().ToString("N"))).FullName;

            string output = Run("Update Directory=\"" + directory + "\"", out int exitCode);

            Assert.Contains("does not contain any scripts", output);
            Assert.Equal(ScriptExecutorReturnCodes.InvalidCommandLineParameters & 0xFF, exitCode & 0xFF);
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// Info lists the scripting API and the scripting component with their versions.
        /// </summary>
        [Fact]
        public void InfoListsTheScriptingAssemblies()
        {
            string output = Run("Info", out int exitCode);

            Assert.Contains(" Landalia.WorkVisual.Scripting ", output);
            Assert.Contains(" Landalia.WorkVisual.ScriptingComponent ", output);
            Assert.Equal(0, exitCode);
        }

        /// <summary>
        /// ExecuteScript of a script the test writes: the runner finds the script and builds the script host, whose
        /// environment reads TheApplication (014, WPF members Mono cannot load); under Mono the run ends there with
        /// the unknown execution error, before the script is compiled.
        /// </summary>
        [Fact]
        public void ExecuteScriptReachesTheScriptHost()
        {
            string script = Path.Combine(Path.GetTempPath(), "wvsr-" + Guid.NewGuid().ToString("N") + ".csx");
            File.WriteAllText(script, "return Solution == null ? 1 : 0;\n");

            string output = Run("ExecuteScript ScriptPath=\"" + script + "\"", out int exitCode);

            File.Delete(script);
            if (Type.GetType("Mono.Runtime") != null)
            {
                Assert.Contains("Unknown Error during script execution.", output);
                Assert.Equal(ScriptExecutorReturnCodes.UnknownExecutionError & 0xFF, exitCode & 0xFF);
            }
            else
            {
                Assert.Equal(0, exitCode);
            }
        }

        /// <summary>
        /// Add of the "partialProject" extension configured in wvsr.exe.config (067) references the partial project
        /// API in scriptrunner.csx, so a script can call controller.ImportPartialProject (which runs through
        /// ExecuteScript, stopping under Mono at the script host, see above).
        /// </summary>
        [Fact]
        public void AddReferencesThePartialProjectApi()
        {
            string directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wvsr-" + Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(directory, "scriptrunner.csx"), "using System;\n");
            File.WriteAllText(Path.Combine(directory, "main.csx"), "return 0;\n");

            Run("Add Name=partialProject FileName=main Directory=\"" + directory + "\"", out int exitCode);

            string[] runner = File.ReadAllLines(Path.Combine(directory, "scriptrunner.csx"));
            string assembly = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Landalia.WorkVisual.Scripting.PartialProject.dll");
            Assert.Contains("#r \"" + assembly + "\"", runner);
            Assert.Contains("using Landalia.WorkVisual.Scripting.PartialProject;", runner);
            Assert.Equal(ScriptExecutorReturnCodes.ExecutionSuccessful, exitCode);
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// Init: a folder for VS Code is written from the default template (its script under the name given, loading
        /// scriptrunner.csx), scriptrunner.csx references and imports the configured extensions, and the common files
        /// (the VS Code task) are added; -show lists the templates.
        /// </summary>
        [Fact]
        public void InitWritesTheDefaultTemplateWithTheInstalledExtensions()
        {
            string directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wvsr-" + Guid.NewGuid().ToString("N"))).FullName;

            Run("Init Directory=\"" + directory + "\" FileName=check", out int exitCode);
            string templates = Run("Init -show", out int showExitCode);

            Assert.StartsWith("#load \"scriptrunner.csx\"", File.ReadAllText(Path.Combine(directory, "check.csx")));
            string[] runner = File.ReadAllLines(Path.Combine(directory, "scriptrunner.csx"));
            Assert.Contains("#r \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Landalia.WorkVisual.Scripting.ToolsAndBases.dll") + "\"", runner);
            Assert.Contains("using Landalia.WorkVisual.Scripting.ToolsAndBases;", runner);
            Assert.Contains("\"command\"", File.ReadAllText(Path.Combine(directory, ".vscode", "tasks.json")));
            Assert.Equal(ScriptExecutorReturnCodes.ExecutionSuccessful, exitCode);
            Assert.Contains(" - default", templates);
            Assert.Equal(0, showExitCode);
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// Docu: the documentation files are joined in their order into doc/documentation.md (placeholders filled in),
        /// images go to doc/images.
        /// </summary>
        [Fact]
        public void DocuWritesTheDocumentationInItsOrder()
        {
            string directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wvsr-" + Guid.NewGuid().ToString("N"))).FullName;

            Run("Docu Directory=\"" + directory + "\"", out int exitCode);

            string documentation = File.ReadAllText(Path.Combine(directory, "doc", "documentation.md"));
            Assert.True(documentation.IndexOf("# Scripting WorkVisual projects") < documentation.IndexOf("## The script runner"));
            Assert.DoesNotContain("$(wvsr", documentation);
            Assert.True(File.Exists(Path.Combine(directory, "doc", "images", "wvsr.help.png")));
            Assert.Equal(ScriptExecutorReturnCodes.ExecutionSuccessful, exitCode);
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// Register, run as wvsr.exe itself (it needs no application core) on Mono's file registry in a home folder of
        /// the test: %WVSR% is added to the user's PATH once, Register -Remove takes it out again. (Mono keeps no user
        /// environment variables on Linux, so the WVSR variable itself is not stored here.)
        /// </summary>
        [Fact]
        public void RegisterAddsTheRunnerToThePathOfTheUserOnce()
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                return; // Elsewhere the program would change the real user's PATH.
            }

            string home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wvsr-" + Guid.NewGuid().ToString("N"))).FullName;
            string values = Path.Combine(home, ".mono", "registry", "CurrentUser", "environment", "values.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(values));
            File.WriteAllText(values, "<values>\n<value name=\"PATH\" type=\"expand\">/usr/bin;/bin;</value>\n</values>\n");
            Func<string> path = () => XDocument.Load(values).Descendants("value").Single(v => (string)v.Attribute("name") == "PATH").Value;

            string output = RunProgram("Register", home);
            RunProgram("Register", home);
            string registered = path();
            RunProgram("Register -Remove", home);

            Assert.Contains("Added " + AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + " to PATH variable", output);
            Assert.Equal("/usr/bin;/bin;%WVSR%", registered);
            Assert.Equal("/usr/bin;/bin", path());
            Directory.Delete(home, true);
        }

        private static string RunProgram(string arguments, string home)
        {
            var startInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wvsr.exe") + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            startInfo.EnvironmentVariables["HOME"] = home;
            return Output(startInfo, out int exitCode);
        }

        private static string Run(string arguments, out int exitCode)
        {
            string host = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Scripting.Tests.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var startInfo = new ProcessStartInfo(mono ? "mono" : host, (mono ? "\"" + host + "\" " : string.Empty) + arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            };
            return Output(startInfo, out exitCode);
        }

        /// <summary>The program's standard output; a run that has not ended after two minutes is killed and fails.</summary>
        private static string Output(ProcessStartInfo startInfo, out int exitCode)
        {
            using (Process process = Process.Start(startInfo))
            {
                process.ErrorDataReceived += (s, e) => { };
                process.BeginErrorReadLine();
                var output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    Assert.True(false, startInfo.Arguments + " did not end within two minutes");
                }

                process.WaitForExit();
                exitCode = process.ExitCode;
                return output.Result;
            }
        }
    }
}
