namespace BelneVel.Krl
{
    using System;
    using BelneVel.Krl.Serialization;

    /// <summary>
    /// Represents a trigger in a spline-commando.
    /// Is a wrapper for "<see cref="Trigger"/>" to fit 
    /// in the onion model.
    /// </summary>
    public class SplTrigger : SplineEntry
    {
        public Trigger Trigger { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            // Serialization is delegated in full, so Trigger must be set before writing.
            return Trigger.ToKrl(version, indentationCounter);
        }

        /// <summary>
        /// Source positions come from the wrapped trigger. When it is absent, -1 is returned.
        /// </summary>
        public override int ParsedFromLine
        {
            get { return Trigger == null ? -1 : this.Trigger.ParsedFromLine; }
        }

        public override int ParsedFromColumn
        {
            get { return Trigger == null ? -1 : this.Trigger.ParsedFromColumn; }
        }

        public override int ParsedToLine
        {
            get { return Trigger == null ? -1 : Trigger.ParsedToLine; }
        }
    }
}
