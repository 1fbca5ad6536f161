namespace Landalia.TechnologyCore
{
    using System.Collections.Generic;

    /// <summary>
    /// A technology that converts its motion inline forms into inline forms of another motion.
    /// </summary>
    public interface IMotionInlineFormConverter
    {
        /// <summary>Gets the inline forms of the given motion.</summary>
        IEnumerable<IMotionInlineForm> GetInlineForms(Motion targetMotion);

        /// <summary>Gets the inline forms of the given motion and motion name.</summary>
        IEnumerable<IMotionInlineForm> GetInlineForms(Motion targetMotion, string motionName);

        /// <summary>Gets the names of the inline forms of the given motion.</summary>
        IEnumerable<string> GetTargetInlineFormNames(Motion targetMotion);

        /// <summary>Gets the names of the inline forms the given inline form can be converted into.</summary>
        IEnumerable<string> GetTargetInlineFormNames(IMotionInlineForm inlineForm, Motion targetMotion);

        /// <summary>Gets the names of the inline forms of the given motion and motion name.</summary>
        IEnumerable<string> GetTargetInlineFormNames(Motion targetMotion, string motionName);

        /// <summary>Gets the name of the inline form the given one is converted into for the target motion.</summary>
        bool TryGetConversionTargetName(IMotionInlineForm inlineForm, Motion targetMotion, out string targetName);
    }
}
