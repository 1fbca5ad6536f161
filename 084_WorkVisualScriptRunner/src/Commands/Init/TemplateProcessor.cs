/*
 * Writes template and documentation files into a target directory, replacing $(...) wildcard
 * tokens in text files as it goes. For a template, Process creates the .vscode and .vs folders,
 * merges the built-in wildcards with the template's own, asks the template for its files using the
 * argument parameters, and saves each one through SaveFile. For documentation, Process creates
 * doc/documentation.md, appends every documentation-type source to it and saves all other sources
 * as separate files. Existing files are skipped unless Override is set, and read or write errors
 * on a single file are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ConsoLovers.ConsoleToolkit.Core;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.Common;
using Landalia.WorkVisual.Scripting.Templates;
using IConsole = ConsoLovers.ConsoleToolkit.Core.IConsole;

namespace WorkVisual.ScriptRunner.Commands.Init
{
    internal class TemplateProcessor
    {
        #region Fields

        private readonly InitArguments arguments;
        /// <summary>
        /// Taken once from arguments.Directory; every output path is built on top of it.
        /// </summary>
        private readonly string directoryToInitialitze;
        /// <summary>
        /// Source of the extension assemblies and imports that fill the references and usings
        /// wildcards.
        /// </summary>
        private readonly IScriptingExtensionManager extensionManager;
        private readonly ILogger logger = LoggerFactory.GetLogger<TemplateProcessor>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Throws ArgumentNullException when arguments or extensionManager is null.
        /// </summary>
        public TemplateProcessor(
            [NotNull] InitArguments arguments,
            [NotNull] IScriptingExtensionManager extensionManager)
        {
            if (extensionManager == null) throw new ArgumentNullException("extensionManager");
            if (arguments == null) throw new ArgumentNullException("arguments");


            this.extensionManager = extensionManager;
            this.arguments = arguments;
            directoryToInitialitze = arguments.Directory;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// A single ConsoleProxy shared by all instances, used to print the colored [Created] and
        /// [Skipped] lines.
        /// </summary>
        public static IConsole Console { get; } = new ConsoleProxy();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Appends a source to an existing file after wildcard replacement and newline
        /// normalization. If reading or replacing fails, an error is logged and the method returns
        /// without touching the target. If the append fails, that is logged too, so no error
        /// reaches the caller.
        /// </summary>
        public void AppendFile(
            string filePath,
            IFileSource file,
            IEnumerable<KeyValuePair<string, string>> wildcards)
        {
            string content;
            try
            {
                content = ReadFromSource(file);
                foreach (var wildcard in wildcards)
                {
                    content = content.Replace(wildcard.Key, wildcard.Value);
                }

                // Makes each appended section end in exactly two newlines, so consecutive sections
                // are separated by one blank line.
                content = CorrectNewlines(content);
            }
            catch (Exception ex)
            {
                logger.Error("Error while reading file " + file?.FileName, ex);
                return;
            }

            try
            {
                File.AppendAllText(filePath, content);
            }
            catch (Exception ex)
            {
                logger.Error("Error while appending file content of " + file?.FileName + " to " + filePath, ex);
            }
        }

        /// <summary>
        /// Both folders are created before any file is written, even when the template supplies no
        /// files for them.
        /// </summary>
        public void Process([NotNull] IScriptingTemplate template)
        {
            if (template == null) throw new ArgumentNullException("template");

            var vsCodeDirectory = Path.Combine(directoryToInitialitze, ".vscode");
            if (!Directory.Exists(vsCodeDirectory))
            {
                Directory.CreateDirectory(vsCodeDirectory);
            }

            var visualStudioDirectory = Path.Combine(directoryToInitialitze, ".vs");
            if (!Directory.Exists(visualStudioDirectory))
            {
                Directory.CreateDirectory(visualStudioDirectory);
            }

            // The wildcards are built once and reused for every file of the template.
            var wildcards = MergeWildCards(template);
            var parameters = GetParameters();
            // The template decides which files to produce from the directory, template and
            // filename parameters.
            var files = template.GetFiles(parameters);

            foreach (var file in files)
            {
                SaveFile(file, arguments.Override, wildcards);
            }
        }

        /// <summary>
        /// Uses only the built-in wildcards, because no template is passed to MergeWildCards. If
        /// documentation.md exists and Override is not set, the whole call stops, so no
        /// documentation and no other files are written.
        /// </summary>
        public void Process(IEnumerable<IFileSource> documentationFiles)
        {
            var wildcards = MergeWildCards(null);
            var documentation = Path.Combine(directoryToInitialitze, "doc", "documentation.md");
            if (!TryCreateDocumentationFile(documentation))
            {
                return;
            }

            foreach (var file in documentationFiles)
            {
                // Documentation sources are merged into the single documentation.md in their
                // enumeration order. Images and all other types become separate files at the paths
                // ComputeFilePath returns.
                if (file.Type == TemplateFileType.Documentation)
                {
                    AppendFile(documentation, file, wildcards);
                }
                else
                {
                    SaveFile(file, arguments.Override, wildcards);
                }
            }
        }

        /// <summary>
        /// An existing target is deleted first when overwrite is true; otherwise it is reported as
        /// skipped and left unchanged.
        /// </summary>
        public void SaveFile(IFileSource file, bool overwrite, IEnumerable<KeyValuePair<string, string>> wildcards)
        {
            string filePath = ComputeFilePath(file);
            if (File.Exists(filePath))
            {
                if (overwrite)
                {
                    File.Delete(filePath);
                    logger.Debug("File " + filePath + " was deleted successfully");
                }
                else
                {
                    Console.Write("[Skipped] ", ConsoleColor.Yellow);
                    Console.WriteLine(filePath, ConsoleColor.White);
                    logger.Debug("File " + filePath + " was skipped because it already exists.");
                    return;
                }
            }

            // Only script, debug configuration and documentation files are treated as text and get
            // wildcard replacement; any other type is copied byte for byte.
            switch (file.Type)
            {
                case TemplateFileType.Script:
                case TemplateFileType.DebugConfiguration:
                case TemplateFileType.Documentation:
                    WriteProcessedFile(filePath, file, wildcards);
                    break;
                default:
                    WriteUnprocessdFile(filePath, file);
                    break;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Strips all trailing newlines and then adds exactly two. For example, text ending in
        /// three newlines is cut back to the bare text and then gets two; an empty string becomes
        /// just two newlines.
        /// </summary>
        private static string CorrectNewlines(string content)
        {
            while (content.EndsWith(Environment.NewLine))
            {
                content = content.Remove(content.Length - Environment.NewLine.Length);
            }

            content += Environment.NewLine + Environment.NewLine;
            return content;
        }

        /// <summary>
        /// Creates a missing parent folder, such as doc/images, before a file is written into it.
        /// </summary>
        private static void EnsureDirectory(string filePath)
        {
            string directory = Path.GetDirectoryName(filePath);
            if (directory != null && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        /// <summary>
        /// Reads the whole source as text; disposing the reader also closes the stream returned by
        /// OpenRead.
        /// </summary>
        private static string ReadFromSource(IFileSource templateFile)
        {
            using (var textReader = new StreamReader(templateFile.OpenRead()))
            {
                return textReader.ReadToEnd();
            }
        }

        /// <summary>
        /// Example: with directory D, a documentation file intro.md goes to D/doc/intro.md, an
        /// image logo.png goes to D/doc/images/logo.png, and every other type goes directly into D.
        /// </summary>
        private string ComputeFilePath(IFileSource file)
        {
            switch (file.Type)
            {
                case TemplateFileType.Documentation:
                    return Path.Combine(directoryToInitialitze, "doc", file.FileName);
                case TemplateFileType.Image:
                    return Path.Combine(directoryToInitialitze, "doc", "images", file.FileName);

                default:
                    return Path.Combine(directoryToInitialitze, file.FileName);
            }
        }

        /// <summary>
        /// Keys are case-insensitive and are added only for arguments that are not null, so a
        /// template sees a missing key rather than a null value.
        /// </summary>
        private IDictionary<string, string> GetParameters()
        {
            var parameters = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

            if (arguments.Directory != null) parameters["directory"] = arguments.Directory;
            if (arguments.Template != null) parameters["template"] = arguments.Template;
            if (arguments.FileName != null) parameters["filename"] = arguments.FileName;

            return parameters;
        }

        /// <summary>
        /// Produces one #r directive per extension assembly location, each on its own line, for the
        /// $(wvsr.references) wildcard; with no assemblies the result is empty.
        /// </summary>
        private string LoadExtensions()
        {
            var sb = new System.Text.StringBuilder();
            var loadPaths = extensionManager.GetExtensionAssemblies().Select(a => a.Location);

            foreach (var loadPath in loadPaths)
            {
                sb.AppendLine("#r \"" + loadPath + "\"");
            }

            return sb.ToString();
        }

        private void LogCreated(string path)
        {
            Console.Write("[Created] ", ConsoleColor.Green);
            Console.WriteLine(path, ConsoleColor.White);
            logger.Debug("File " + path + " was created successfully.");
        }

        private void LogSkipped(string filePath)
        {
            Console.Write("[Skipped] ", ConsoleColor.Yellow);
            Console.WriteLine(filePath, ConsoleColor.White);
            logger.Debug("File " + filePath + " was skipped because it already exists.");
        }

        /// <summary>
        /// Builds the token table. The executable path, its folder and the script directory use
        /// forward slashes, while the references and usings come from the extension manager.
        /// Template wildcards are applied afterwards through the indexer, so a template key equal
        /// to a built-in one replaces the built-in value.
        /// </summary>
        private IDictionary<string, string> MergeWildCards(IScriptingTemplate template)
        {
            var pathToExe = System.Reflection.Assembly.GetEntryAssembly().Location;
            var exeDirectory = Path.GetDirectoryName(pathToExe) ?? string.Empty;
            var wildcards = new Dictionary<string, string>
            {
                ["$(wvsr.scriptreference)"] = "scriptrunner.csx",
                ["$(wvsr)"] = pathToExe.Replace("\\", "/"),
                ["$(wvsr.directory)"] = exeDirectory.Replace("\\", "/"),
                ["$(wvsr.references)"] = LoadExtensions(),
                ["$(wvsr.usings)"] = UseExtensions(),
                ["$(wvsr.scriptdir)"] = arguments.Directory?.Replace("\\", "/")
            };

            if (template != null)
            {
                foreach (var wildcard in template.Wildcards)
                {
                    wildcards[wildcard.Key] = wildcard.Value;
                }
            }

            return wildcards;
        }

        /// <summary>
        /// Returns false only when the file exists and Override is not set. Otherwise the file ends
        /// up existing and empty, ready for AppendFile.
        /// </summary>
        private bool TryCreateDocumentationFile(string filePath)
        {
            var file = new FileInfo(filePath);
            if (file.Exists)
            {
                if (arguments.Override)
                {
                    file.Delete();
                    logger.Debug("File " + filePath + " was deleted successfully");
                }
                else
                {
                    LogSkipped(filePath);
                    return false;
                }
            }

            // FileInfo caches Exists, so after a Delete it must be refreshed, or the later check
            // would still see the old file.
            file.Refresh();
            if (file.Directory != null && !file.Directory.Exists)
            {
                file.Directory.Create();
            }

            if (!file.Exists)
            {
                // Create returns an open stream, which is closed at once so that the following
                // appends can open the file.
                file.Create().Close();
            }

            LogCreated(filePath);
            return true;
        }

        /// <summary>
        /// Supplies the $(wvsr.usings) wildcard. It is empty when there are no imports; otherwise
        /// it is a header comment followed by one line per import, so an import X becomes the line
        /// "using X;".
        /// </summary>
        private string UseExtensions()
        {
            var sb = new System.Text.StringBuilder();
            var imports = extensionManager.GetScriptImports().ToList();

            if (!imports.Any())
                return sb.ToString();
            sb.AppendLine("// These are usings for all installed scripting extensions");

            foreach (var import in imports)
            {
                sb.AppendLine("using " + import + ";");
            }

            return sb.ToString();
        }

        private void WriteFile(string path, string content)
        {
            EnsureDirectory(path);

            // FileMode.Create truncates an existing file, so none of its old content remains after
            // the new text is written.
            using (var fileStream = new FileStream(path, FileMode.Create))
            {
                using (var textWriter = new StreamWriter(fileStream))
                {
                    textWriter.Write(content);
                }
            }

            LogCreated(path);
        }

        /// <summary>
        /// Replacement is plain string replacement, one pass per token in the dictionary's
        /// enumeration order. Any error is logged and not rethrown.
        /// </summary>
        private void WriteProcessedFile(
            string filePath,
            IFileSource file,
            IEnumerable<KeyValuePair<string, string>> wildcards)
        {
            try
            {
                string content = ReadFromSource(file);
                foreach (var wildcard in wildcards)
                {
                    content = content.Replace(wildcard.Key, wildcard.Value);
                }

                WriteFile(filePath, content);

                // Attributes are applied after writing, because a read-only attribute set earlier
                // would block the write.
                if (file.Attributes != null)
                {
                    File.SetAttributes(filePath, file.Attributes.Value);
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error while reading file " + file?.FileName, ex);
            }
        }

        private void WriteUnprocessdFile(string filePath, IFileSource file)
        {
            try
            {
                EnsureDirectory(filePath);
                // File.OpenWrite does not truncate, which is why SaveFile deletes an existing
                // target before this copy is written over it.
                using (var filestream = File.OpenWrite(filePath))
                {
                    using (var stream = file.OpenRead())
                    {
                        stream.CopyTo(filestream);
                    }
                }

                if (file.Attributes != null)
                {
                    File.SetAttributes(filePath, file.Attributes.Value);
                }

                LogCreated(filePath);
            }
            catch (Exception ex)
            {
                logger.Error("Error while copying file " + file?.FileName, ex);
            }
        }

        #endregion
    }
}
