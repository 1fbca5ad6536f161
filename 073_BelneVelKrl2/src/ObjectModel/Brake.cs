/*
 * Holds a BRAKE statement whose only own state is the force option. It prints back as KRL with an
 * F or FF suffix and any trailing comment, and visitors reach it through VisitBrake.
 */
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using System;
using System.Text;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     BRAKE [F|FF]
    /// </summary>
    internal class Brake : Statement, IKrlBrake
    {
        #region Fields

        private bool force;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Setting true sets Flags to F and setting false resets Flags to its default, so writing
        /// Force replaces an FF value. The getter returns the stored field, which assigning Flags
        /// directly leaves unchanged.
        /// </summary>
        public bool Force
        {
            get { return this.force; }
            set
            {
                this.force = value;
                this.Flags = (value) ? ForceFlags.F : default(ForceFlags);
            }
        }

        #endregion Properties

        public override void AcceptVisitor([ NotNull]  IStatementVisitor visitor)
        {
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));
            visitor.VisitBrake(this);
        }

        /// <summary>
        /// Flags and the force field are copied, so Force reads the same as on the original.
        /// </summary>
        public override object Clone()
        {
            return new Brake
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                Flags = this.Flags,
                force = this.force
            };
        }

        /// <summary>
        /// Only Flags decides what ToKrl prints. FF can be set only through this internal setter,
        /// not through Force.
        /// </summary>
        public ForceFlags Flags { get; internal set; }

        public override string ToKrl(IFormatterContext context)
        {
            var krl = new StringBuilder();
            krl.Append(context.GetIndentation());
            // nameof gives "Brake", which is upper-cased to the keyword BRAKE.
            krl.Append(nameof(Brake).ToUpper());
            if (this.Flags == ForceFlags.F)
            {
                krl.Append(" F");
            }
            if (this.Flags == ForceFlags.FF)
            {
                krl.Append(" FF");
            }
            this.AppendCommentIfExisting(krl);
            return krl.ToString();
        }
    }
}
