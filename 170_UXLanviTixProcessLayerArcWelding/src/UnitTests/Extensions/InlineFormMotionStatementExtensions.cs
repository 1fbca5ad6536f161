/*
 * Defines nine extension methods on inline-form motion statements for the arc-on, arc-switch and
 * arc-off states. For each state there is a query for whether a statement is in it, a check for
 * whether it can be converted, and the conversion itself. Each method forwards directly to the
 * same-named static method of InlineFormMotionStatementExtensionsImplementation, so behavior,
 * including null handling, is defined there. The visualizations use the Is queries; the seam path
 * creator uses the CanConvert and Convert pairs.
 */
namespace UX.LanviTix.ProcessLayer.ArcWelding.UnitTests.Extensions
{
    using global::LanviTix.Programming.TechnologyCore.Statements;
    using global::LanviTix.ProgrammingCore;

    public static class InlineFormMotionStatementExtensions
    {
        /// <summary>
        /// In the seam path creator, a false result for the last motion leaves the whole path
        /// unconverted.
        /// </summary>
        public static bool CanConvertToArcOff(this InlineFormMotionStatement motionInlineForm)
        {
            return InlineFormMotionStatementExtensionsImplementation.CanConvertToArcOff(motionInlineForm);
        }

        /// <summary>
        /// In the seam path creator, a false result for the first motion leaves the whole path
        /// unconverted.
        /// </summary>
        public static bool CanConvertToArcOn(this InlineFormMotionStatement motionInlineForm)
        {
            return InlineFormMotionStatementExtensionsImplementation.CanConvertToArcOn(motionInlineForm);
        }

        /// <summary>
        /// A false result skips only that one middle motion; the rest of the path is still
        /// converted.
        /// </summary>
        public static bool CanConvertToArcSwi(this InlineFormMotionStatement motionInlineForm)
        {
            return InlineFormMotionStatementExtensionsImplementation.CanConvertToArcSwi(motionInlineForm);
        }

        /// <summary>
        /// The seam path creator calls this only after both end checks have passed.
        /// </summary>
        public static void ConvertToArcOff(this InlineFormMotionStatement motionInlineForm)
        {
            InlineFormMotionStatementExtensionsImplementation.ConvertToArcOff(motionInlineForm);
        }

        public static void ConvertToArcOn(this InlineFormMotionStatement motionInlineForm)
        {
            InlineFormMotionStatementExtensionsImplementation.ConvertToArcOn(motionInlineForm);
        }

        public static void ConvertToArcSwi(this InlineFormMotionStatement motionInlineForm)
        {
            InlineFormMotionStatementExtensionsImplementation.ConvertToArcSwi(motionInlineForm);
        }

        /// <summary>
        /// The arc-off visualization calls this only after its own null check.
        /// </summary>
        public static bool IsArcOff(this InlineFormMotionStatement motionInlineForm)
        {
            return InlineFormMotionStatementExtensionsImplementation.IsArcOff(motionInlineForm);
        }

        public static bool IsArcOn(this InlineFormMotionStatement motionInlineForm)
        {
            return InlineFormMotionStatementExtensionsImplementation.IsArcOn(motionInlineForm);
        }

        public static bool IsArcSwi(this InlineFormMotionStatement motionInlineForm)
        {
            return InlineFormMotionStatementExtensionsImplementation.IsArcSwi(motionInlineForm);
        }
    }
}
