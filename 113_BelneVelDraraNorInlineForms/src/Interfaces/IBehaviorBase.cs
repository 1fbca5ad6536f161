namespace BelneVel.DraraNor.InlineForms.Interfaces
{
    using BelneVel.DraraNor.InlineForms.NameGenerators;

    /// <summary>
    /// The interface for the behavior class.
    /// </summary>
    public interface IBehaviorBase
    {
        /// <summary>
        /// Gets the index of the helppoint.
        /// </summary>
        int HelpPointIndex { get; }

        /// <summary>
        /// Gets the name of the HelpPoint.
        /// </summary>
        HelpPointName HelpPointName { get; }

        /// <summary>
        /// Gets the behavior specific help point parameter name.
        /// </summary>
        string HelpPointParameterName { get; }

        /// <summary>
        /// Gets a value indicating whether this movement needs a help point. Overrides the
        /// value of the base class.
        /// </summary>
        bool NeedsHelpPoint { get; }

        /// <summary>
        /// Gets the index of the point.
        /// </summary>
        int PointIndex { get; }

        /// <summary>
        /// Gets the value of the current next free place in the robot plc on open of the form.
        /// </summary>
        int NextFreeSpsOnOpen { get; }

        /// <summary>
        /// Gets the name of the TargetPoint.
        /// </summary>
        PointName PointName { get; }

        /// <summary>
        /// Gets the behavior specific point parameter name.
        /// </summary>
        string PointParameterName { get; }

        /// <summary>
        /// Gets the behavior specific second index.
        /// </summary>
        int SecondTriggerNumber { get; }

        /// <summary>
        /// Gets the number of the plc trigger.
        /// </summary>
        int TriggerNumber { get; }

        /// <summary>
        /// Gets the ilf string for the trigger.
        /// </summary>
        string TriggerParameter { get; }

        /// <summary>
        /// Gets the behavior specific trigger parameter name.
        /// </summary>
        string TriggerParameterName { get; }

        /// <summary>
        /// This method returns a string with the point index and trigger number parameters which
        /// change their order depending on the behavior.
        /// </summary>
        /// <returns>The concatenated point index and trigger number</returns>
        string GetPointAndTriggerParameter();
    }
}
