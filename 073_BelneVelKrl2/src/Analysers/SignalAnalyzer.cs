/*
 * Reports Signal statements whose GetSignalType is NotValid, as errors with the id SignalNotValid.
 * Analyse first stores the module as rootModule and caches the global suppression flag. It then
 * passes each declaration of the dat file's list and each top-level statement of every source
 * function to AnalyzeStatement. AnalyzeStatement ignores statements that are not Signal, and
 * ignores every statement in a System module. PrintAnalyzerError honours a suppression comment on
 * the signal's identifier and stores the identifier's parent in Userdata under the "Signal" key.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Core;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    public class SignalAnalyzer : BackgroundAnalyser
    {
        #region private fields

        /// <summary>
        /// Refreshed by SetSuppressInformation at the start of each Analyse call, before any
        /// statement is checked.
        /// </summary>
        private bool isSignalNotValidSuppressed;

        private const string SignalNotValid = "SignalNotValid";

        /// <summary>
        /// Set at the start of each Analyse call. AnalyzeStatement reads its ModuleType, so
        /// statements must not be analysed before Analyse has assigned it.
        /// </summary>
        private Module rootModule;

        #endregion

        public SignalAnalyzer()
        {
            DefaultResultTypes = new Dictionary<string, AnalyserResultType>
            {
                {SignalNotValid, AnalyserResultType.Error}
            };
        }

        /// <summary>
        /// Getter-only property, assigned once in the constructor.
        /// </summary>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }

        public override void Analyse(IKrlModule module, string filePath)
        {
            rootModule = module.AsModule();
            SetSuppressInformation();

            if (module.HasDatFile())
            {
                foreach (IKrlDeclaration declaration in module.DatFile.DeclarationList)
                {
                    AnalyzeDeclaration(filePath, declaration);
                }
            }
            if (module.HasSourceFile())
            {
                foreach (IKrlFunction function in module.SourceFile.GetFunctions())
                {
                    AnalyzeDeclaration(filePath, function);
                }
            }
        }

        public override FileType GetAnalyserType()
        {
            return FileType.All;
        }

        public override object Clone()
        {
            return new SignalAnalyzer();
        }

        #region AnalyzeFunction

        /// <summary>
        /// Only the function's top-level statements are examined; nested blocks are not descended
        /// into.
        /// </summary>
        private void AnalyzeDeclaration(string filePath, IKrlFunction function)
        {
            foreach (IKrlStatement statement in function.Statements)
            {
                AnalyzeStatement(statement, filePath);
            }
        }

        private void AnalyzeDeclaration(string filePath, IKrlDeclaration declaration)
        {
            {
                // A declaration is checked only if it is also a statement; any other declaration
                // is skipped.
                if (declaration is IKrlStatement st)
                    AnalyzeStatement(st, filePath);
            }
        }

        private void AnalyzeStatement(IKrlStatement statement, string filePath)
        {
            Signal sigStatement = statement as Signal;
            if (sigStatement == null)
            {
                return;
            }

            // Tested after the Signal check, so System modules still walk their statements but
            // never report.
            if (rootModule.ModuleType == ModuleType.System)
            {
                return;
            }

            if (sigStatement.GetSignalType() == SignalType.NotValid &&
                !isSignalNotValidSuppressed)
            {
                PrintAnalyzerError(filePath, sigStatement.Identifier, AnalyserResources.SignalCouldBeOut, SignalNotValid);
            }
        }

        private void PrintAnalyzerError(string filePath, IKrlIdentifier identifier, string message, string messageId)
        {
            if (IsSuppressed(GetComment(identifier), messageId))
                return;

            var result = new AnalyserResult(this, messageId)
            {
                Line = identifier.Line,
                Column = identifier.Column,
                Message = string.Format(message, identifier.ToKrl()),
                Length = identifier.EndColumn - identifier.Column,
                Path = filePath,
                Node = identifier
            };
            result.Userdata[nameof(Signal)] = identifier.Parent;
            AddResult(result);
        }

        #endregion

        private void SetSuppressInformation()
        {
            isSignalNotValidSuppressed = IsSuppressed(SignalNotValid);
        }
    }
}
