/*
 * Forms the shared base for KRL completion providers. The constructor registers a load callback
 * with the model manager, and Module stays null until that callback delivers the file's module.
 * ProvideData returns nothing until then, and also when the text before the caret contains ";" or
 * an open string. Otherwise it passes to ProvideDataOverride. The static helpers read the text
 * before the caret to find an open "{" aggregate and what it belongs to.
 * ProvideStrucCompletionData resolves that target to a structure and yields the members not yet
 * assigned.
 */
namespace BelneVel.Editors.Krl.CompletionData
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    using JetBrains.Annotations;

    using ICSharpCode.AvalonEdit.CodeCompletion;
    using BelneVel.Editors.Common.CodeCompletion;
    using BelneVel.Editors.Common.Contracts;
    using BelneVel.Krl2;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    public abstract class KrlCompletionDataProvider : ICompletionDataProvider, IDisposable
    {
        #region Fields

        /// <summary>
        /// Cached built-in type entries, filled on first use of BuildInTypes.
        /// </summary>
        private IList<ICompletionData> buildInTypes;

        private bool disposed;

        #endregion

        #region Constructors and Destructors

        protected KrlCompletionDataProvider(IKrlModelManager krlModelManager, [NotNull] string filePath)
        {
            this.KrlModelManager = krlModelManager ?? throw new ArgumentNullException("krlModelManager");
            this.FilePath = filePath ?? throw new ArgumentNullException("filePath");
            // The path is handed back as the callback state, and OnModelLoaded uses it to pick
            // this file's module.
            this.KrlModelManager.GetModel(filePath)?.RegisterLoadedCallback(this.OnModelLoaded, filePath);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// LoadBuildInTypes runs once, and the result is kept as an array so later calls reuse the
        /// same entry objects.
        /// </summary>
        protected IEnumerable<ICompletionData> BuildInTypes => this.buildInTypes ?? (this.buildInTypes = this.LoadBuildInTypes().ToArray());

        protected IKrlModelManager KrlModelManager { get; }

        public string FilePath { get; }

        #endregion

        #region Properties

        protected IKrlModule Module { get; private set; } = null;

        /// <summary>
        /// Picks the source or data file of the module from the extension of FilePath. It needs
        /// Module to be loaded.
        /// </summary>
        protected IKrlFile CurrentFile => this.FilePath.IsSrcFile() ? this.Module.SourceFile : this.Module.DatFile;

        #endregion

        #region Public Methods and Operators

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public virtual IEnumerable<ICompletionData> ProvideData(CompletionScope scope, CompletionContext context)
        {
            // Text after ";" is a comment, so no completion is offered there.
            if (this.Module == null || context.StringBeforeCaret.Contains(";"))
            {
                return new ICompletionData[] { };
            }

            if (this.CaretInsideString(context.StringBeforeCaret))
            {
                return new ICompletionData[] { };
            }

            return this.ProvideDataOverride(scope, context);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Walks back from the "{" at aggregateStart and counts commas on the way. The first "="
        /// hands the text before it to GetStrucInfoFromAssignment. The first "(" that follows a
        /// name makes the result a function argument at the counted position. For example, "Foo(1,
        /// {" gives Identifier "Foo" and ElementIndex 1. If neither is found, it returns an invalid
        /// StrucInfo.
        /// </summary>
        internal static StrucInfo GetStrucInfo(string lineText, int aggregateStart, IKrlModule module)
        {
            var regex = new Regex(@"(?<Name>(\w|_)*)\s*\(");

            var elementIndex = 0;
            for (var i = aggregateStart; i >= 0; i--)
            {
                var ch = lineText[i];
                if (ch == '=')
                {
                    var textBeforeEqual = lineText.Substring(0, i);
                    return GetStrucInfoFromAssignment(textBeforeEqual);
                }

                if (ch == ',')
                {
                    elementIndex++;
                    continue;
                }

                if (ch != '(')
                {
                    continue;
                }

                var subString = lineText.Substring(0, i + 1);
                // The last match in the text up to the "(" is the name right before it, even when
                // earlier calls appear on the line.
                var matches = regex.Matches(subString).OfType<Match>();
                var functionName = matches.LastOrDefault();
                if (functionName != null)
                {
                    return new StrucInfo() { Identifier = functionName.Groups["Name"].Value, ElementIndex = elementIndex, Type = IdentifierType.FunctionName };
                }
            }

            return new StrucInfo();
        }

        /// <summary>
        /// Scans from the end of the line back to the nearest "{" and returns its index. For
        /// example, "A={X" gives 2. Lines of at most one character, or lines where a "}" or "="
        /// comes first, return false with -1.
        /// </summary>
        internal static bool IsInsideAggregate(string lineText, out int aggregateStart)
        {
            aggregateStart = -1;
            if (lineText.Length <= 1)
            {
                return false;
            }

            for (var i = lineText.Length - 1; i >= 0; i--)
            {
                var ch = lineText[i];

                if (ch == '}' || ch == '=')
                {
                    // must be another line, since the current line is closed.
                    return false;
                }

                if (ch == '{')
                {
                    aggregateStart = i;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Resolves the target in steps. A variable is replaced by its declared type name, and a
        /// function is replaced by the type of the parameter at ElementIndex. Only a type name then
        /// looks up the visible structure in the dat file's declaration list. Targets that cannot
        /// be resolved yield nothing.
        /// </summary>
        internal IEnumerable<ICompletionData> ProvideStrucCompletionData(StrucInfo strucInfo, HashSet<string> usedComponents, IKrlModule module)
        {
            if (strucInfo.Type == IdentifierType.VariableName)
            {
                if (!(module.GetVariableDeclaration(strucInfo.Identifier) is IVariableDeclaration variableDeclaration))
                {
                    yield break;
                }

                strucInfo.Type = IdentifierType.Type;
                strucInfo.Identifier = variableDeclaration.Type.GetName();
            }

            if (strucInfo.Type == IdentifierType.FunctionName)
            {
                var function = module.Model.GetFunction(strucInfo.Identifier);
                if (function != null && function.ParameterDefinitions.Count > strucInfo.ElementIndex)
                {
                    var parameterDefinition = function.ParameterDefinitions[strucInfo.ElementIndex];

                    strucInfo.Type = IdentifierType.Type;
                    strucInfo.Identifier = parameterDefinition.Type.GetName();
                }
            }

            if (strucInfo.Type == IdentifierType.Type)
            {
                var structDeclaration = module.DatFile.DeclarationList.GetVisibleStrucDeclaration(strucInfo.Identifier);
                if (structDeclaration != null)
                {
                    foreach (var structMemberCompletionData in StrucMemberCompletionData.FromStruct(structDeclaration))
                    {
                        // Member names are compared in lower case, matching the keys that
                        // GetUsedComponents stores.
                        if (!usedComponents.Contains(structMemberCompletionData.Text.ToLowerInvariant()))
                        {
                            yield return structMemberCompletionData;
                        }
                    }
                }
            }
        }

        protected bool CaretInsideString(string stringBeforeCaret)
        {
            // An odd number of double quotes before the caret means a string literal is still
            // open. For example, x = "ab contains one quote.
            return stringBeforeCaret.Count(c => c == '"') % 2 == 1;
        }

        /// <summary>
        /// Sets disposed on every call, but DisposeOverride runs and Module is cleared only on the
        /// first call with disposing true.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.DisposeOverride();
                    this.Module = null;
                }
            }

            this.disposed = true;
        }

        protected virtual void DisposeOverride()
        {
        }

        /// <summary>
        /// Yields one CustomTypeCompletionData for each structure or enum declaration that passes
        /// the filter. A null list yields nothing.
        /// </summary>
        protected IEnumerable<ICompletionData> GetTypeCompletionData(IDeclarationList declarationList, Predicate<ITypeDeclaration> filter)
        {
            if (declarationList == null)
            {
                yield break;
            }

            foreach (var declaration in declarationList)
            {
                if (declaration is IKrlStrucDeclaration strucDeclaration && filter(strucDeclaration))
                {
                    yield return new CustomTypeCompletionData((CustomDataType)strucDeclaration.Type);
                }

                if (declaration is IKrlEnumDeclaration enumDeclaration && filter(enumDeclaration))
                {
                    yield return new CustomTypeCompletionData((CustomDataType)enumDeclaration.Type);
                }
            }
        }

        /// <summary>
        /// Collects the lower-cased names of components already assigned inside the aggregate on
        /// this line. Text is taken after the "{" and ends before the first "}". It is split on
        /// commas, and only parts made of exactly two space-separated words, "name value", count.
        /// Lines without a closing "}" give an empty set.
        /// </summary>
        protected HashSet<string> GetUsedComponents(string fullLine, int aggregateStart)
        {
            var result = new HashSet<string>();
            var aggregateContentStart = aggregateStart + 1;
            if (fullLine.Length <= aggregateContentStart)
            {
                return result;
            }

            var aggregateContentEnd = -1;
            for (var i = aggregateContentStart; i < fullLine.Length; i++)
            {
                if (fullLine[i] == '}')
                {
                    aggregateContentEnd = i - 1;
                    break;
                }
            }

            var assignments = aggregateContentEnd - aggregateContentStart - 1;
            if (assignments <= 0)
            {
                return result;
            }

            var content = (aggregateContentEnd < 0 ? fullLine.Substring(aggregateContentStart) : fullLine.Substring(aggregateContentStart, assignments));

            foreach (var part in content.Split(','))
            {
                var definition = part.Trim(' ').Split(' ');
                if (definition.Length == 2)
                {
                    var assignedComponent = definition[0].ToLowerInvariant();
                    if (!result.Contains(assignedComponent))
                    {
                        result.Add(assignedComponent);
                    }
                }
            }

            return result;
        }

        protected virtual void OnModuleLoaded()
        {
        }

        protected abstract IEnumerable<ICompletionData> ProvideDataOverride(CompletionScope scope, CompletionContext context);

        /// <summary>
        /// Reads the text before "=" as space-separated words. A first word accepted by IsBaseStruc
        /// is a type. "DECL Type Var" gives the second word as the type. A single word is taken as
        /// a variable name. Anything else returns an invalid StrucInfo.
        /// </summary>
        private static StrucInfo GetStrucInfoFromAssignment(string textBeforeEqual)
        {
            var strings = textBeforeEqual.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            // Type Var
            if (strings.Length >= 1 && BaseDataType.IsBaseStruc(strings[0]))
            {
                return new StrucInfo() { Identifier = strings[0], Type = IdentifierType.Type };
            }

            // Decl Type Var
            if (strings.Length >= 2 && strings[0].Equals("decl", StringComparison.InvariantCultureIgnoreCase))
            {
                return new StrucInfo() { Identifier = strings[1], Type = IdentifierType.Type };
            }

            // Var
            if (strings.Length == 1)
            {
                return new StrucInfo() { Identifier = strings[0], Type = IdentifierType.VariableName };
            }

            return new StrucInfo();
        }

        /// <summary>
        /// Excludes the None and Unknown placeholder types, which cannot be written in a
        /// declaration.
        /// </summary>
        private IEnumerable<ICompletionData> LoadBuildInTypes()
        {
            foreach (var dataType in BaseDataType.GetAll())
            {
                if (DataType.None.Equals(dataType) || DataType.Unknown.Equals(dataType))
                {
                    continue;
                }

                yield return new BaseDataTypeCompletionData(dataType);
            }
        }

        private void OnModelLoaded(ILazyLoadingModel lazyModel, object path)
        {
            // Callbacks that find no module for the path leave Module null, so ProvideData keeps
            // returning nothing.
            this.Module = lazyModel.Model.GetModule((string)path);
            if (this.Module != null)
            {
                this.OnModuleLoaded();
            }
        }

        #endregion
    }
}
