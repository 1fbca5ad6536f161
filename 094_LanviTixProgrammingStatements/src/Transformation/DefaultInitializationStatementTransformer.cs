/*
 * Turns the nested INI fold of a KRL program into one DefaultInitializationStatement and writes it
 * back. The outer fold must be followed, possibly after empty lines, by a BASISTECH INI fold and
 * then a USER INI fold. The first is kept as raw KRL text, and the second is transformed into
 * child statements. Its priority is 2, against -1 for the other transformers here.
 * GetStatementTransformationCount counts the prepared folds that match this pattern.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;

namespace LanviTix.Programming.Statements.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class DefaultInitializationStatementTransformer :
        StatementTransformer<DefaultInitializationStatement, IKrlFold>
    {
        public override int Priority => 2;

        public override void TransformToKrl(
            DefaultInitializationStatement statement,
            ILanviTixStatementTransformationContext context)
        {
            // Writes the exact fold markers that IsDefaultInitializationFold and GetIniFolds look
            // for, so the written code is recognised again when read back.
            context.AppendLine(";FOLD INI;%{PE}");
            context.AppendLine(";FOLD BASISTECH INI");
            context.AppendLine(statement.InitializationCode);
            context.AppendLine(";ENDFOLD (BASISTECH INI)");
            context.AppendLine(";FOLD USER INI");
            // User statements are transformed recursively, while the BASISTECH part is emitted as
            // stored text.
            context.TransformAndAppendLine(statement.Statements);
            context.AppendLine(";ENDFOLD (USER INI)");
            context.Append(";ENDFOLD (INI)");
        }

        public override int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            return context.Statements.SelectFoldStatements(IsDefaultInitializationFold).Count();
        }

        public override void TransformToSimStatement(IKrlFold statement, IKrlToLanviTixTransformationContext context)
        {
            // Relies on both inner folds being found, as IsDefaultInitializationFold requires; a
            // null out value would fail on the calls below.
            GetIniFolds(statement, out IKrlFold basisIniFold, out IKrlFold userIniFold);

            DefaultInitializationStatement defaultInitializationStatement =
                context.AddStatement<DefaultInitializationStatement>();
            defaultInitializationStatement.InitializationCode = basisIniFold.GetInnerStatements().GetKrl();
            context.Transform(userIniFold.GetInnerStatements(), defaultInitializationStatement);
        }

        private static bool IsDefaultInitializationFold(IKrlFold fold)
        {
            // Value must equal "INI;%{PE}" ignoring case, which is the text TransformToKrl writes
            // after ";FOLD ".
            if (!"INI;%{PE}".Equals(fold.Value, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            GetIniFolds(fold, out IKrlFold basisIniFold, out IKrlFold userIniFold);
            return basisIniFold != null && userIniFold != null;
        }

        /// <summary>
        /// Both outs start null and are filled in order. A missing or misnamed BASISTECH fold
        /// leaves both null, and a missing USER fold leaves only the basis fold set.
        /// </summary>
        private static void GetIniFolds(IKrlFold iniFold, out IKrlFold basisIniFold, out IKrlFold userIniFold)
        {
            basisIniFold = null;
            userIniFold = null;

            IKrlFold fold = GetNextFold(iniFold);
            if (fold == null || !"BASISTECH INI".Equals(fold.Value, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            basisIniFold = fold;
            // The search for the USER fold starts after the basis fold's ENDFOLD, so statements
            // inside the basis fold are skipped.
            fold = GetNextFold(basisIniFold.EndFold);
            if (fold == null || !"USER INI".Equals(fold.Value, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            userIniFold = fold;
        }

        /// <summary>
        /// Returns the next statement if it is a fold. Otherwise it walks over a run of empty lines
        /// and returns the fold that ends the run; any other statement in between gives null. For
        /// example, fold, empty, empty, fold returns the last fold, but fold, assignment, fold
        /// returns null.
        /// </summary>
        private static IKrlFold GetNextFold(IKrlStatement fold)
        {
            if (fold.Next is IKrlFold folded)
            {
                return folded;
            }

            for (IKrlEmptyLine emptyLine = fold.Next as IKrlEmptyLine; emptyLine != null; emptyLine = emptyLine.Next as IKrlEmptyLine)
            {
                if (emptyLine.Next is IKrlFold foldedLine)
                {
                    return foldedLine;
                }
            }

            return null;
        }
    }
}
