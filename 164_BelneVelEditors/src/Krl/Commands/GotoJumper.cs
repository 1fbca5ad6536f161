/*
 * Jumps from a KRL GOTO statement to the label it targets. It opens the statement's file through
 * the environment held in the base class's JumpData, with the label identifier selected.
 */
using JetBrains.Annotations;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Commands
{
    internal class GotoJumper : JumpProviderBase
    {
        #region Fields

        private readonly IKrlGoto gotoStatement;

        #endregion Fields

        #region Construction

        /// <summary>
        /// A null gotoStatement throws ArgumentNullException; jumpData goes to the base without any
        /// check.
        /// </summary>
        public GotoJumper(JumpData jumpData, [NotNull] IKrlGoto gotoStatement)
            : base(jumpData)
        {
            this.gotoStatement = gotoStatement ?? throw new System.ArgumentNullException("gotoStatement");
        }

        #endregion Construction

        #region Methods

        public override void Jump()
        {
            IKrlGotoLabel target = gotoStatement.GetTargetLabel();
            // When the label cannot be resolved, nothing is opened.
            if (target == null)
                return;

            // The selection starts at the label identifier's column and is as long as its name, so
            // a five-character label selects five characters.
            var navigationInfo = new NavigationInfo(target.Line, target.Identifier.Column, target.Identifier.Name.Length);

            JumpData.Environment.Open(gotoStatement.GetPath(), navigationInfo);
        }

        #endregion Methods
    }
}
