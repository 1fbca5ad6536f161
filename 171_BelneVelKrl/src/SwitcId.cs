/*
 * Represents the labels of a SWITCH CASE. The abstract SwitchId has one variant that wraps a
 * constant and another that wraps an identifier. Each variant writes its label by passing ToKrl on
 * to the wrapped object.
 */
namespace BelneVel.Krl
{
    using System;
    using Serialization;

    public abstract class SwitchId : KrlElement
    {
    }

    public class ConstantValueSwitchId : SwitchId
    {
        public Constant Constant { get; set; }

        public ConstantValueSwitchId(Constant constant)
        {
            this.Constant = constant;
        }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return Constant.ToKrl(version, indentationCounter);
        }
    }

    public class ConstantIdSwitchId : SwitchId
    {
        public  ConstantIdSwitchId(Id id)
        {
            Id = id;
        }

        /// <summary>
        /// Returns a new IdReference on every call. It copies the wrapped Id's name, module, parse
        /// line and parse column.
        /// </summary>
        public IdReference GetIdReference()
        {
            return new IdReference
            {
                Name = Id.Name,
                Module = Id.Module,
                ParsedFromLine = Id.ParsedFromLine,
                ParsedFromColumn = Id.ParsedFromColumn
            };
        }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return Id.ToKrl(version, indentationCounter);
        }

        public Id Id { get; set; }
    }
}
