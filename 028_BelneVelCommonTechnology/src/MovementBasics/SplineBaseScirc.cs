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
	/// Connector of Spline to ScircdatenContainer.
	/// </summary>
	public class SplineBaseScirc
        : SplineBaseDefaults
	{
		#region Constructors

		/// <summary>
		/// Each instance gets its own new MovementBehaviourScirc.
		/// </summary>
		public SplineBaseScirc()
            : base(new MovementBehaviourScirc())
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
            // The hook receives the list before the base call and cannot see anything the base
            // adds. Its edits reach the result only if the base keeps the same list.
            OnKrlModelCreated(statements);
            return base.OnGenerateKrlModel(statements);
        }
	}
}
#pragma warning restore
