/*
 * Models an external function pointer declaration, whose data type comes from the attached
 * Function when there is one and from a local field otherwise. Clone copies the position and path,
 * then clones Id, Type and Function onto the new node. GetElements puts the type ahead of the base
 * elements. Formatting emits "EXTFCTP" followed by the type's KRL text as the prefix.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System.Collections.Generic;
    using Contracts;
    using Interfaces;

    internal class ExtFctP : ExtBase, IDataTypedItemInternal, IKrlExternalFunctionPointer
    {
        private IKrlDataType type;

        /// <summary>
        /// When Function is set it decides the type. A function named REMOTEREAD, matched
        /// case-insensitively, always reports a fresh 256-element char array, so two reads never
        /// return the same instance.
        /// </summary>
        public IKrlDataType Type
        {
            get
            {
                if (this.Function != null)
                {
                    if (System.String.Equals(Function.Name, "REMOTEREAD", System.StringComparison.OrdinalIgnoreCase))
                    {
                        return new ArrayOf(BaseDataType.Char, 256) { Module = this.Module };
                    }
                    return this.Function.Type;
                }
                return this.type;
            }
            internal set
            {
                // The setter writes to both the function and the local field, so the last value
                // survives if Function is later cleared.
                if (this.Function != null)
                {
                    this.Function.Type = value;
                }
                this.type = value;
            }
        }

        public void SetType(IKrlDataType dataType)
        {
            this.Type = dataType;
        }

        public override object Clone()
        {
            var clone = new ExtFctP
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                Path = { Value = this.Path.Value }
            };

            clone.Id = this.CloneProperty(clone, x => x.Id);
            // At this point clone.Function is still null, so the setter stores the cloned type
            // only in the clone's local field and leaves the cloned function untouched.
            clone.Type = this.CloneProperty(clone, x => x.Type);
            clone.Function = this.CloneProperty(clone, x => x.Function);

            return clone;
        }

        public override void AcceptVisitor(IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new System.ArgumentNullException(nameof(visitor));
            }
            visitor.VisitExternalFunctionPointer(this);
        }

        public override IEnumerable<IKrlNode> GetElements()
        {
            // The type goes first so traversal visits it before the identifier and path elements
            // from the base.
            if (this.Type != null)
            {
                yield return this.Type;
            }
            foreach (IKrlNode node in base.GetElements())
            {
                yield return node;
            }
        }

        protected override string GetPrefix(IFormatterContext context)
        {
            // Type must be non-null here, because ToKrl is called on it directly.
            return "EXTFCTP " + this.Type.ToKrl(context);
        }

        protected override bool IsExtPointer()
        {
            return true;
        }
    }
	
}
