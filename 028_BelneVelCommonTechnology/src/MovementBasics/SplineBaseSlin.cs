#pragma warning disable 109
namespace BelneVel.Common.Technology.MovementBasics
{
	using System.Windows;
	using BelneVel.Common.ApplicationServices;
	using BelneVel.CoreUtil;
	using BelneVel.Krl;
	using Krl = BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.MovementBasics.Behaviours;

	/// <summary>
	/// Connector of Spline to SlindatenContainer.
	/// </summary>
	public class SplineBaseSlin
        : SplineBaseDefaults
	{
		#region Constructors

		/// <summary>
		/// Each instance gets its own new MovementBehaviourSlin.
		/// </summary>
		public SplineBaseSlin()
            : base(new MovementBehaviourSlin())
		{
        }

        #endregion

        /// <summary>
        /// Partial method for overrides in sub classes that have a linked condition.
        /// </summary>
        public virtual void OnKrlModelCreated(Krl.StatementList krlStatements)
        {
        }

        /// <summary>
        /// Calls <see cref="BlockBase.OnGenerateKrlModel"/> and
        /// <see cref="OnKrlModelCreated(Krl.StatementList)"/> in this order.
        /// </summary>
        protected internal override Krl.StatementList OnGenerateKrlModel(Krl.StatementList statements)
        {
            // The hook runs first, on the incoming list, and the value returned is the one from
            // the base call. Swapping these lines changes which statements the hook can see.
            OnKrlModelCreated(statements);
            return base.OnGenerateKrlModel(statements);
        }
	}
}
#pragma warning restore
