namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.CipSafety
{
    /// <summary>
    /// The public interface for the Cip Safety API.
    /// </summary>
    public interface ICipSafety
    {
        /// <summary>
        /// Gets the Cip safety IP address.
        /// </summary>
        CipSafetyIpAddress CipSafetyIpAddress { get; }

        /// <summary>
        /// Gets the Cip safety SNN date.
        /// </summary>
        CipSafetySnnDate CipSafetySnnDate { get; }

        /// <summary>
        /// Gets the Cip safety SNN time.
        /// </summary>
        CipSafetySnnTime CipSafetySnnTime { get; }

        /// <summary>
        /// Gets the Cip safety SNN input method.
        /// </summary>
        CipSafetySnnInputMethod CipSafetySnnInputMethod { get; }
    }
}
