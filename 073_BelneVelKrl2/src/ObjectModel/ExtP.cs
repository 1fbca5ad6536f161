/*
 * Models an external program pointer. It has no data type, so its clone carries only position,
 * path, Id and Function, and its prefix is the bare "EXTP" keyword.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using Contracts;

    internal class ExtP : ExtBase, IKrlExternalProgramPointer
    {
        public override object Clone()
        {
            var clone = new ExtP
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Path = { Value = Path.Value }
            };

            clone.Id = this.CloneProperty(clone, x => x.Id);
            // Unlike the function pointer, there is no Type to clone, so only Id and Function are
            // copied onto the new node.
            clone.Function = this.CloneProperty(clone, x => x.Function);

            return clone;
        }

        public override void AcceptVisitor(IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new System.ArgumentNullException(nameof(visitor));
            }
            visitor.VisitExternalProgramPointer(this);
        }


        protected override bool IsExtPointer()
        {
            return true;
        }

        protected override string GetPrefix(IFormatterContext context)
        {
            // No type text follows the keyword, because a program pointer returns no value.
            return "EXTP";
        }
    }
}
