using BRAVIDOR.KRC.VW.Design;
using BRAVIDOR.KRC.VW.Design.Interfaces;
using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.VWCodeGenerator
{
    public class KrlVwMoveFoldStatement : KRLTechFoldStatement
    {
        protected int firstPointIndex;
        protected int secondPointIndex = -1;
        protected static int nextPointIndex = 1;
        protected string textWithoutBase;

        public KrlVwMoveFoldStatement(TreeNode motion, string command)
            : this(motion, command, null)
        {
        }

        public KrlVwMoveFoldStatement(TreeNode motion, string command, string variant)
            : base(string.Empty, FoldAttributes.OnlyCollapseMode | FoldAttributes.KrlStatement, "KUKATPVW", command, variant)
        {
        }

        public virtual KRLTypeMemberCollection GetVarDeclarations()
        {
            return new KRLTypeMemberCollection();
        }

        public virtual void TerminateCodeGeneration()
        {
        }

        public virtual void SetEmptySpsFoldAttribute(KRLStatementCollection stms)
        {
        }

        protected virtual void SetPointAndTriggerNumber(IFoldExtension motionNode)
        {
        }

        protected virtual void AddTriggerStatement(int triggerIndex)
        {
        }

        protected virtual void AddMparams()
        {
        }

        protected virtual void AddMoveCommand()
        {
        }
    }
}
