/*
 * A parameter definition whose Type is a plain stored field; cloning copies the direction flag and
 * position values and clones Id, Modifier and the type for the new instance.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class ExternalParameterDefinition : ParameterDefinition
    {
        private IKrlDataType type;

        public override IKrlDataType Type
        {
            get { return type; }
            set { type = value; }
        }

        public override object Clone()
        {
            var result = new ExternalParameterDefinition { Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn, In = In };
            result.Id = this.CloneProperty(result, x => x.Id);
            result.Modifier = this.CloneProperty(result, x => x.Modifier);
            result.type = this.CloneProperty(result, x => x.type);

            return result;
        }
    }
}
