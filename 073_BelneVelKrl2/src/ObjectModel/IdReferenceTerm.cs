/*
 * Wraps an identifier reference as a term. For an access path the type is that of the last path
 * element; otherwise it is that of the reference itself.
 */
using System;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    public class IdReferenceTerm : KrlElement, IKrlTerm
    {
        #region IKrlNode Members

        /// <summary>
        /// Copies the source position and clones the wrapped reference.
        /// </summary>
        public override object Clone()
        {
            return new IdReferenceTerm
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                IdReference = (IdReference)IdReference.Clone()
            };
        }

        public override string ToKrl(Version version, IndentationManager indentationManager)
        {
            return IdReference.ToKrl(version, indentationManager);
        }

        #endregion IKrlNode Members

        #region IKrlTerm Members

        public KrlElement GetValue()
        {
            return IdReference;
        }

        public DataType GetDataType()
        {
            // For a path such as a.b.c the type is taken from the last part. An empty path, or a
            // null last part, falls through to the reference's own type.
            if (IdReference.HasPath())
            {
                var lastPart = IdReference.Path.LastOrDefault();
                if (lastPart != null)
                {
                    return lastPart.GetDataType();
                }
            }

            return IdReference.GetDataType();
        }

        /// <summary>
        /// The expected type has no effect on the result.
        /// </summary>
        public DataType GetDataType(DataType expectedType)
        {
            return GetDataType();
        }

        #endregion IKrlTerm Members

        #region public Properties

        public IdReference IdReference { get; internal set; }

        #endregion public Properties
    }
}
