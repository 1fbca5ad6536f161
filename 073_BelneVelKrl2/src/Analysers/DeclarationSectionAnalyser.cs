/*
 * Checks each function in source and sub files and reports every declaration that appears after
 * the first executable statement. The top-level pass walks the statements in order and skips empty
 * lines, folds, fold ends and interrupt declarations. While only declarations have been seen, the
 * most recent one is kept as the last good declaration. Once any other statement appears, every
 * later declaration is reported, and so is any declaration found inside nested containers, IF/ELSE
 * branches or SWITCH blocks. The recursive walks for those nested blocks start already in the
 * "executable statement seen" state.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.ControlFlow;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{

    /// <summary>
    /// Analyses the Declaration Section of the Source and Sub files to be sure that all Declaration are made before first execution statement.
    /// This analyzer does not validate Dat Files
    /// </summary>
    public class DeclarationSectionAnalyser : BackgroundAnalyser
    {
        #region Constants and Fields

        /// <summary>
        /// </summary>
        private const string DeclarationNotInDeclarationPart = "DeclarationNotInDeclarationPart";

        /// <summary>
        /// </summary>
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref = "DeclarationSectionAnalyser" /> class.
        /// </summary>
        public DeclarationSectionAnalyser()
        {
            this.defaultIds = new Dictionary<string, AnalyserResultType>
                {
                    {
                        DeclarationNotInDeclarationPart,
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
            // No suppression check is made here; every function of the module is validated.
            this.ValidateModule(module, filePath);
        }

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override FileType GetAnalyserType()
        {
            // The flags are combined, so the analyser applies to both source and sub files.
            return FileType.Src | FileType.Sub;
        }

        #endregion

        #region Methods

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Returns a fresh analyser; nothing from this instance is carried over.
            return new DeclarationSectionAnalyser();
        }

        /// <summary>
        /// </summary>
        /// <param name="function"></param>
        /// <param name="filePath"></param>
        private void ValidateDeclarationsBeforeStatements(IKrlFunction function, string filePath)
        {
            // A missing function or statement list ends the check without results.
            if (function?.Statements == null)
                return;

            this.ValidateDeclarationsBeforeStatements(function.Statements, false, filePath, null);
        }

        /// <summary>
        /// </summary>
        /// <param name="statements"></param>
        /// <param name="foundNotDeclStatement"></param>
        /// <param name="filePath"></param>
        private void ValidateDeclarationsBeforeStatements(
            IEnumerable<IKrlStatement> statements, bool foundNotDeclStatement, string filePath, IKrlDeclaration lastDeclaration)
        {
            // foundNotDeclStatement and lastDeclaration are per-call copies; changes made in a
            // nested call do not reach the caller's loop.
            foreach (var statement in statements)
            {
                // Skipped statements neither end the declaration part nor count as declarations.
                if (IsNotRelevant(statement))
                    continue;

                var declaration = statement as IKrlDeclaration;
                if (declaration != null)
                {
                    // Example: DECL a; DECL b; a=1; DECL c reports c with b as LastDeclaration.
                    if (foundNotDeclStatement)
                    {
                        var result = new AnalyserResult(this, DeclarationNotInDeclarationPart)
                                         {
                                             Path = filePath,
                                             Line = statement.Line,
                                             Column = declaration.Column,
                                             Message = AnalyserResources.DeclarationNotInDeclarationPart,
                                             Node = statement
                                         };
                        // The offending declaration and the last valid one are attached for later
                        // use by consumers of the result.
                        result.AddUserData("WrongDeclaration", declaration).AddUserData("LastDeclaration", lastDeclaration);
                        this.AddResult(result);
                    }
                    // lastDeclaration only advances while still inside the leading declaration
                    // part, so it stays at the final declaration before the first executable
                    // statement.
                    if (!foundNotDeclStatement)
                    {
                        lastDeclaration = declaration;
                    }
                }
                else
                {
                    // From here on, every declaration in this sequence is reported.
                    foundNotDeclStatement = true;

                    var stmtContainer = statement as IStatementContainer;
                    if (stmtContainer != null)
                    {
                        // Nested blocks are always searched with the flag set, so a declaration
                        // inside them is reported even when the block is the first statement.
                        this.ValidateDeclarationsBeforeStatements(stmtContainer.Statements, true, filePath, lastDeclaration);
                    }
                    else
                    {
                        var ifStmt = statement as If;
                        if (ifStmt != null)
                        {
                            // Both THEN and ELSE branches are searched; the ELSE branch only when
                            // present.
                            this.ValidateDeclarationsBeforeStatements(ifStmt.ThenStatements.GetStatements(), true, filePath, lastDeclaration);
                            if (ifStmt.ElseStatements != null)
                                this.ValidateDeclarationsBeforeStatements(ifStmt.ElseStatements.GetStatements(), true, filePath, lastDeclaration);
                        }

                        // SWITCH statements are searched through their combined statement list.
                        var swStmt = statement as Switch;
                        if (swStmt != null)
                            this.ValidateDeclarationsBeforeStatements(swStmt.GetStatements(), true, filePath, lastDeclaration);
                    }
                }
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="statement"></param>
        /// <returns></returns>
        private static bool IsNotRelevant(IKrlStatement statement)
        {
            if (statement is IKrlEmptyLine)
                return true;

            if (statement is IKrlFold)
                return true;

            if (statement is IKrlEndFold)
                return true;

            // Interrupt declarations are ignored here, so their position never ends or breaks the
            // declaration part.
            if (statement is InterruptDeclaration)
                return true;

            return false;
        }

        /// <summary>
        /// </summary>
        /// <param name="module"></param>
        /// <param name="filePath"></param>
        private void ValidateModule(IKrlModule module, string filePath)
        {
            foreach (var function in module.SourceFile.GetFunctions())
                this.ValidateDeclarationsBeforeStatements(function, filePath);
        }

        #endregion Methods
    }
}
