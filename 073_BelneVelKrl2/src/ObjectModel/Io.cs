/*
 * Models an IO reference such as $IN[1] or $ANOUT[3] as three flags plus an index held in a
 * ConstantInteger child element. ToKrl rebuilds the text from the flags and index, the explicit
 * IKrlIo members expose the same state read-only, and Clone copies the flags and deep-copies the
 * index element.
 */
using System;
using System.Globalization;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     Represents an IO declaration.
    /// </summary>
    /// <remarks>
    ///     Examples:
    ///     $IN[1]
    ///     $ANOUT[3]
    /// </remarks>
    internal class Io : KrlElement, IKrlIo
    {
        /// <inheritdoc />
        public override object Clone()
        {
            var clone = new Io
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                In = In,
                Analog = Analog,
                C = C,
            };

            // The index element is cloned rather than shared, and CloneProperty reparents the copy
            // to the new Io.
            clone.Indexer = CloneProperty(clone, x => x.Indexer);

            return clone;
        }

        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            var krl = new StringBuilder();

            krl.Append("$");

            if (Analog)
            {
                krl.Append("AN");
            }

            // Parts are appended in a fixed order: prefix, optional AN, direction, optional _C,
            // then the bracketed index. For example, Analog=true, In=false, C=false, Index=3 gives
            // $ANOUT[3], and In=true, C=true, Index=5 gives $IN_C[5].
            krl.Append(In ? "IN" : "OUT");

            if (C)
            {
                krl.Append("_C");
            }

            krl.Append("[");
            // Invariant culture keeps the number's text independent of the current culture.
            krl.Append(Index.ToString(CultureInfo.InvariantCulture));
            krl.Append("]");

            return krl.ToString();
        }

        #region Implementation of IKrlIo

        /// <inheritdoc />
        bool IKrlIo.IsAnalog => Analog;

        /// <inheritdoc />
        bool IKrlIo.IsInput => In;

        /// <inheritdoc />
        bool IKrlIo.IsMainRunRelated => C;

        /// <inheritdoc />
        bool IKrlIo.IsOutput => !In;

        /// <inheritdoc />
        int IKrlIo.Number => Index;

        /// <summary>
        ///     Gets the number.
        /// </summary>
        public IKrlConstantInteger NumberElement => Indexer;

        #endregion

        internal bool Analog { get; set; }

        internal bool C { get; set; }

        internal bool In { get; set; }

        internal int Index
        {
            // Reading requires Indexer to be set, either through the setter below or through
            // SetIndexer.
            get => Indexer.Value;
            set
            {
                // Assigning an index to a fresh Io creates the ConstantInteger on demand.
                if (Indexer == null)
                {
                    Indexer = new ConstantInteger();
                }

                Indexer.Value = value;
            }
        }

        internal ConstantInteger Indexer { get; set; }

        internal void SetIndexer(ConstantInteger constant)
        {
            Indexer = constant;
        }
    }
}
