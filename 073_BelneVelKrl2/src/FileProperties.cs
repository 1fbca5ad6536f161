/*
 * Collects the identifiers suppressed for a KRL file at three scopes. File scope comes from a
 * "Suppress" header parameter. Function scope comes from "[SUPPRESS ...]" comment lines inside
 * each function of a source file. Global scope comes from comment lines in the model's data files
 * whose header sets EditorSettings to true. FromFile gathers the three sets and passes them to the
 * constructor, which replaces nulls with empty collections so both IsSuppressed overloads can
 * query without null checks. Global results are fetched through a model-level cached value keyed
 * by method name.
 */
namespace BelneVel.Krl2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;
    using BelneVel.Krl2.Logging;

    /// <summary>
    /// The properties for empty krl file.
    /// </summary>
    internal class FileProperties : IFileProperties
    {
        /// <summary>
        /// Gets the logger.
        /// </summary>
        internal static ILogger Logger { get; } = LoggerFactory.GetLogger<FileProperties>();

        /// <summary>
        /// Defines the regex for suppression comments
        /// </summary>
        private static readonly Regex SuppressionRegex = new Regex(
            "^\\s*\\[\\s*@?SUPPRESS\\s+(?<Identifier>\\w*)((?<Separator>(\\s*,\\s*)|\\s+)(?<Identifier>\\w*))*\\s*\\]",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        // ReSharper disable once InconsistentNaming
        private static string ModelPropertiesIdenfifier = "EditorSettings";

        /// <summary>
        /// Gets the empty properties.
        /// </summary>
        internal static FileProperties Empty { get; } = new FileProperties(null, null,  null);

        /// <summary>
        /// Any argument may be null, as in Empty; each null becomes an empty collection.
        /// </summary>
        public FileProperties(HashSet<string> fileLevelSuppressions
                              , IDictionary<IKrlFunction, HashSet<string>> functionSuppressions
                              , HashSet<string> globalSuppressions)
        {
            this.FileLevelSuppressions = fileLevelSuppressions ?? new HashSet<string>();
            this.FunctionLevelSuppressions = functionSuppressions ?? new Dictionary<IKrlFunction, HashSet<string>>();
            this.GlobalSuppressions = globalSuppressions ?? new HashSet<string>();
        }

        /// <summary>
        /// Determines whether the <paramref name="identifier"/> is suppressed on file or global level.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns><c>true</c> if suppressed; otherwise <c>false</c>.</returns>
        public bool IsSuppressed(string identifier)
        {
            // Covers only the file and global scopes; function-scope suppressions need the
            // overload taking a function.
            return this.FileLevelSuppressions.Contains(identifier) || this.GlobalSuppressions.Contains(identifier);
        }

        /// <summary>
        /// Determines whether the <paramref name="identifier"/> is suppressed for the <paramref name="function"/>.
        /// </summary>
        /// <param name="function">The function.</param>
        /// <param name="identifier">The identifier.</param>
        /// <returns><c>true</c> if suppressed; otherwise <c>false</c>.</returns>
        public bool IsSuppressed(IKrlFunction function, string identifier)
        {
            // A function with no entry, such as any function when the file is a data file, counts
            // as not suppressed.
            return this.FunctionLevelSuppressions.TryGetValue(function, out var suppressed) && suppressed.Contains(identifier);
        }

        /// <summary>
        /// Gets the file level suppressions.
        /// </summary>
        public HashSet<string> FileLevelSuppressions { get; }

        /// <summary>
        /// Gets the function level suppressions.
        /// </summary>
        public IDictionary<IKrlFunction, HashSet<string>> FunctionLevelSuppressions { get; }

        /// <summary>
        /// Gets the global suppressions.
        /// </summary>
        public HashSet<string> GlobalSuppressions { get; }

        /// <summary>
        /// Gets an instance of <see cref="FileProperties"/> for the specified <paramref name="krlFile"/>.
        /// </summary>
        /// <param name="krlFile">The krl file.</param>
        /// <returns>An instance of <see cref="FileProperties"/> for the specified <paramref name="krlFile"/></returns>
        public static FileProperties FromFile(IKrlFile krlFile)
        {
            var fileLevelSuppressions = GetFileLevelSuppressions(krlFile);
            var functionSuppressions = GetFunctionLevelSuppressions(krlFile);
            var model = GetGlobalSuppressions(krlFile);
            return new FileProperties(fileLevelSuppressions, functionSuppressions, model);
        }

        /// <summary>
        /// Gets an instance of <see cref="FileProperties"/>for the specified <paramref name="krlCode"/>.
        /// </summary>
        /// <param name="krlCode">The KRL code.</param>
        /// <returns>An instance of <see cref="FileProperties"/>for the specified <paramref name="krlCode"/></returns>
        public static FileProperties FromString(string krlCode)
        {
            // A fresh model is built so the code string can be parsed on its own. The global scan
            // then only sees modules of this new model.
            var model = new KrlModelBuilder().Build();

            string moduleName;
            string fileName;

            // Data-file detection is tried first. Its module name selects the extension, so module
            // "Foo" becomes "Foo.dat", otherwise "Foo.src".
            if (KrlRegex.IsDatFile(krlCode, out moduleName))
            {
                fileName = moduleName + ".dat";
            }
            else if (KrlRegex.IsSourceFile(krlCode, out moduleName))
            {
                fileName = moduleName + ".src";
            }
            else
            {
                // Code that matches neither the data nor the source pattern has no module name to
                // build a file name from.
                throw new InvalidOperationException("Could not compute module name");
            }

            // Parses under the computed name, then reads that same file back from the model.
            var file = model.Parse(fileName, krlCode).GetFile(fileName);

            return file.GetFileProperties();
        }

        internal static IEnumerable<string> GetDataListSuppressions(IDeclarationList declaration)
        {
            // Only empty lines that carry a comment are scanned; each comment may yield several
            // identifiers.
            foreach (var x in declaration.OfType<IKrlEmptyLine>().Where(x => x.CommentElement != null))
            {
                foreach (var supp in ComputeSuppressed(x.Comment))
                {
                    yield return supp;
                }
            }
        }

        internal static HashSet<string> GetFileLevelSuppressions(IKrlFile krlFile)
        {
            var parameter = krlFile.GetParameter("Suppress");

            // Without the header parameter there are no file-level suppressions.
            if (parameter == null)
            {
                return new HashSet<string>();
            }

            var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Splits on spaces and commas and drops empty parts, so "Foo, Bar" gives "foo" and
            // "bar" after lowercasing.
            var parts = parameter.Value.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var part in parts)
            {
                result.Add(part.Trim().ToLowerInvariant());
            }

            return result;
        }

        /// <summary>
        /// Updates the specified <paramref name="suppressions"/> with global properties from the <see cref="IDatFile"/>.
        /// </summary>
        /// <param name="suppressions">The suppressions.</param>
        /// <param name="datFile">The data file.</param>
        private static void AddGlobalProperties(
            HashSet<string> suppressions,
            IDatFile datFile)
        {
            // Data files not marked as analyser settings contribute nothing to the global set.
            if (!IsAnalyserSettings(datFile))
            {
                return;
            }

            foreach (var identifier in GetDataListSuppressions(datFile.DeclarationList))
            {
                // Checking before adding keeps the debug message to identifiers seen for the first
                // time.
                if (!suppressions.Contains(identifier))
                {
                    suppressions.Add(identifier);

                    if (Logger.IsDebugEnabled)
                    {
                        Logger.Debug("Using suppression {0} from module {1}", identifier, datFile.Module.Name);
                    }
                }
            }
        }

        private static HashSet<string> ComputeSuppressed(IKrlFunction function)
        {
            // Merges the identifiers from every comment of the function into one case-insensitive
            // set.
            var suppressed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var comment in function.GetComments())
            {
                foreach (var item in ComputeSuppressed(comment).Where(id => !suppressed.Contains(id)))
                {
                    suppressed.Add(item);
                }
            }

            return suppressed;
        }

        private static IEnumerable<string> ComputeSuppressed(string commentLine)
        {
            // The regex is anchored at the start, so a suppression counts only when it opens the
            // comment, ignoring leading whitespace.
            var trimmedComment = commentLine.TrimStart();

            foreach (Match m in SuppressionRegex.Matches(trimmedComment))
            {
                // The Identifier group repeats, so its Captures hold every listed name; "[SUPPRESS
                // A, B]" yields "A" then "B".
                foreach (var c in m.Groups["Identifier"].Captures.OfType<Capture>())
                {
                    yield return c.Value;
                }
            }
        }

        private static IDictionary<IKrlFunction, HashSet<string>> FromSourceFile(ISourceFile sourceFile)
        {
            var functionSuppression = new Dictionary<IKrlFunction, HashSet<string>>();

            foreach (var func in sourceFile.GetFunctions())
            {
                // Every function gets an entry, even when its set is empty.
                functionSuppression[func] = ComputeSuppressed(func);
            }

            return functionSuppression;
        }

        private static IDictionary<IKrlFunction, HashSet<string>> GetFunctionLevelSuppressions(IKrlFile krlFile)
        {
            // Only source files contain functions; any other file type gets an empty map.
            if (krlFile is ISourceFile srcFile)
            {
                return FromSourceFile(srcFile);
            }

            return new Dictionary<IKrlFunction, HashSet<string>>();
        }

        private static HashSet<string> GetGlobalSuppressions(IKrlFile krlFile)
        {
            return krlFile.GetOrAddCachedValueFromModel(
                nameof(GetGlobalSuppressions),
                () => SearchGlobalSuppressions(krlFile));
        }

        private static bool IsAnalyserSettings(IDatFile datFile)
        {
            // A single header parameter that passes the check below is enough to mark the whole
            // data file.
            return datFile.OfType<IKrlFileHeaderParameter>().Any(IsAnalyserSettings);
        }

        private static bool IsAnalyserSettings(IKrlFileHeaderParameter headerParameter)
        {
            var name = headerParameter.Name?.Trim();
            var value = headerParameter.Value?.Trim();

            // "EditorSettings" with value "True" qualifies. A value such as "yes" fails
            // Boolean.TryParse and does not qualify.
            return string.Equals(
                       name,
                       ModelPropertiesIdenfifier,
                       StringComparison.OrdinalIgnoreCase)
                   && Boolean.TryParse(value, out bool isEditorSetting) && isEditorSetting;
        }

        private static HashSet<string> SearchGlobalSuppressions(IKrlFile file)
        {
            var suppressions = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            Logger.Trace($"Starting to update the global properties.");

            // If the file has no module or the module has no model, the null-conditional chain
            // yields null and an empty array is scanned instead.
            var dataModules =
                file
                    .Module?
                    .Model?
                    .GetModules()
                    .Where(x => x.HasDatFile())
                    .Select(m => m.DatFile) ?? Array.Empty<IDatFile>();

            foreach (var datFile in dataModules)
            {
                AddGlobalProperties(suppressions, datFile);
            }

            return suppressions;
        }
    }
}
