/*
 * Hosts the script runner's command-line actions in one component. These actions run a C# script
 * file, set up a script directory from templates, add or refresh extension imports in .csx files,
 * write documentation, install or remove kop packages, print assembly versions and start an
 * interactive loop. Each public command method checks its arguments and gets the scripting
 * services it needs through lazily cached properties backed by GetService. It then does its work
 * and returns through EndProgram, which prints a non-success code and may wait for a key once per
 * instance. The component is also its own service provider: it answers IScriptExecutor with itself
 * and IMessageLogs2 with a DummyMessageLogs that sends message-log calls to the logger.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Syritia.Components;
using Syritia.UIFramework;
using ConsoLovers.ConsoleToolkit.Core;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.Common;
using Landalia.WorkVisual.Scripting.Documentation;
using Landalia.WorkVisual.Scripting.Templates;
using WorkVisual.ScriptRunner.Commands.Add;
using WorkVisual.ScriptRunner.Commands.Docu;
using WorkVisual.ScriptRunner.Commands.ExecuteScript;
using WorkVisual.ScriptRunner.Commands.Info;
using WorkVisual.ScriptRunner.Commands.Init;
using WorkVisual.ScriptRunner.Commands.Interactive;
using WorkVisual.ScriptRunner.Commands.KopManager;
using WorkVisual.ScriptRunner.Commands.Update;
using ILogger = Landalia.Logging.ILogger;

namespace WorkVisual.ScriptRunner
{
    /// <summary>
    /// Every command method returns a ScriptExecutorReturnCodes value, so the caller can use it as
    /// the process exit code.
    /// </summary>
    public class ScriptRunnerComponent : SyritiaComponent, IScriptExecutor, IServiceProvider
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<ScriptRunnerComponent>();

        /// <summary>
        /// The four service fields back the lazy properties below GetService and stay null until
        /// the matching property is first read.
        /// </summary>
        private IScriptingDocumentationManager documentationManager;

        /// <summary>
        /// Set by the first EndProgram call, so later EndProgram calls on this instance skip the
        /// key prompt.
        /// </summary>
        private bool exiting;

        private IScriptingExtensionManager extensionManager;

        /// <summary>
        /// Filled on the first IMessageLogs2 request in GetService and reused after that.
        /// </summary>
        private IMessageLogs2 messageLogs;

        private IScriptExecutionService scriptExecutionService;

        private IScriptingTemplateManager templateManager;

        /// <summary>
        /// Runs one script file and returns the engine's result code. A missing execution service
        /// or a missing script file ends early with an error code.
        /// </summary>
        public int ExecuteScript(ExecuteScriptArguments arguments)
        {
            if (ScriptExecutionService == null)
            {
                logger.Error("The ScriptExecutionService could not be found.");
                return EndProgram(ScriptExecutorReturnCodes.UnknownExecutionError, arguments.WaitForKey);
            }

            // GetFullPath resolves against the current directory before the WorkingDirectory scope
            // is entered. A relative script path is therefore taken from where the runner was
            // started, not from ScriptWorkingDirectory.
            string scriptPath = Path.GetFullPath(arguments.ScriptPath);
            if (!File.Exists(scriptPath))
            {
                logger.Error("The script file " + scriptPath + " could not be found.");
                return EndProgram(ScriptExecutorReturnCodes.InvalidCommandLineParameters, arguments.WaitForKey);
            }

            // With Upgrade set, the "upgrade" template is written into the script's own folder
            // with Override on, and this happens before the script text is read.
            if (arguments.Upgrade)
            {
                IScriptingTemplate upgradeTemplate = TemplateManager.GetTemplate("upgrade");
                var args = new InitArguments
                {
                    Directory = Path.GetDirectoryName(scriptPath),
                    Override = true,
                    Template = "upgrade"
                };

                var previousUpdateTemplateProcessor = new TemplateProcessor(args, ExtensionManager);
                previousUpdateTemplateProcessor.Process(upgradeTemplate);
                logger.Info("Initializing was successfully finished.");
            }

            string script = File.ReadAllText(scriptPath);
            var scriptExecutionOptions = new ScriptExecutionOptions(scriptPath, UnhandledArguments.Instance, arguments.ScriptMode);

            // The script runs inside the WorkingDirectory scope, and EndProgram, including any key
            // wait, runs before that scope is disposed.
            using (new WorkingDirectory(arguments.ScriptWorkingDirectory))
            {
                int resultCode = ScriptExecutionService.Execute(script, scriptExecutionOptions);

                return EndProgram(resultCode, arguments.WaitForKey);
            }
        }

        /// <summary>
        /// Applies a named template to a directory and can add the documentation files as well.
        /// With Show set, it only lists the templates.
        /// </summary>
        public int InitScriptDirectory(InitArguments arguments)
        {
            if (arguments.Show)
            {
                return EndProgram(ShowTemplates(), arguments.WaitForKey);
            }

            // A null Template is shown as "default" only in the log; GetTemplate still receives
            // the raw value, null included.
            logger.Info("Initializing directory: " + arguments.Directory + " with template '" + (arguments.Template ?? "default") + "'.");
            IScriptingTemplate template = TemplateManager.GetTemplate(arguments.Template);

            var templateProcessor = new TemplateProcessor(arguments, ExtensionManager);
            templateProcessor.Process(template);

            logger.Info("Initializing was successfully finished.");

            // Documentation goes through the same processor, so it lands in the same directory
            // under the same Override setting as the template files.
            if (arguments.IncludeDocumentation)
            {
                IEnumerable<IDocumentationFile> documentation = DocumentationManager.GetDocumentation();
                templateProcessor.Process(documentation);
                logger.Info("Successfully added documentation files.");
            }

            return EndProgram(ScriptExecutorReturnCodes.ExecutionSuccessful, arguments.WaitForKey);
        }

        /// <summary>
        /// Adds the imports of one extension, or of all of them, to the .csx scripts in an existing
        /// directory. With Show set, it only lists the extension names.
        /// </summary>
        public int AddExtensions(AddArguments arguments)
        {
            if (arguments.Show)
            {
                ShowExtensionNames();
                return EndProgram(ScriptExecutorReturnCodes.ExecutionSuccessful, arguments.WaitForKey);
            }

            var directory = new DirectoryInfo(arguments.Directory);
            if (!directory.Exists)
            {
                logger.Error("The specified directory " + arguments.Directory + " does not exist.");
                return EndProgram(ScriptExecutorReturnCodes.InvalidCommandLineParameters, arguments.WaitForKey);
            }

            // "all" in any letter case selects every import. Any other name is matched
            // case-insensitively, so "Logging" finds an extension named "logging".
            IImportDescription[] importDescriptions = GetImportDescriptions(arguments.ExtensionName);
            if (importDescriptions == null || importDescriptions.Length == 0)
            {
                logger.Error("An extension with the name " + arguments.ExtensionName + " could not be found.");
                return EndProgram(ScriptExecutorReturnCodes.InvalidCommandLineParameters, arguments.WaitForKey);
            }

            int resultCode = AddExtensionInternal(directory, importDescriptions, arguments.FileName);

            return EndProgram(resultCode, arguments.WaitForKey);
        }

        /// <summary>
        /// Returns 0 directly instead of going through EndProgram, so callers such as
        /// InitScriptDirectory wrap the result in EndProgram themselves.
        /// </summary>
        public int ShowTemplates()
        {
            logger.Info("Available templates");
            foreach (IScriptingTemplate template in TemplateManager.GetTemplates())
            {
                logger.Info(" - " + template.Name);
            }

            return 0;
        }

        /// <summary>
        /// Writes the documentation files into a directory through a TemplateProcessor. It fails
        /// early if no documentation manager is registered.
        /// </summary>
        public int GenerateDocumentation(DocuArguments arguments)
        {
            if (DocumentationManager == null)
            {
                logger.Error("IScriptingDocumentationManager service could not be found");
                return EndProgram(ScriptExecutorReturnCodes.UnknownExecutionError, arguments.WaitForKey);
            }

            logger.Info("Generating documentation into directory " + arguments.Directory);
            // Only Directory, Code and Override are copied into the InitArguments; no template
            // name is set here.
            var templateProcessor = new TemplateProcessor(
                new InitArguments
                {
                    Directory = arguments.Directory,
                    Code = arguments.Code,
                    Override = arguments.Override
                },
                ExtensionManager);

            IEnumerable<IDocumentationFile> documentation = DocumentationManager.GetDocumentation();
            templateProcessor.Process(documentation);

            if (arguments.ApiDocumentation)
            {
                GeneratedApiDocumentation();
            }

            logger.Info("Generating documentation was successfully finished.");

            return EndProgram(ScriptExecutorReturnCodes.ExecutionSuccessful, arguments.WaitForKey);
        }

        /// <summary>
        /// Refreshes the imports in every .csx file of an existing directory and rewrites the
        /// command path in the first tasks.json found below it.
        /// </summary>
        public int UpdateExtensions(UpdateArguments arguments)
        {
            var directory = new DirectoryInfo(arguments.Directory);
            if (!directory.Exists)
            {
                logger.Error("The specified directory " + arguments.Directory + " does not exist.");
                return EndProgram(ScriptExecutorReturnCodes.InvalidCommandLineParameters, arguments.WaitForKey);
            }

            IImportDescription[] importDescriptions = GetUpdateImportDescriptions();
            if (importDescriptions == null || importDescriptions.Length == 0)
            {
                logger.Info("No extensions to update could be found");
                return EndProgram(ScriptExecutorReturnCodes.ExecutionSuccessful, arguments.WaitForKey);
            }

            int resultCode = UpdateExtensionInternal(directory, importDescriptions);
            return EndProgram(resultCode, arguments.WaitForKey);
        }

        /// <summary>
        /// Installs or uninstalls kop packages, but never both in one call. Whitespace-only
        /// arguments count as not given.
        /// </summary>
        public int InstallKops(InstallKopArguments arguments)
        {
            bool removeKops = !string.IsNullOrWhiteSpace(arguments.UninstallKops);
            bool installKops = !string.IsNullOrWhiteSpace(arguments.KopInstallPaths);

            // For example, KopInstallPaths "a.kop" together with UninstallKops "b" ends with
            // InvalidCommandLineParameters before anything is built.
            if (removeKops && installKops)
            {
                logger.Error("Arguments to install and uninstall LANDALIA Option Packages cannot be combined.");
                return EndProgram(ScriptExecutorReturnCodes.InvalidCommandLineParameters, arguments.WaitForKey);
            }

            // The UI framework is fetched through this component's GetService, which passes the
            // request on to the base provider.
            var uiFramework = (IUIFramework2)GetService(typeof(IUIFramework2));
            IContext context = uiFramework.GetContext(KopManagementActions.ContextName);

            logger.Info(string.Empty);
            KopManagementActions kopManagementActions = CreateKopManagementActions(arguments);
            // The actions object is handed to the named UI context first, and Success is read only
            // after that assignment.
            context.Value = kopManagementActions;
            logger.Info(string.Empty);
            if (!kopManagementActions.Success)
            {
                logger.Error("Operation was not successful.");
                return EndProgram(ScriptExecutorReturnCodes.UnknownExecutionError, arguments.WaitForKey);
            }

            return EndProgram(ScriptExecutorReturnCodes.ExecutionSuccessful, arguments.WaitForKey);
        }

        /// <summary>
        /// Builds the KopManagementActions from the arguments; only the lists that were actually
        /// given are filled.
        /// </summary>
        private KopManagementActions CreateKopManagementActions(InstallKopArguments arguments)
        {
            bool removeKops = !string.IsNullOrWhiteSpace(arguments.UninstallKops);
            bool installKops = !string.IsNullOrWhiteSpace(arguments.KopInstallPaths);

            var kopManagementActions = new KopManagementActions(new LoggerAdapter(logger));
            if (installKops)
            {
                List<string> kopPaths;
                // An existing directory yields its top-level *.kop files. Otherwise the text is a
                // semicolon list: for "a.kop;;missing.kop", the empty entry is dropped, the
                // missing file is filtered out, and only the full path of a.kop is kept.
                if (Directory.Exists(arguments.KopInstallPaths))
                {
                    kopPaths = Directory.GetFiles(arguments.KopInstallPaths, "*.kop").ToList();
                }
                else
                {
                    kopPaths = arguments.KopInstallPaths.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                        .Where(kopFile => File.Exists(kopFile)).Select(fileName => Path.GetFullPath(fileName))
                        .ToList();
                }

                // With no package found, KopPathsToInstall is left as the constructor set it and
                // only a message is logged.
                if (!kopPaths.Any())
                {
                    logger.Info("No option package (*.kop) found. Nothing to install.");
                }
                else
                {
                    kopManagementActions.KopPathsToInstall = kopPaths;
                }
            }

            if (removeKops)
            {
                // Entries are not checked for existence. Input such as ";;" is not whitespace, yet
                // it splits into an empty list and produces the message below.
                kopManagementActions.KopsPathsToUninstall =
                    arguments.UninstallKops.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                if (!kopManagementActions.KopsPathsToUninstall.Any())
                {
                    logger.Info("No option package specified to uninstall.");
                }
            }

            kopManagementActions.Show = arguments.ShowKops;
            return kopManagementActions;
        }

        /// <summary>
        /// Prints the entry assembly, the scripting assemblies and every extension assembly, either
        /// as a name/version table or in detail with paths.
        /// </summary>
        public int PrintInfo(InfoArguments arguments)
        {
            logger.Info(string.Empty);
            var assemblyInfoList = new AssemblyInfoList(GetImplementationAssembly());

            foreach (Assembly extensionAssembly in ExtensionManager.GetExtensionAssemblies())
            {
                assemblyInfoList.Add(extensionAssembly);
            }

            if (arguments.Detailed)
            {
                // The detailed separators are LongestPath dashes wide, so they span the longest
                // assembly path.
                logger.Info(string.Empty.PadRight(assemblyInfoList.LongestPath, '-'));
                foreach (AssemblyInfo assembly in assemblyInfoList)
                {
                    logger.Info(string.Empty);
                    logger.Info("Assembly:   " + assembly.Name);
                    logger.Info($"Version:    {assembly.Version}");
                    logger.Info("Loaction:   " + assembly.Path);
                    logger.Info("------------" + string.Empty.PadRight(assemblyInfoList.LongestPath, '-'));
                }
            }
            else
            {
                // The name column is LongestName + 4 wide; with a longest name of 20 characters,
                // every name is padded to 24 before its version.
                logger.Info(" Name".PadRight(assemblyInfoList.LongestName + 4, ' ') + "  Version");
                logger.Info(" ----".PadRight(assemblyInfoList.LongestName + 4, '-') + "---------");
                foreach (AssemblyInfo assembly in assemblyInfoList)
                {
                    logger.Info($" {assembly.Name.PadRight(assemblyInfoList.LongestName + 4, ' ')} {assembly.Version}");
                }

                logger.Info(string.Empty);
                logger.Info(" To get more details use the -all option");
            }

            logger.Info(string.Empty);

            return EndProgram(ScriptExecutorReturnCodes.ExecutionSuccessful, arguments.WaitForKey);
        }

        /// <summary>
        /// Lazily yields the entry assembly, then the assembly that defines IScriptingObject, then
        /// any loaded assembly whose simple name equals one of the two names below.
        /// </summary>
        private IEnumerable<Assembly> GetImplementationAssembly()
        {
            yield return Assembly.GetEntryAssembly();
            yield return typeof(IScriptingObject).Assembly;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                string assemblyName = assembly.GetName().Name;
                if (assemblyName == "Landalia.WorkVisual.ScriptingComponent" || assemblyName == "Landalia.WorkVisual.Scripting.Interactive")
                {
                    yield return assembly;
                }
            }
        }

        /// <summary>
        /// Starts an interactive script loop on the console and returns once that loop ends.
        /// </summary>
        public int StartInteractive(InteractiveArguments arguments)
        {
            if (ScriptExecutionService == null)
            {
                logger.Error("The ScriptExecutionService could not be found.");
                return EndProgram(ScriptExecutorReturnCodes.UnknownExecutionError, false);
            }

            // Interactive mode has no script file, so the path is null and the mode is fixed to
            // Normal.
            var scriptExecutionOptions =
                new ScriptExecutionOptions(null, UnhandledArguments.Instance, ScriptMode.Normal);

            using (new WorkingDirectory(arguments.ScriptWorkingDirectory))
            {
                var scriptRunner = new ScriptInteractiveRunner(
                    ScriptExecutionService.CreateEngine(scriptExecutionOptions),
                    new ConsoleProxy());
                scriptRunner.StartInteractiveLoop();
            }

            // Interactive runs never wait for a key, so false is passed regardless of the
            // arguments.
            return EndProgram(ScriptExecutorReturnCodes.ExecutionSuccessful, false);
        }

        /// <summary>
        /// Hides the base GetService and answers two service types locally before passing any other
        /// type to the base provider.
        /// </summary>
        public new object GetService(Type serviceType)
        {
            if (serviceType == typeof(IMessageLogs2))
            {
                return messageLogs ?? (messageLogs = new DummyMessageLogs(CommonResourceService));
            }

            if (serviceType == typeof(IScriptExecutor))
            {
                return this;
            }

            return base.GetService(serviceType);
        }

        /// <summary>
        /// The cached value is stored only when the lookup is non-null, so a missing service is
        /// looked up again on every read. A result of another type makes the direct cast throw
        /// InvalidCastException.
        /// </summary>
        public IScriptingDocumentationManager DocumentationManager =>
            documentationManager ?? (documentationManager =
                (IScriptingDocumentationManager)GetService(typeof(IScriptingDocumentationManager)));

        public IScriptingExtensionManager ExtensionManager =>
            extensionManager ?? (extensionManager =
                (IScriptingExtensionManager)GetService(typeof(IScriptingExtensionManager)));

        /// <summary>
        /// Uses "as", so a missing service or one of the wrong type gives null, which ExecuteScript
        /// and StartInteractive check for.
        /// </summary>
        public IScriptExecutionService ScriptExecutionService =>
            scriptExecutionService ?? (scriptExecutionService =
                GetService(typeof(IScriptExecutionService)) as IScriptExecutionService);

        public IScriptingTemplateManager TemplateManager =>
            templateManager ?? (templateManager =
                (IScriptingTemplateManager)GetService(typeof(IScriptingTemplateManager)));

        /// <summary>
        /// Subscribes to the framework's StartupCompleted event, whose handler only writes a trace
        /// line.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            ComponentFramework.StartupCompleted += ComponentFrameworkStartupCompleted;
        }

        /// <summary>
        /// Checks each candidate in list order against the exact file name, then the name without
        /// extension, then the full path, all case-insensitively. For example, "setup" matches
        /// Setup.csx, and the first candidate that matches any of the three wins.
        /// </summary>
        private static FileInfo FindSpecifiedFile(IList<FileInfo> candidates, string fileName)
        {
            foreach (FileInfo fileCandidate in candidates)
            {
                // Script Name Match
                if (string.Equals(fileCandidate.Name, fileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return fileCandidate;
                }

                // Script Name Match without Extension
                if (string.Equals(
                    Path.GetFileNameWithoutExtension(fileCandidate.Name),
                    fileName,
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    return fileCandidate;
                }

                // Full Name Match
                if (string.Equals(fileCandidate.FullName, fileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return fileCandidate;
                }
            }

            return null;
        }

        /// <summary>
        /// Applies one import description: first to scriptrunner.csx if present, then to at most
        /// one other .csx file. It returns true on every path.
        /// </summary>
        private bool AddExtension(IImportDescription importDescription, string fileName, IList<FileInfo> fileInfos)
        {
            var fileManipulator = new FileManipulator(new[] { importDescription });
            var workingList = fileInfos.ToList();

            // The scriptrunner.csx match ignores case, and that file is taken out of the working
            // list so it cannot be picked again below.
            FileInfo firstFile = workingList.FirstOrDefault(
                x => string.Equals(x.Name, "scriptrunner.csx", StringComparison.InvariantCultureIgnoreCase));
            if (firstFile != null)
            {
                fileManipulator.Add(firstFile, true, true);
                workingList.Remove(firstFile);
            }

            if (workingList.Count == 0)
            {
                logger.Debug("No more files were found.");
                return true;
            }

            // A null fileName picks the only remaining file. An empty string does not, and falls
            // through to the message below even when only one file is left.
            if (fileName == null && workingList.Count == 1)
            {
                fileManipulator.Add(workingList[0], false, true);
                return true;
            }

            if (string.IsNullOrEmpty(fileName))
            {
                logger.Info("Specify a file name to add an extension to one of the other files than the scriptrunner.csx.");
                return true;
            }

            // With several files left and a name given, at most one file gets the import; a name
            // with no match only logs a warning.
            FileInfo selectedFile = FindSpecifiedFile(workingList, fileName);
            if (selectedFile != null)
            {
                fileManipulator.Add(selectedFile, false, true);
            }
            else
            {
                logger.Warn($"The specified file '{fileName}' could not be found.");
            }

            return true;
        }

        /// <summary>
        /// Applies each import description on its own, with a fresh FileManipulator over the same
        /// .csx list. A directory with no .csx files is an error.
        /// </summary>
        private int AddExtensionInternal(DirectoryInfo directory, IImportDescription[] importDescriptions, string fileName)
        {
            var fileInfoList = directory.GetFiles("*.csx").ToList();
            if (fileInfoList.Count == 0)
            {
                logger.Error($"The specified directory {directory} does not contain any scripts.");
                return ScriptExecutorReturnCodes.InvalidCommandLineParameters;
            }

            int resultCode = ScriptExecutorReturnCodes.ExecutionSuccessful;
            foreach (IImportDescription importDescription in importDescriptions)
            {
                if (!AddExtension(importDescription, fileName, fileInfoList))
                {
                    resultCode = ScriptExecutorReturnCodes.InvalidCommandLineParameters;
                }
            }

            return resultCode;
        }

        private void ComponentFrameworkStartupCompleted(object sender, EventArgs e)
        {
            logger.Trace("Component framework startup completed");
        }

        /// <summary>
        /// Funnels every command's return. Any non-success code is printed on every call, but the
        /// key prompt appears only on the first call for this instance.
        /// </summary>
        private int EndProgram(int exitCode, bool waitForKey)
        {
            if (exitCode != ScriptExecutorReturnCodes.ExecutionSuccessful)
            {
                Console.WriteLine("Exiting with error code {0}.", exitCode);
            }

            if (exiting)
            {
                return exitCode;
            }

            exiting = true;

            // The prompt runs only when the caller asks for it and exiting was not already set.
            if (waitForKey)
            {
                Console.OpenStandardInput();
                Console.WriteLine("Press any key ...");
                Console.ReadKey();
            }

            return exitCode;
        }

        private void GeneratedApiDocumentation()
        {
            logger.Warn("Not implemented yet");
        }

        /// <summary>
        /// Resolves the import descriptions for an extension name, returning an empty array when
        /// nothing matches.
        /// </summary>
        private IImportDescription[] GetImportDescriptions(string extensionName)
        {
            if (string.Equals(extensionName, "all", StringComparison.InvariantCultureIgnoreCase))
            {
                return ExtensionManager.GetImports().ToArray();
            }

            return ExtensionManager.GetImports().Where(x => string.Equals(
                x.ExtensionName,
                extensionName,
                StringComparison.InvariantCultureIgnoreCase)).ToArray();
        }

        /// <summary>
        /// Returns all extension imports plus two extra descriptions, "logging" and "scripting",
        /// which reference the loaded logging and scripting assemblies by file location.
        /// </summary>
        private IImportDescription[] GetUpdateImportDescriptions()
        {
            var loggingImport = new ImportDescription("logging");
            loggingImport.AddAssembly(typeof(ILogger).Assembly.Location);

            var scriptingImport = new ImportDescription("scripting");
            scriptingImport.AddAssembly(typeof(IScriptingObject).Assembly.Location);

            return ExtensionManager.GetImports().Concat(new IImportDescription[] { loggingImport, scriptingImport }).ToArray();
        }

        /// <summary>
        /// Prints each named extension with its assembly references (r#) and namespaces (using) in
        /// grey. Imports without an ExtensionName are left out.
        /// </summary>
        private void ShowExtensionNames()
        {
            var console = new ConsoleProxy();
            console.WriteLine();
            console.WriteLine("Available extension names", ConsoleColor.White);
            console.WriteLine();
            foreach (IImportDescription import in ExtensionManager.GetImports().Where(x => !string.IsNullOrEmpty(x.ExtensionName)))
            {
                console.WriteLine("- " + import.ExtensionName, ConsoleColor.White);
                foreach (string assembly in import.Assemblies)
                {
                    console.WriteLine("     r# " + assembly, ConsoleColor.DarkGray);
                }

                foreach (string nameSpace in import.Namespaces)
                {
                    console.WriteLine("     using " + nameSpace, ConsoleColor.DarkGray);
                }
            }

            // The "all" entry lists the references of every named import first, then all of their
            // namespaces, as two separate passes.
            console.WriteLine("- all", ConsoleColor.White);
            foreach (IImportDescription import in ExtensionManager.GetImports().Where(x => !string.IsNullOrEmpty(x.ExtensionName)))
            {
                foreach (string assembly in import.Assemblies)
                {
                    console.WriteLine("     r# " + assembly, ConsoleColor.DarkGray);
                }
            }

            foreach (IImportDescription import in ExtensionManager.GetImports().Where(x => !string.IsNullOrEmpty(x.ExtensionName)))
            {
                foreach (string nameSpace in import.Namespaces)
                {
                    console.WriteLine("     using " + nameSpace, ConsoleColor.DarkGray);
                }
            }
        }

        /// <summary>
        /// Updates every .csx file with the full import list, then rewrites tasks.json. It fails
        /// only when the directory has no .csx files.
        /// </summary>
        private int UpdateExtensionInternal(DirectoryInfo directory, IImportDescription[] importDescriptions)
        {
            var fileInfoList = directory.GetFiles("*.csx").ToList();
            if (fileInfoList.Count == 0)
            {
                logger.Error($"The specified directory {directory} does not contain any scripts.");
                return ScriptExecutorReturnCodes.InvalidCommandLineParameters;
            }

            foreach (FileInfo fileInfo in fileInfoList)
            {
                UpdateExtensionsInternal(fileInfo, importDescriptions);
            }

            // Only the first tasks.json found anywhere below the directory is rewritten; if there
            // is none, null is passed and nothing changes.
            UpdateTaskJson(directory.GetFiles("tasks.json", SearchOption.AllDirectories).FirstOrDefault());

            return ScriptExecutorReturnCodes.ExecutionSuccessful;
        }

        /// <summary>
        /// Points each "command" entry in the given tasks.json at the running entry assembly and
        /// writes the file back in place.
        /// </summary>
        private void UpdateTaskJson(FileInfo taskJson)
        {
            // Matches a "command" key with optional whitespace around the colon. It captures from
            // the opening quote of the value to the last quote on that line, because "." does not
            // cross line breaks.
            var nameRegex = new System.Text.RegularExpressions.Regex("\"command\"\\s*:\\s*(?<path>\".*\")", System.Text.RegularExpressions.RegexOptions.CultureInvariant | System.Text.RegularExpressions.RegexOptions.Compiled);

            if (taskJson == null)
            {
                return;
            }

            string content;
            using (StreamReader taskStream = taskJson.OpenText())
            {
                content = taskStream.ReadToEnd();
            }

            // Backslashes become forward slashes before the path is put into the JSON string.
            string entryAssemblyLocation = Assembly.GetEntryAssembly().Location.Replace("\\", "/");
            // Replace rewrites every matching "command" entry in the file, not just the first one.
            content = nameRegex.Replace(content, $"\"command\": \"{entryAssemblyLocation}\"");

            File.WriteAllText(taskJson.FullName, content);
        }

        /// <summary>
        /// Uses a new FileManipulator per file, built from the same import array.
        /// </summary>
        private void UpdateExtensionsInternal(FileInfo fileInfo, IImportDescription[] importDescriptions)
        {
            var fileManipulator = new FileManipulator(importDescriptions);
            fileManipulator.Update(fileInfo);
        }
    }

    /// <summary>
    /// An IMessageLogs2 that writes messages to the logger; clearing and showing logs do nothing.
    /// </summary>
    public class DummyMessageLogs : IMessageLogs2
    {
        private readonly ICommonResourceService2 commonResourceService;

        private readonly ILogger logger = LoggerFactory.GetLogger<DummyMessageLogs>();

        public DummyMessageLogs(ICommonResourceService2 commonResourceService)
        {
            this.commonResourceService = commonResourceService;
        }

        public void ClearMessageLog(string category)
        {
        }

        /// <summary>
        /// Returns a new SimpleMessageLog on each call, whatever the category.
        /// </summary>
        public IMessageLog2 GetMessageLog(string category)
        {
            return new SimpleMessageLog(logger, commonResourceService);
        }

        public void Show()
        {
        }

        public void Show(string category)
        {
        }

        /// <summary>
        /// Every overload ends in the private FormattedMessage(text, severity). Overloads without a
        /// severity use Note.
        /// </summary>
        private class SimpleMessageLog : IMessageLog2
        {
            private readonly ILogger logger;

            private readonly ICommonResourceService2 resourceService;

            public SimpleMessageLog(ILogger logger, ICommonResourceService2 resourceService)
            {
                this.logger = logger;
                this.resourceService = resourceService;
            }

            /// <summary>
            /// Calling the private overload with Note avoids recursing into this params overload.
            /// </summary>
            public void FormattedMessage(string messageText, params object[] parameters)
            {
                FormattedMessage(messageText, MessageSeverity.Note);
            }

            public void FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters)
            {
                FormattedMessage(messageText, severity);
            }

            /// <summary>
            /// FatalError and Error map to Error, Critical to Fatal, Verbose to Debug, and
            /// Attention and Warning to Warn. Note, Question and any other value are logged as
            /// Info.
            /// </summary>
            private void FormattedMessage(string messageText, MessageSeverity severity)
            {
                switch (severity)
                {
                    case MessageSeverity.FatalError:
                        logger.Error(messageText);
                        break;

                    case MessageSeverity.Verbose:
                        logger.Debug(messageText);
                        break;

                    case MessageSeverity.Critical:
                        logger.Fatal(messageText);
                        break;

                    case MessageSeverity.Question:
                        logger.Info(messageText);
                        break;

                    case MessageSeverity.Error:
                        logger.Error(messageText);
                        break;

                    case MessageSeverity.Note:
                        logger.Info(messageText);
                        break;

                    case MessageSeverity.Attention:
                    case MessageSeverity.Warning:
                        logger.Warn(messageText);
                        break;

                    default:
                        logger.Info(messageText);
                        break;
                }
            }

            public void FormattedMessage(
                string messageText,
                object tag,
                Uri jumpUri,
                Uri helpUri,
                MessageSeverity severity,
                params object[] parameters)
            {
                FormattedMessage(messageText, severity);
            }

            public void LocalizableMessage(string resourceIdentifier, params object[] parameters)
            {
                // The resource text is looked up first. The one-argument call binds to the params
                // overload, so the message is logged at Note.
                string message = resourceService.GetString(resourceIdentifier);
                FormattedMessage(message);
            }

            public void LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters)
            {
                string message = resourceService.GetString(resourceIdentifier);
                FormattedMessage(message, severity);
            }

            public void LocalizableMessage(
                string resourceIdentifier,
                object tag,
                Uri jumpUri,
                Uri helpUri,
                MessageSeverity severity,
                params object[] parameters)
            {
                string message = resourceService.GetString(resourceIdentifier);
                FormattedMessage(message, severity);
            }

            public void Message(string messageText)
            {
                FormattedMessage(messageText);
            }

            public void Message(string messageText, Uri jumpUri)
            {
                FormattedMessage(messageText);
            }

            public void Message(string messageText, MessageSeverity severity)
            {
                FormattedMessage(messageText, severity);
            }

            public void Message(string messageText, Uri jumpUri, MessageSeverity severity)
            {
                FormattedMessage(messageText, severity);
            }

            public void Message(string messageText, object tag)
            {
                FormattedMessage(messageText);
            }

            public void Message(string messageText, object tag, Uri jumpUri)
            {
                FormattedMessage(messageText);
            }

            public void Message(string messageText, object tag, MessageSeverity severity)
            {
                FormattedMessage(messageText, severity);
            }

            public void Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity)
            {
                FormattedMessage(messageText, severity);
            }

            public void Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity)
            {
                FormattedMessage(messageText, severity);
            }
        }
    }
}
