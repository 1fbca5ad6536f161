#pragma warning disable 109
namespace BelneVel.Common.Technology.MovementBasics
{
	using System.Windows;
	using Syritia.Components;
	using BelneVel.Common.ApplicationServices;
	using BelneVel.CoreUtil;
	using BelneVel.Krl;
	using Krl = BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.MovementBasics.Behaviours;

	/// <summary>
	/// Connector of Spline to SplinedatenContainer and SplineMDatenContainer.
	/// </summary>
	public class SplineBaseSplBlock : BlockBase
	{
		#region Constructors

		/// <summary>
		/// Every instance is fixed to a new MovementBehaviourSplineBlock; callers cannot supply a
		/// different behaviour.
		/// </summary>
		public SplineBaseSplBlock()
                    : base(new MovementBehaviourSplineBlock())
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
            // The hook runs before base generation, so it sees the list as passed in, before
            // anything the base call adds. The method returns whatever the base returns, not the
            // list the hook handled.
            OnKrlModelCreated(statements);
            return base.OnGenerateKrlModel(statements);
        }
	}
}
#pragma warning restore
