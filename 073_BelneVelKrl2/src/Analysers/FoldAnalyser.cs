/*
 * Reports FOLD statements that have no matching end fold, in the .dat declaration list and in each
 * function of the source file. Both paths pass every IKrlFold they find to AnalyseFold, which
 * reports the ones whose EndFold is null as information.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    [System.Runtime.InteropServices.Guid("B3C51764-A2DD-47BF-A96F-05502D024F38")]
    public class FoldAnalyser : BackgroundFileAnalyser
    {
        internal const string MissingEndFold = "MissingEndFold";

        private readonly Dictionary<string, AnalyserResultType> defaultIds;


        public FoldAnalyser()
        {
            this.defaultIds = new Dictionary<string, AnalyserResultType>()
            {
                { MissingEndFold, AnalyserResultType.Information }
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get
            {
                return this.defaultIds;
            }
        }

        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            // With MissingEndFold switched off, no function is scanned.
            if (this.IsSuppressed(MissingEndFold))
            {
                return;
            }

            foreach (IKrlFunction function in sourceFile.GetFunctions())
            {
                this.AnalyseFunction(function);
            }
        }

        protected override void AnalyseDatFile(IDatFile datFile)
        {
            // The same switch also stops the .dat scan, so one setting covers both file kinds.
            if (this.IsSuppressed(MissingEndFold))
            {
                return;
            }

            // The declaration list is converted to the concrete DeclarationList through
            // InternalConversionExtensions.As before its folds are listed.
            this.AnalyseDeclarationList(InternalConversionExtensions.As<DeclarationList>(datFile.DeclarationList));
        }

        public override FileType GetAnalyserType()
        {
            return FileType.All;
        }

        public override object Clone()
        {
            return new FoldAnalyser();
        }

        private void AnalyseDeclarationList(IDeclarationList declarationList)
        {
            // Only items of the declaration list that are IKrlFold are checked.
            foreach (IKrlFold foldStatement in declarationList.OfType<IKrlFold>())
            {
                this.AnalyseFold(foldStatement);
            }
        }

        private void AnalyseFold(IKrlFold foldStatement)
        {
            if (foldStatement.EndFold is null)
            {
                // Suppression is read from the fold's own Value, not from an attached comment.
                if (this.IsSuppressed(foldStatement.Value, MissingEndFold))
                {
                    return;
                }

                // No Length is set, so the result carries only the fold's start position.
                AnalyserResult result = new AnalyserResult(this, MissingEndFold)
                {
                    Path = foldStatement.GetPath(),
                    Line = foldStatement.Line,
                    Column = foldStatement.Column,
                    Message = AnalyserResources.MissingEndFold,
                    Node = foldStatement
                };
                this.AddResult(result);
            }
        }

        private void AnalyseFunction(IKrlFunction function)
        {
            // Each function's folds come from its GetStatements sequence.
            foreach (IKrlFold foldStatement in function.GetStatements().OfType<IKrlFold>())
            {
                this.AnalyseFold(foldStatement);
            }
        }
    }
}
