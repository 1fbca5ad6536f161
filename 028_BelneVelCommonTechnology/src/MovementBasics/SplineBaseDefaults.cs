/*
 * Abstract spline base that accepts only a MovementBehaviourSplineDefault; the SCIRC, SLIN and SPL
 * spline classes derive from it.
 */
#pragma warning disable 109
namespace BelneVel.Common.Technology.MovementBasics
{
    using System.Windows;
    using BelneVel.Common.ApplicationServices;
    using BelneVel.Common.Technology.MovementBasics.Behaviours;
    using BelneVel.Common.Technology.Krl;

    /// <summary>
    /// Base class for Splines in an Spline with @$DEFAULT.
    /// </summary>
    public abstract class SplineBaseDefaults
        : SplineBase
    {
        #region Constructors

        /// <summary>
        /// Protected, so only subclasses construct it; each passes a newly created behaviour
        /// straight through to SplineBase.
        /// </summary>
        protected SplineBaseDefaults(MovementBehaviourSplineDefault movementBehaviour)
            : base(movementBehaviour)
        {
        }

        #endregion
    }
}
#pragma warning restore
