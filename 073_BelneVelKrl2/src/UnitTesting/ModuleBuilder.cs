/*
 * Holds two module builders for tests. The non-generic ModuleBuilder parses a module itself: Done
 * takes raw SRC or DAT code if given, otherwise the concatenated code of its function and program
 * builders and the code of its declaration list, and parses them into a model from the factory.
 * ModuleBuilder<TP> never parses anything; it only produces file paths and KRL text through its
 * internal getters, which a parent builder such as ModelBuilder reads when it replays its actions.
 * Return and And hand control back to that parent. Both builders derive file names from the path
 * set with WithPath, falling back to UNNAMED.SRC and UNNAMED.DAT.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Parsing;

namespace BelneVel.Krl2.UnitTesting
{
    /// <summary>
    /// The return types of WithDatCode and WithSourceCode narrow what the chain offers next, so
    /// after setting one kind of code the caller is steered to the other.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ModuleBuilder : IEmptyModuleBuilder, ICanAddSourceCode, IModuleBuilder, ICanAddDatCodeFile
    {
        private readonly IKrlModelFactory modelFactory;
        private string[] additionalDeclarations;
        private ErrorStrategy errorStrategy = new ThrowOnErrorStrategy();
        /// <summary>
        /// Only the declaration list from the latest AddDeclarationList call is kept.
        /// </summary>
        private DeclarationListBuilder<ModuleBuilder> declarationListBuilder;
        private OperatesMode operateMode;
        private string path;
        private string sourceFileCode;
        private string datFileCode;
        private readonly List<IMethodBuilder> methodBuilders = new List<IMethodBuilder>();

        #region Constructors

        public ModuleBuilder(IKrlModelFactory modelFactory)
        {
            this.modelFactory = modelFactory;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The list is named after the path's file name without extension, e.g.
        /// "R1\Program\Foo.src" gives "Foo"; the name is taken only if WithPath was called before
        /// this method.
        /// </summary>
        public DeclarationListBuilder<ModuleBuilder> AddDeclarationList()
        {
            this.declarationListBuilder = new DeclarationListBuilder<ModuleBuilder>(modelFactory, this);
            if (this.path == null)
                return declarationListBuilder;

            return declarationListBuilder.WithName(Path.GetFileNameWithoutExtension(this.path));
        }

        /// <summary>
        /// Method builders are kept in the order added, and their code is read only when Create
        /// runs.
        /// </summary>
        public FunctionBuilder<ModuleBuilder> AddFunction()
        {
            var result = new FunctionBuilder<ModuleBuilder>(this.modelFactory, this);
            this.methodBuilders.Add(result);
            return result;
        }

        public ProgramBuilder<ModuleBuilder> AddProgram()
        {
            var result = new ProgramBuilder<ModuleBuilder>(this.modelFactory, this);
            this.methodBuilders.Add(result);
            return result;
        }

        public IKrlModule Done()
        {
            return Create();
        }

        public ICanAddSourceCode WithDatCode(string code)
        {
            this.datFileCode = code ?? throw new ArgumentNullException(nameof(code));
            return this;
        }

        public ICanAddDatCodeFile WithSourceCode(string code)
        {
            this.sourceFileCode = code ?? throw new ArgumentNullException(nameof(code));
            return this;
        }

        public ModuleBuilder WithErrorStrategy(ErrorStrategy strategy)
        {
            this.errorStrategy = strategy;
            return this;
        }

        public ModuleBuilder WithOperates()
        {
            this.operateMode = OperatesMode.Normal;
            return this;
        }

        public ModuleBuilder WithPath(string modulePath)
        {
            this.path = modulePath;
            return this;
        }

        public ModuleBuilder WithSlimOperates(params string[] additionalDeclarations)
        {
            this.operateMode = OperatesMode.Slim;
            this.additionalDeclarations = additionalDeclarations ?? new string[0];
            return this;
        }

        #endregion

        #region Methods

        private Module Create()
        {
            var model = this.modelFactory.GetOrCreateModel(this.errorStrategy, GetSystemModulesProvider());

            // ChangeExtension replaces any extension, so "Cell\Main" and "Cell\Main.sub" both
            // become "....SRC" here, unlike the generic builder's handling of .SUB.
            var sourceFilePath = "UNNAMED.SRC";
            if (this.path != null)
                sourceFilePath = Path.ChangeExtension(this.path, ".SRC");
            var module = ParseSourceFile(model, sourceFilePath);

            var datFilePath = "UNNAMED.DAT";
            if (this.path != null)
                datFilePath = Path.ChangeExtension(this.path, ".DAT");
            // Returns the DAT module when one was parsed, otherwise the SRC module, and null when
            // neither was produced.
            return ParseDatFile(model, datFilePath) ?? module;
        }

        private Module ParseDatFile(KrlModel model, string datPath)
        {
            // Raw DAT code takes precedence over a declaration list.
            if (this.datFileCode != null)
            {
                return (Module)model.Parse(datPath, this.datFileCode);
            }

            if (this.declarationListBuilder != null)
            {
                var code = this.declarationListBuilder.CreateCode();
                return (Module)model.Parse(datPath, code);
            }

            return null;
        }

        private Module ParseSourceFile(KrlModel model, string sourceFilePath)
        {
            // Raw source code is tried first; if parsing it does not yield a Module, the method
            // builders are used instead.
            if (this.sourceFileCode != null)
            {
                var module = model.Parse(sourceFilePath, this.sourceFileCode) as Module;
                if (module != null)
                    return module;
            }

            if (this.methodBuilders.Count > 0)
            {
                var sb = new StringBuilder();
                foreach (var methodBuilder in this.methodBuilders)
                {
                    var code = methodBuilder.CreateCode();
                    sb.Append(code);
                    // A line break is appended because each method's code ends without one.
                    sb.AppendLine();
                }

                var module = model.Parse(sourceFilePath, sb.ToString()) as Module;
                if (module != null)
                    return module;
            }

            return null;
        }

        /// <summary>
        /// Same mapping from operates mode to provider as in ModelBuilder.
        /// </summary>
        private ISystemModulesProvider GetSystemModulesProvider()
        {
            switch (this.operateMode)
            {
                case OperatesMode.None:
                    return null;
                case OperatesMode.Normal:
                    return new DefaultSystemModulesProvider();
                case OperatesMode.Slim:
                    return new UnitTestSystemModulesProvider(this.additionalDeclarations);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion
    }

    /// <summary>
    /// Unlike the non-generic builder, this one has no Done and no error strategy or operates
    /// settings; the parent parses the text it produces.
    /// </summary>
    public class ModuleBuilder<TP>
    {
        #region Fields

        private DeclarationListBuilder<ModuleBuilder<TP>> declarationListBuilder;
        private readonly List<IMethodBuilder> methodBuilders = new List<IMethodBuilder>();
        private readonly IKrlModelFactory modelFactory;
        private readonly TP parent;
        private string path;
        #endregion

        #region Constructors

        public ModuleBuilder(IKrlModelFactory modelFactory, TP parent)
        {
            this.modelFactory = modelFactory;
            this.parent = parent;
        }

        #endregion

        #region Public Methods

        public DeclarationListBuilder<ModuleBuilder<TP>> AddDeclarationList()
        {
            // Same naming rule as the non-generic builder: the list takes the path's file name
            // only if WithPath was already called.
            this.declarationListBuilder = new DeclarationListBuilder<ModuleBuilder<TP>>(modelFactory, this);
            if (this.path == null)
                return declarationListBuilder;

            return declarationListBuilder.WithName(Path.GetFileNameWithoutExtension(this.path));
        }

        public FunctionBuilder<ModuleBuilder<TP>> AddFunction()
        {
            var result = new FunctionBuilder<ModuleBuilder<TP>>(this.modelFactory, this);
            this.methodBuilders.Add(result);
            return result;
        }

        public ProgramBuilder<ModuleBuilder<TP>> AddProgram()
        {
            var result = new ProgramBuilder<ModuleBuilder<TP>>(this.modelFactory, this);
            this.methodBuilders.Add(result);
            return result;
        }

        public ModuleBuilder<TP> WithPath(string modulePath)
        {
            this.path = modulePath;
            return this;
        }
        #endregion

        internal string GetSourceFilePath()
        {
            var sourceFilePath = "UNNAMED.SRC";
            // A .SUB path is kept unchanged (case-insensitive); any other path gets the .SRC
            // extension, e.g. "Foo" gives "Foo.SRC" and "Foo.sub" stays "Foo.sub".
            if (this.path != null)
                sourceFilePath = this.path.EndsWith(".SUB", StringComparison.InvariantCultureIgnoreCase) ? this.path : Path.ChangeExtension(this.path, ".SRC");
            return sourceFilePath;
        }

        internal string GetDatFilePath()
        {
            var datFilePath = "UNNAMED.DAT";
            if (this.path != null)
                datFilePath = Path.ChangeExtension(this.path, ".DAT");
            return datFilePath;
        }

        internal string GetSourceFileKrl()
        {
            // Null when no methods were added, which makes the parent skip the SRC file.
            if (this.methodBuilders.Count == 0)
                return null;

            var sb = new StringBuilder();
            foreach (var methodBuilder in this.methodBuilders)
            {
                var code = methodBuilder.CreateCode();
                sb.Append(code);
                // A line break is appended because each method's code ends without one.
                sb.AppendLine();
            }

            return sb.ToString();
        }

        internal string GetDatFileKrl()
        {
            // Null when no declaration list was added, which makes the parent skip the DAT file.
            return this.declarationListBuilder?.CreateCode();
        }

        public TP Return()
        {
            return this.parent;
        }

        /// <summary>
        /// Same result as Return; the second name lets the fluent chain read naturally.
        /// </summary>
        public TP And()
        {
            return parent;
        }
    }
}
