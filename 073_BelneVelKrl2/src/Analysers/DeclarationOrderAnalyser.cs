/*
 * Reports declarations whose custom data type is declared on a later line than the declaration
 * that uses it. Data files are checked through the module's declaration list. Other files are
 * checked per function, over the run of declarations at the start of its body. In both paths each
 * type name is resolved once to its type declaration and cached for the rest of the pass. An error
 * is raised whenever that type declaration's line is greater than the using declaration's line.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Analysers
{
using BelneVel.Krl2.ObjectModel;
using ObjectModel;

    /// <summary>
    /// </summary>
    public class DeclarationOrderAnalyser : BackgroundAnalyser
    {
        #region Constants and Fields

        /// <summary>
        /// </summary>
        private const string DeclarationOrderError = "DeclarationOrderError";

        /// <summary>
        /// </summary>
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref = "DeclarationOrderAnalyser" /> class.
        /// </summary>
        public DeclarationOrderAnalyser()
        {
            // The only message id is registered as an Error.
            this.defaultIds = new Dictionary<string, AnalyserResultType>
                {
                    {
                        DeclarationOrderError,
                        AnalyserResultType.Error
                    }
                };
        }
        #endregion

        #region Properties

        /// <summary>
        ///   Gets the default message ids.
        /// </summary>
        /// <value>The default message ids.</value>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get
            {
                return this.defaultIds;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// </summary>
        /// <param name="module"></param>
        /// <param name="filePath"></param>
        public override void Analyse(IKrlModule module, string filePath)
        {
            // Dat-Files cannot be analysed with DEF section folds
            if (filePath.IsDatFile())
            {
                // Suppression is checked in both branches, so a suppressed id skips data files and
                // functions alike.
                if (this.IsSuppressed(DeclarationOrderError))
                    return;

                this.AnalyseDeclarationList(module, filePath);
                return;
            }

            if (this.IsSuppressed(DeclarationOrderError))
                return;

            // Each function gets its own type cache and lookup through GetTypeDeclaration on the
            // function.
            foreach (var function in module.SourceFile.GetFunctions())
                this.AnalyseFunction(function, filePath);
        }

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override FileType GetAnalyserType()
        {
            // The analyser accepts every file type and chooses the path inside Analyse.
            return FileType.All;
        }

        #endregion

        #region Methods

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Returns a fresh analyser; nothing from this instance is carried over.
            return new DeclarationOrderAnalyser();
        }

        /// <summary>
        /// </summary>
        /// <param name="module"></param>
        /// <param name="filePath"></param>
        private void AnalyseDeclarationList(IKrlModule module, string filePath)
        {
            // The cache lives for one call only, mapping each custom type node to the declaration
            // node that defines it.
            var knownTypes = new Dictionary<CustomDataType, IKrlNode>();

            foreach (var declaration in module.DeclarationList.OfType<DeclarationWithDataType>())
            {
                // Declarations of built-in or unresolved types yield null or an unknown type and
                // are skipped.
                var type = declaration.Type.As<CustomDataType>();
                if (type == null || type.IsUnknown())
                    continue;

                IKrlNode declType;
                if (!knownTypes.TryGetValue(type, out declType))
                {
                    // A type with no declaration in the list is skipped without caching, so it is
                    // looked up again the next time it appears.
                    declType = module.DeclarationList.GetTypeDeclaration<ITypeDeclaration>(type.Name);
                    if (declType == null)
                        continue;

                    knownTypes[type] = declType;
                }

                if (declType.Line > declaration.Line)
                {
                    // The highlight spans the type name, from its Column to its EndColumn.
                    var result = new AnalyserResult(this, DeclarationOrderError) {
						Line = declaration.Line, 
						Column = type.Column, 
                        Message = string.Format(AnalyserResources.UsageBeforeDeclaration, type.Name), 
						Length = type.EndColumn - type.Column, 
						Path = filePath, 
						Node = declaration
                    };
                    this.AddResult(result);
                }
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="function"></param>
        /// <param name="filePath"></param>
        private void AnalyseFunction(IKrlFunction function, string filePath)
        {
            var knownTypes = new Dictionary<IKrlCustomDataType, IKrlNode>();

            // Only the leading declarations of the function are considered; later declarations are
            // handled elsewhere.
            var declarations = GetDeclarations(function);
            foreach (var declaration in declarations)
            {
                var type = declaration.Type.As<CustomDataType>();
                if (type == null || type.IsUnknown())
                    continue;

                IKrlNode declType;
                if (!knownTypes.TryGetValue(type, out declType))
                {
                    declType = function.GetTypeDeclaration<ITypeDeclaration>(type.Name);
                    if (declType == null)
                        continue;

                    knownTypes[type] = declType;
                }

                if (declType.Line > declaration.Line)
                {
                    var result = new AnalyserResult(this, DeclarationOrderError) {
						Line = declaration.Line, 
						Column = type.Column, 
                        Message = string.Format(AnalyserResources.UsageBeforeDeclaration, type.Name), 
						Length = type.EndColumn - type.Column, 
						Path = filePath, 
						Node = declaration
                    };
                    this.AddResult(result);
                }
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="function"></param>
        /// <returns></returns>
        private static IEnumerable<IKrlDeclarationWithDataType> GetDeclarations(IKrlFunction function)
        {
            // Declarations are yielded in order; empty lines, folds and fold ends are passed over,
            // and the first other statement ends the sequence.
            foreach (var stmt in function.Statements)
            {
                var decl = stmt as IKrlDeclarationWithDataType;
                if (decl != null)
                    yield return decl;
                else if (!(stmt is IKrlEmptyLine || stmt is Fold || stmt is FoldEnd))
                    break;
            }
        }

        #endregion Methods
    }
}
