using System;
using System.Linq;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore.Statements;
using Landalia.TechnologyCore;
using MotionStatementType = LanviTix.ProgrammingCore.Statements.MotionStatementType;

namespace UX.LanviTix.ProcessLayer.ArcWelding.UnitTests.Extensions
{
    /// <summary>
    /// Static helpers that map a motion statement onto an inline form of the "ArcTechBasic"
    /// technology, and recognise statements already converted to ArcOn, ArcSwi or ArcOff.
    /// </summary>
    public static class InlineFormMotionStatementExtensionsImplementation
    {
        /// <summary>
        /// Checks if the given motionInlineForm can be converted to ArcOff.
        /// </summary>
        /// <param name="motionInlineForm">Given motionInlineForm.</param>
        /// <returns>True, if the the motionInlineForm can be converted to an ArcOff, false otherwise.</returns>
        public static bool CanConvertToArcOff (InlineFormMotionStatement motionInlineForm)
        {
            return CanConvertTo(motionInlineForm, "ArcOff");
        }

        /// <summary>
        /// Checks if the given motionInlineForm can be converted to ArcOn.
        /// </summary>
        /// <param name="motionInlineForm">Given motionInlineForm.</param>
        /// <returns>True, if the the motionInlineForm can be converted to an ArcOn, false otherwise.</returns>
        public static bool CanConvertToArcOn (InlineFormMotionStatement motionInlineForm)
        {
            return CanConvertTo(motionInlineForm, "ArcOn");
        }

        /// <summary>
        /// Checks if the given motionInlineForm can be converted to ArcSwi.
        /// </summary>
        /// <param name="motionInlineForm">Given motionInlineForm.</param>
        /// <returns>True, if the the motionInlineForm can be converted to an ArcSwi, false otherwise.</returns>
        public static bool CanConvertToArcSwi (InlineFormMotionStatement motionInlineForm)
        {
            return CanConvertTo(motionInlineForm, "ArcSwi");
        }

        /// <summary>
        /// Converts the given motionInlineForm to ArcOff.
        /// </summary>
        /// <param name="motionInlineForm">Given motionInlineForm.</param>
        public static void ConvertToArcOff (InlineFormMotionStatement motionInlineForm)
        {
            ConvertToArc(motionInlineForm, "ArcOff");
        }

        /// <summary>
        /// Converts the given motionInlineForm to ArcOn.
        /// </summary>
        /// <param name="motionInlineForm">Given motionInlineForm.</param>
        public static void ConvertToArcOn (InlineFormMotionStatement motionInlineForm)
        {
            ConvertToArc(motionInlineForm, "ArcOn");
        }

        /// <summary>
        /// Convert the given motionInlineForm to ArcSwi.
        /// </summary>
        /// <param name="motionInlineForm">Given motionInlineForm.</param>
        public static void ConvertToArcSwi (InlineFormMotionStatement motionInlineForm)
        {
            ConvertToArc(motionInlineForm, "ArcSwi");
        }

        /// <summary>
        /// Checks if the given motion inline form is an arc off inline form.
        /// </summary>
        /// <param name="motionInlineForm">Given inline form.</param>
        /// <returns>True, if the given inline form represents a ArcOff, false otherwise.</returns>
        public static bool IsArcOff (ITechnologyStatement motionInlineForm)
        {
            return IsArcMotion(motionInlineForm, "ArcTechBasic/ArcOff");
        }

        /// <summary>
        /// Checks if the given motion inline form is an arc on inline form.
        /// </summary>
        /// <param name="motionInlineForm">Given inline form.</param>
        /// <returns>True, if the given inline form represents a ArcOn, false otherwise.</returns>
        public static bool IsArcOn (ITechnologyStatement motionInlineForm)
        {
            return IsArcMotion(motionInlineForm, "ArcTechBasic/ArcOn");
        }

        /// <summary>
        /// Checks if the given motion inline form is an arc swi inline form.
        /// </summary>
        /// <param name="motionInlineForm">Given inline form.</param>
        /// <returns>True, if the given inline form represents a ArcSwi, false otherwise.</returns>
        public static bool IsArcSwi (ITechnologyStatement motionInlineForm)
        {
            return IsArcMotion(motionInlineForm, "ArcTechBasic/ArcSwi");
        }

        /// <summary>
        /// Returns false, rather than throwing, when the robot has no "ArcTechBasic" technology or
        /// no matching inline form; only a null statement throws.
        /// </summary>
        private static bool CanConvertTo (InlineFormMotionStatement motionInlineForm, string arcCommandType)
        {
            if (motionInlineForm == null)
                throw new ArgumentNullException(nameof(motionInlineForm));

            // TechnologyManager may be null; the null-conditional turns that case into a null
            // technology, which is treated as "cannot convert".
            var tech = motionInlineForm.TechnologyManager
                                       ?.GetTechnology(motionInlineForm.GetRobot(), "ArcTechBasic");
            if (tech == null)
                return false;
            // A form matches when its name starts with the command type (ordinal, case-sensitive)
            // and its motion equals the one derived from the statement's kind and type.
            // GetMotionFor throws NotSupportedException for other statement types, so this check
            // does not simply return false for them.
            if (!tech.GetInlineForms().OfType<IMotionInlineForm>().Where(x => x.Name.StartsWith(arcCommandType, StringComparison.Ordinal) && x.Motion == GetMotionFor(motionInlineForm.MotionKind, motionInlineForm.MotionType)).Any())
                return false;
            return true;
        }

        /// <summary>
        /// Uses the same lookup as CanConvertTo but throws InvalidOperationException when no
        /// technology or form is found, so callers should check CanConvertTo first.
        /// </summary>
        private static void ConvertToArc (this InlineFormMotionStatement motionInlineForm, string arcCommandType)
        {
            if (motionInlineForm == null)
                throw new ArgumentNullException(nameof(motionInlineForm));

            var tech = motionInlineForm.TechnologyManager
                                       ?.GetTechnology(motionInlineForm.GetRobot(), "ArcTechBasic");
            if (tech == null)
                throw new InvalidOperationException("Could not find technology ArcTechBasic.");
            // The query is lazy: Any and First each enumerate it again, calling GetMotionFor per
            // element.
            var candidates = tech.GetInlineForms().OfType<IMotionInlineForm>().Where(x => x.Name.StartsWith(arcCommandType, StringComparison.Ordinal) && x.Motion == GetMotionFor(motionInlineForm.MotionKind, motionInlineForm.MotionType));
            if (!candidates.Any())
                throw new InvalidOperationException("Could not find technology command.");
            // When several forms match, the first in the technology's order is used.
            motionInlineForm.ConvertTo(candidates.First());
        }

        /// <summary>
        /// Maps a statement to the technology's motion enum. MotionKind.Ptp gives absolute motions;
        /// every other kind gives the Rel variants, e.g. a Lin statement of a non-Ptp kind becomes
        /// LinRel.
        /// </summary>
        private static Motion GetMotionFor (MotionKind motionKind, MotionStatementType type)
        {
            if (motionKind == MotionKind.Ptp)
            {
                switch (type)
                {
                    case MotionStatementType.Ptp:
                        return Motion.Ptp;
                    case MotionStatementType.Lin:
                        return Motion.Lin;
                    case MotionStatementType.Circ:
                        return Motion.Circ;
                    default:
                        throw new NotSupportedException("Only MotionStatementType Ptp, Circ, and Lin are supported, but was: " + type);
                }
            }
            else
            {
                switch (type)
                {
                    case MotionStatementType.Ptp:
                        return Motion.PtpRelative;
                    case MotionStatementType.Lin:
                        return Motion.LinRel;
                    case MotionStatementType.Circ:
                        return Motion.CircRel;
                    default:
                        throw new NotSupportedException("Only MotionStatementType Ptp, Circ, and Lin are supported, but was: " + type);
                }
            }
        }

        /// <summary>
        /// Recognition relies only on the "InlineFormIdentifier" property, whose value must begin
        /// with "ArcTechBasic/" plus the command name, e.g. "ArcTechBasic/ArcOn".
        /// </summary>
        private static bool IsArcMotion (ITechnologyStatement motionInlineForm, string arcCommandType)
        {
            // Null throws ArgumentException here, unlike ArgumentNullException in the conversion
            // helpers.
            if (motionInlineForm == null)
                throw new ArgumentException("MotionInlineForm must not be null.");
            var prop = motionInlineForm.GetProperty("InlineFormIdentifier");
            // A missing identifier property means "not an arc statement". The prefix test uses the
            // current culture, unlike the ordinal comparison used when converting.
            return prop != null ? prop.Value.ToString().StartsWith(arcCommandType) : false;
        }
    }
}
