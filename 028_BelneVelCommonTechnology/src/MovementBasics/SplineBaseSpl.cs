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
	/// Connector of Spline to SplindatenContainer.
	/// </summary>
	public class SplineBaseSpl
        : SplineBaseDefaults
	{
		#region Constructors

		/// <summary>
		/// Each instance gets its own new MovementBehaviourSpl.
		/// </summary>
		public SplineBaseSpl()
            : base(new MovementBehaviourSpl())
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
            // The hook runs on the incoming list before the base call, so an override sees no
            // statements the base adds. The result comes from the base.
            OnKrlModelCreated(statements);
            return base.OnGenerateKrlModel(statements);
        }
	}
}
#pragma warning restore
