namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    ///     The DescriptionElement class is an abstract class that is the basis of all SDIO groups and parameter classes.
    /// </summary>
    public abstract class DescriptionElement
    {
        /// <summary>
        ///     Gets the tag affiliated with this object if any, for instance: <parameter ID="estopOutLogic" tag="WorkAreaSafety">.
        /// </summary>
        public string Tag { get; internal set; }
    }
}
