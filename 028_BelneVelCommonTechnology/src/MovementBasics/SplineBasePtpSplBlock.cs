/*
 * Block fold built with a MovementBehaviourSplineBlockPtp. Before the base builds its Krl model,
 * the statement list is passed to OnKrlModelCreated.
 */
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics.Behaviours;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.MovementBasics
{
	public class SplineBasePtpSplBlock : BlockBase
	{
		public SplineBasePtpSplBlock() : base(new Behaviours.MovementBehaviourSplineBlockPtp())
		{
		}

		/// <summary>
		/// OnKrlModelCreated is empty here, so subclasses can override it to change the statements
		/// before base processing.
		/// </summary>
		public virtual void OnKrlModelCreated(StatementList krlStatements)
		{
		}

		protected internal override StatementList OnGenerateKrlModel(StatementList statements)
		{
			OnKrlModelCreated(statements);

			return base.OnGenerateKrlModel(statements);
		}



	}
}
