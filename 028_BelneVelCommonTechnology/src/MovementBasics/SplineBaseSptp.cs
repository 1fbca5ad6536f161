using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.MovementBasics
{
	/// <summary>
	/// Base for SPTP folds; the constructor is protected so only subclasses can create it.
	/// </summary>
	public class SplineBaseSptp : SplineBaseDefaults
    {
		protected SplineBaseSptp() : base(new Behaviours.MovementBehaviourSptp())
		{
		}

        /// <summary>
        /// Tells the fold to add its individual parameters to the global variables list.
        /// All presets (declarations and initializations) of that list should have been replaced when this method is called.
        /// </summary>
        public virtual void OnKrlModelCreated(StatementList krlStatements)
        {
        }

        /// <summary>
        /// The hook runs before the base so additions become part of the generated model.
        /// </summary>
        protected internal override StatementList OnGenerateKrlModel(StatementList statements)
        {
            OnKrlModelCreated(statements);

            return base.OnGenerateKrlModel(statements);
        }
    }
}
