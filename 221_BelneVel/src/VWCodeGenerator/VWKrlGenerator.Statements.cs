using System;
using BelneVel.ElraVio;
using BelneVel.KrcFileLib.Code.KRLDOM;
using BRAVIDOR.KRC.VW.Design;

namespace BelneVel.VWCodeGenerator
{
    public partial class VWKrlGenerator
    {
        /// <summary>
        /// "Wait for sequence start": the start block of a sequence module (the PENTER loop label
        /// that the sequence end jumps back to, and its interrupts).
        /// </summary>
        private void ProcessFolgeWait(TreeNode thisStatement)
        {
            try
            {
                mainMethode.Statements.Add(new KRLSnippetStatement(FoldConstants.startFolge + "\r\n" + FoldConstants.endFold));
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), thisStatement.SourceString.Trim()));
            }
        }

        /// <summary>
        /// Start of a macro: the macro start code of the module type.
        /// </summary>
        private void ProcessMakroAnfang(TreeNode thisStatement)
        {
            try
            {
                mainMethode.Statements.AddRange(AddMakroStartCode());
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), thisStatement.SourceString.Trim()));
            }
        }

        /// <summary>
        /// Position flag of a motion: the flag takes the comparison's value when the trigger of
        /// the motion fires.
        /// </summary>
        private void ProcessPosFlag(TreeNode thisStatement)
        {
            try
            {
                PositionFlag posFlag = (PositionFlag)thisStatement;
                string source = posFlag.SourceString.Trim();
                KrlVwSpsFoldStatement posFlagFold = new KrlVwSpsFoldStatement(source, "VW_SPS", "POSFLAG", currentParentFold.MakeSecondTrigger, new string[] { null, source, "POSFLAG" });
                currentExpressionString.Length = 0;
                posFlag.Comparison.ReadValue(callbackSet);
                posFlagFold.TriggerStatements.Add(new KRLSnippetStatement(string.Format("{0}=({1})", FoldConstants.GetKrlExpression(posFlag.TheFlag), currentExpressionString)));
                currentParentFold.SpsStatements.Add(posFlagFold);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), thisStatement.SourceString.Trim()));
            }
        }
    }
}
