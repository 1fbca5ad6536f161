/*
 * Flags array elements in a data file that are initialized more than once. Array initializations
 * are grouped by array name without regard to case, each one is reduced to an ArrayIndex value of
 * its constant indices, and a HashSet per group detects repeats. Every repeat after the first
 * occurrence is reported as a DuplicateAssignment result at its identifier reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Analysers
{
    /// <summary>
    /// Performs analysis if arrays are overwritten.
    /// </summary>
    public class ArrayInitializationAnalyzer : BackgroundFileAnalyser
    {
        internal static string DuplicateAssignment => nameof(DuplicateAssignment);

        /// <summary>
        /// Value key for one initialization, holding up to three index positions; positions that
        /// are never set stay null. HashSet lookups rely on the struct's default field-by-field
        /// equality, so two initializations collide only when all three slots match.
        /// </summary>
        private struct ArrayIndex
        {
            private int? Index0 { get; set; }

            private int? Index1 { get; set; }

            private int? Index2 { get; set; }

            public static ArrayIndex FromInitialization(IKrlArrayInitialization arrayInitialization)
            {
                // Yields -1 for an empty index slot; otherwise it reads the first operand of that
                // index as a constant integer.
                int GetIndexValueOnPosition(IKrlIdentifierReference reference, int index)
                {
                    if (reference.Indices.ElementAt(index) == null)
                    {
                        return -1;
                    }

                    reference.Indices.ElementAt(index).Operands[0].TryGetConstantInteger(out var indexOfFirstDim);
                    return indexOfFirstDim;
                }

                var index = default(ArrayIndex);
                // Only positions 0 to 2 are stored by SetIndexAtPosition, so for an element with
                // four or more indices the extra ones are dropped from the key.
                for (var i = 0; i < arrayInitialization.IdentifierReference.Indices.Count; i++)
                {
                    index.SetIndexAtPosition(i, GetIndexValueOnPosition(arrayInitialization.IdentifierReference, i));
                }

                return index;
            }

            /// <summary>
            /// Positions other than 0, 1 and 2 fall through the switch without storing anything.
            /// </summary>
            private void SetIndexAtPosition(int position, int value)
            {
                switch (position)
                {
                    case 0:
                        this.Index0 = value;
                        break;
                    case 1:
                        this.Index1 = value;
                        break;
                    case 2:
                        this.Index2 = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayInitializationAnalyzer"/> class.
        /// </summary>
        public ArrayInitializationAnalyzer()
        {
            this.DefaultResultTypes = new Dictionary<string, AnalyserResultType>
                                      {
                                          { DuplicateAssignment, AnalyserResultType.Error }
                                      };
        }

        /// <summary>
        /// Gets the default IDs and their 
        /// <see cref="AnalyserResultType"/> used by analyser if not overridden by settings.
        /// </summary>
        /// <returns>
        /// A collection of the default result types.
        /// </returns>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }

        protected override void AnalyseDatFile(IDatFile datFile)
        {
            // When the result id is suppressed, the whole data file is skipped.
            if (this.IsSuppressed(DuplicateAssignment))
            {
                return;
            }

            // Upper-invariant names put FOO[1] and foo[1] in the same group, so they yield the
            // equal key (1, null, null) and the second one is reported.
            foreach (var group in datFile.DeclarationList.OfType<IKrlArrayInitialization>().GroupBy(ai => ai.ArrayName.ToUpperInvariant()))
            {
                this.AnalyzeArrayInitializations(group);
            }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            return new ArrayInitializationAnalyzer();
        }

        /// <summary>
        /// Gets the type of the analyzer.
        /// </summary>
        /// <returns>Type of the analyzer.</returns>
        public override FileType GetAnalyserType()
        {
            return FileType.Dat;
        }

        /// <summary>
        /// Length spans from Column to EndColumn of the reference, and the message embeds its KRL
        /// text.
        /// </summary>
        private void AddResult(IKrlIdentifierReference idReference)
        {
            var result = new AnalyserResult(this, DuplicateAssignment)
                         {
                             Line = idReference.Line,
                             Column = idReference.Column,
                             Length = idReference.EndColumn - idReference.Column,
                             Message = string.Format(AnalyserResources.DoubleAssignment, idReference.ToKrl()),
                             Path = idReference.GetPath(),
                             Node = idReference
                         };
            this.AddResult(result);
        }

        private void AnalyzeArrayInitializations(IEnumerable<IKrlArrayInitialization> arrayInitialization)
        {
            // Each group gets a fresh set, so the same index used in two different arrays is not a
            // duplicate.
            var hashSet = new HashSet<ArrayIndex>();

            foreach (var initialization in arrayInitialization)
            {
                try
                {
                    var index = ArrayIndex.FromInitialization(initialization);
                    // Only later occurrences are reported; the first occurrence stays in the set
                    // and is never flagged.
                    if (hashSet.Contains(index))
                    {
                        this.AddResult(initialization.IdentifierReference);
                    }
                    else
                    {
                        hashSet.Add(index);
                    }
                }
                catch (Exception)
                {
                    // Any exception ends checking of the current array group only; AnalyseDatFile
                    // still goes on to the next group.
                    return;
                }
            }
        }
    }
}
