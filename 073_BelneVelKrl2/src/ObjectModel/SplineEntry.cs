namespace BelneVel.Krl2.ObjectModel
{
    using Contracts;

    /// <summary>
    /// Base for everything that can sit inside a SPLINE block; Block is set by SplineBlock when the
    /// entry is added or inserted.
    /// </summary>
    internal abstract class SplineEntry : Statement, IKrlSplineElement
    {
        #region Implementation of IKrlSplineElement

        /// <summary>
        /// Gets or sets the spline block this <see cref="SplineEntry"/> belongs to.
        /// </summary>
        /// <value>The spline block this <see cref="SplineEntry"/> belongs to.</value>
        public IKrlSplineBlock Block { get; internal set; }

        #endregion
    }
}
