/*
 * Builds one source file in a KRL model for tests and returns it. Done either parses raw code
 * given with FromCode or concatenates the KRL text of functions and programs built through the
 * fluent builders, then parses any extra files registered with AddFile into the same model. A path
 * chosen with WithPath wins; otherwise the path is derived from the code's own header through
 * KrlRegex. The model comes from the constructor: one passed in, or a newly built one with or
 * without system modules loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Parsing;

namespace BelneVel.Krl2.UnitTesting
{
    public class SourceFileBuilder : IModelBasedSourceFileBuilder
    {
        private readonly IList<IKrlFunction> functions = new List<IKrlFunction>();
        /// <summary>
        /// Keys compare case-insensitively, so "A.src" and "a.SRC" are the same file and adding the
        /// second throws.
        /// </summary>
        private readonly IDictionary<string, string> additionalFiles  = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private string code;
        private string filePath;
        private string chosenPath;
        private readonly IKrlModel model;

        #region Constructors

        public SourceFileBuilder()
            :this(CreateModel(false))
        {
            // Done overwrites filePath before parsing, so this value is not used as the parse
            // path.
            this.filePath = "File.src";
        }

        public SourceFileBuilder(IKrlModel krlModel)
        {
            this.model = krlModel ?? throw new ArgumentNullException(nameof(krlModel));
        }

        public SourceFileBuilder(bool withOperates) : this(CreateModel(withOperates))
        {
        }

        private static IKrlModel CreateModel(bool withOperates)
        {
            var builder = new KrlModelBuilder();

            // System modules are loaded when the model is built, before any file of this builder
            // is parsed.
            if (withOperates)
            {
                builder.WithDefaultSystemModulesProvider()
                       .WithLoadedSystemModules();
            }

            return builder.Build();
        }

        #endregion
        public ISourceFile Done()
        {
            if (this.code != null)
            {
                // A path chosen with WithPath is kept; otherwise it comes from the code's own header,
                // and if the code is neither a source nor a data file, the path is null.
                this.filePath = this.chosenPath ?? this.ComputeFilePath(this.code);
                var module = this.model.Parse(this.filePath, this.code);
                // Extra files are parsed after the main file.
                AddOtherFiles();
                return module.SourceFile;
            }

            var sb = new StringBuilder();
            // Throws when neither code nor any function was supplied; without a path chosen with
            // WithPath, the first function determines the file name.
            var mainFunction = this.functions.First().ToKrl();
            sb.AppendLine(mainFunction);

            this.filePath = this.chosenPath ?? this.ComputeFilePath(mainFunction);

            // Remaining functions follow in the order they were added.
            foreach (var function in this.functions.Skip(1))
            {
                sb.AppendLine(function.ToKrl());
            }

            var sourceModule = this.model.Parse(this.filePath, sb.ToString());
            AddOtherFiles();

            return sourceModule.SourceFile;
        }

        private void AddOtherFiles()
        {
            foreach (var kvp in this.additionalFiles)
                this.model.Parse(kvp.Key, kvp.Value);
        }

        private string ComputeFilePath(string krlCode)
        {
            // When KrlRegex recognizes a source header, its extracted name gets ".src", e.g. name
            // Foo gives "Foo.src"; a data header gives ".dat".
            if (KrlRegex.IsSourceFile(krlCode, out var name))
                return name + ".src";
            if (KrlRegex.IsDatFile(krlCode, out name))
                return name + ".dat";

            return null;
        }

        public ISourceFileBuilder FromCode(string sourceCode)
        {
            this.code = sourceCode;
            return this;
        }

        public IModelBasedSourceFileBuilder WithFunction(Func<FunctionBuilder<IKrlFunction>, FunctionBuilder<IKrlFunction>> functionBuilder)
        {
            var builder = Create.Function();
            // The function is built and parsed right away by its own builder's Done; only its
            // ToKrl text is reused when this builder's Done runs.
            var function = functionBuilder(builder).Done();
            this.functions.Add(function);
            return this;
        }

        public IModelBasedSourceFileBuilder WithPath(string sourcePath)
        {
            if (sourcePath == null)
                throw new ArgumentNullException(nameof(sourcePath));
            // Only .src or .sub paths are accepted; anything else throws with the path as the
            // message argument.
            if (!sourcePath.IsSrcOrSubFile())
                throw new ArgumentOutOfRangeException(sourcePath);

            this.chosenPath = sourcePath;
            return this;
        }

        public ISourceFileBuilder AddFile(string path, string krlCode)
        {
            if (path == null)
                throw new ArgumentNullException(nameof(path));
            if (krlCode == null)
                throw new ArgumentNullException(nameof(krlCode));

            this.additionalFiles.Add(path, krlCode);
            return this;
        }

        public ISourceFileBuilder AddFile(string krlCode)
        {
            if (krlCode == null)
                throw new ArgumentNullException(nameof(krlCode));

            // The path can come back null when the code has neither header, and the dictionary
            // rejects a null key.
            var path = ComputeFilePath(krlCode);
            return AddFile(path, krlCode);
        }

        public IModelBasedSourceFileBuilder WithProgram(Func<ProgramBuilder<IKrlFunction>, ProgramBuilder<IKrlFunction>> programBuilder)
        {
            var builder = Create.Program();
            // The program is built now; only its ToKrl text is reused later.
            var function = programBuilder(builder).Done();
            this.functions.Add(function);
            return this;
        }
    }
}
