/*
 * Checks array indices and string lengths in KRL modules and reports what it finds as analyser
 * results. For source and sub files it walks each function's symbol table. A reference inside an
 * aggregate leads to the outermost aggregate, which is checked once per function for string
 * constants too long for their char-array struc members. Any other reference to an array
 * declaration has its indices compared with the declared dimensions. For data files it gathers the
 * array initializations of each declaration list entry and checks that their indices are constant
 * integers, match the declared count and stay within bounds. A left-out index passes only in the
 * last dimension of a char or struc array, where the assigned string length is checked instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    /// <summary>
    /// Severities come from DefaultResultTypes. Every report goes through AddResult, which also
    /// honours suppress comments on the reported node.
    /// </summary>
    public class ArrayIndexAnalyzer : BackgroundAnalyser
    {
        #region MessageIds

        internal const string ArrayValueNotValid = nameof(ArrayValueNotValid);
        internal const string IndexBiggerThanArrayLength = nameof(IndexBiggerThanArrayLength);
        internal const string IndexIsNull = nameof(IndexIsNull);
        internal const string IndexIsZero = nameof(IndexIsZero);
        internal const string NoAdditionInDatFile = nameof(NoAdditionInDatFile);
        internal const string IndexerExpected = nameof(IndexerExpected);
        internal const string OnlyCharArrayAllowedInRange = nameof(OnlyCharArrayAllowedInRange);
        /// <summary>
        /// Unlike the other ids, this value differs from its field name, so results and
        /// suppressions for it use the string SymbolTooLong.
        /// </summary>
        internal const string IndexOutOfRange = "SymbolTooLong";
        internal const string UnequalIndices = nameof(UnequalIndices);

        #endregion MessageIds

        public ArrayIndexAnalyzer()
        {
            // Only IndexIsZero defaults to a warning; every other message id defaults to an error.
            DefaultResultTypes = new Dictionary<string, AnalyserResultType>
            {
                {
                    IndexOutOfRange, AnalyserResultType.Error
                },
                {
                    IndexBiggerThanArrayLength, AnalyserResultType.Error
                },
                {
                    IndexIsZero, AnalyserResultType.Warning
                },
                {
                    IndexIsNull, AnalyserResultType.Error
                },
                {
                    ArrayValueNotValid, AnalyserResultType.Error
                },
                {
                    NoAdditionInDatFile, AnalyserResultType.Error
                },
                {
                    OnlyCharArrayAllowedInRange, AnalyserResultType.Error
                },
                {
                    IndexerExpected, AnalyserResultType.Error
                },
                {
                    UnequalIndices, AnalyserResultType.Error
                }
            };
        }

        #region Overrides of AnalyserBase

        /// <summary>
        /// Getter-only, so the table is fixed once the constructor has assigned it.
        /// </summary>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }

        public override void Analyse(IKrlModule module, string filePath)
        {
            // The two file tests are independent: source and sub files are checked per function,
            // dat files through their declaration list.
            if (filePath.IsSrcOrSubFile())
            {
                foreach (Function function in module.SourceFile.GetFunctions())
                {
                    AnalyseFunction(function);
                }
            }

            if (filePath.IsDatFile())
            {
                // The explicit cast requires the module's declaration list to be a DeclarationList
                // instance.
                AnalyzeDeclarationList((DeclarationList)module.DeclarationList);
            }
        }

        public override FileType GetAnalyserType()
        {
            return FileType.All;
        }

        /// <summary>
        /// The copy is built by the constructor, so it starts from the default severity table
        /// rather than this instance's.
        /// </summary>
        public override object Clone()
        {
            return new ArrayIndexAnalyzer();
        }

        #endregion Overrides of AnalyserBase

        /// <summary>
        /// Returns null when the identifier lies in no aggregate. For an Id in an inner aggregate
        /// nested in an outer one, the loop stores the inner, then the outer, and stops when the
        /// outer has no aggregate parent.
        /// </summary>
        private static Aggregate GetOutermostAggregate(Id identifier)
        {
            Aggregate aggregate = identifier.GetParentNode<Aggregate>();
            Aggregate result;
            do
            {
                result = aggregate;
                aggregate = aggregate?.GetParentNode<Aggregate>();
            }
            while (aggregate != null);

            return result;
        }

        /// <summary>
        /// Prefers the declaration enclosing the symbol's first declaring Id, falling back to what
        /// the reference resolves to, and succeeds only when that declaration's Id has at least one
        /// index.
        /// </summary>
        private static bool TryGetArrayDeclaration(Id declaration, Id reference, out IVariableDeclaration arrayCandidate)
        {
            arrayCandidate = declaration?.GetParentNode<IVariableDeclaration>()
                             ?? reference.GetDeclaration() as IVariableDeclaration;

            return arrayCandidate != null && arrayCandidate.Id.Indices.Any();
        }

        /// <summary>
        /// Returns early when the node's comment suppresses this id. Otherwise the node's KRL text
        /// fills {0} in the message, the span runs from the node's column to its end column, and
        /// the line, id and node go into Userdata.
        /// </summary>
        private void AddResult(string filePath, IKrlNode node, string message, string id)
        {
            if (IsSuppressed(GetComment(node), id))
            {
                return;
            }

            var analyzerResults = new AnalyserResult(this, id)
            {
                Line = node.Line,
                Column = node.Column,
                Message = string.Format(message, node.ToKrl()),
                Length = node.EndColumn - node.Column,
                Path = filePath
            };

            analyzerResults.Userdata.Add("SuppressCommentLine", node.Line);
            analyzerResults.Userdata.Add("messageId", id);
            analyzerResults.Userdata["Root"] = node;
            AddResult(analyzerResults);
        }

        private void AnalyseFunction(Function function)
        {
            // Shared across all symbol entries of the function, so an aggregate reached through
            // several symbols is analysed only once.
            var analyzedAggregates = new HashSet<Aggregate>();
            foreach (SymbolTableEntry entry in function.SymbolTable)
            {
                AnalyzeSymbolTableEntry(entry, analyzedAggregates);
            }
        }

        /// <summary>
        /// Aggregates without a resolvable struc declaration are skipped, along with any aggregates
        /// nested inside them.
        /// </summary>
        private void AnalyzeAggregate(IKrlAggregate aggregate, string filePath)
        {
            IKrlStrucDeclaration declaration = aggregate.GetStrucDeclaration();
            if (declaration == null)
            {
                return;
            }

            AnalyzeComponent(aggregate, filePath, declaration);
        }

        private void AnalyzeArrayIndices(IVariableDeclaration variableDeclaration,
            IEnumerable<IKrlArrayInitialization> initializations)
        {
            foreach (IKrlArrayInitialization arrayInitialization in initializations)
            {
                // A non-constant index stops checking of every remaining initialization of this
                // entry, while an index-count mismatch below skips only the current one.
                if (!CheckForConstantIntegerAndAddResult(arrayInitialization))
                {
                    return;
                }

                // Example: a two-dimensional declaration with a one-index initialization reports
                // UnequalIndices. With that id suppressed, the mismatch falls through to
                // AnalyzeIndex.
                if (variableDeclaration.Id.Indices.Count != arrayInitialization.Indices.Count &&
                    !IsSuppressed(UnequalIndices))
                {
                    AddResult(arrayInitialization.GetPath(), arrayInitialization.IdentifierReference,
                        AnalyserResources.UnequalIndices, UnequalIndices);
                    continue;
                }

                AnalyzeIndex(variableDeclaration, arrayInitialization);
            }
        }
        
        private void AnalyzeArrayInitialization(IKrlArrayInitialization arrayInitialization, int allowedLength)
        {
            // Only string constants are measured.
            if (!(arrayInitialization.Constant is IKrlConstantString))
            {
                return;
            }

            int length = arrayInitialization.Constant.GetValue().ToString().Length;
            // An allowed length of 0 skips the check. Example: declared size 5 and a
            // seven-character string gives 7 > 5, which reports ArrayValueNotValid.
            if (allowedLength != 0 && length > allowedLength && !IsSuppressed(ArrayValueNotValid))
            {
                AddResult(arrayInitialization.IdentifierReference.GetPath(), arrayInitialization.Constant,
                    AnalyserResources.ArrayValueNotValid, ArrayValueNotValid);
            }
        }

        private void AnalyzeComponent(IKrlAggregate aggregate, string filePath, IKrlStrucDeclaration declaration)
        {
            foreach (AggregateComponent component in aggregate.Components)
            {
                // Nested constant aggregates are checked recursively against their own struc
                // declaration before this component's string length is checked.
                if (component.Constant is ConstantAggregate constantAggregate)
                {
                    AnalyzeAggregate(constantAggregate.Value, filePath);
                }

                CheckLengthOfArrayIndex(filePath, declaration, component);
            }
        }

        private void AnalyzeDeclarationList(DeclarationList declarationList)
        {
            foreach (SymbolTableEntry entry in declarationList.SymbolTable)
            {
                // Entries without any declaration produce null here and are skipped.
                Id firstDeclaration = entry.Declarations.FirstOrDefault()?.As<Id>();
                if (firstDeclaration != null)
                {
                    IVariableDeclaration declaration = firstDeclaration.GetDeclaration() as IVariableDeclaration
                                                       ?? firstDeclaration.GetParentNode<IVariableDeclaration>();

                    // Entries without a variable declaration are skipped; the remaining entries are still checked.
                    if (declaration == null)
                    {
                        continue;
                    }

                    // Only references that sit inside an array initialization are checked.
                    List<IKrlArrayInitialization> initializations = entry.References
                        .Select(reference => reference.GetParentNode<IKrlArrayInitialization>())
                        .Where(
                            arrayInitialization => arrayInitialization != null)
                        .ToList();

                    AnalyzeArrayIndices(declaration, initializations);
                }
            }
        }

        private void AnalyzeIdReference(int allowedLength, IdReference idReference)
        {
            // Only references within an assignment whose right side is a constant string are
            // measured, with the same rule that 0 disables the check.
            Assignment assignment = idReference.GetParentNode<Assignment>();
            if (assignment == null)
            {
                return;
            }

            if (!assignment.Expression.TryGetConstantString(out string value))
            {
                return;
            }

            int length = value.Length;
            if (allowedLength != 0 && length > allowedLength && !IsSuppressed(ArrayValueNotValid))
            {
                AddResult(idReference.GetPath(), assignment.Expression, AnalyserResources.ArrayValueNotValid,
                    ArrayValueNotValid);
            }
        }

        private void AnalyzeIdUsage(IVariableDeclaration variableDeclaration, Id identifier)
        {
            IdReference idReference = identifier.GetParentNode<IdReference>();
            if (idReference == null)
            {
                return;
            }

            // A reference to an array without any index reports IndexerExpected and is not checked
            // further.
            if (idReference.Indices.Count == 0 && !IsSuppressed(IndexerExpected))
            {
                AddResult(idReference.GetPath(), idReference, AnalyserResources.IndexerExpected, IndexerExpected);
                return;
            }

            // If no declared Id carries this name, the index count of the declaration's main Id is
            // compared. Otherwise the matching Id's count is used.
            Id declarationIdWithName = GetDeclarationId(variableDeclaration, identifier.Name);
            if (declarationIdWithName == null)
            {
                if (variableDeclaration.Id.Indices.Count != idReference.Indices.Count &&
                    !IsSuppressed(UnequalIndices))
                {
                    AddResult(idReference.GetPath(), idReference, AnalyserResources.UnequalIndices, UnequalIndices);
                    return;
                }

                AnalyzeIndex(variableDeclaration, idReference);
                return;
            }

            // Returns without checking when the reference's own name differs, ignoring case, from
            // the matched declaration Id.
            if (!string.Equals(idReference.Name, declarationIdWithName.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            // This mismatch is reported on the declaration Id rather than on the reference.
            if (idReference.Indices.Count > 0 && idReference.Indices.Count != declarationIdWithName.Indices.Count &&
                !IsSuppressed(UnequalIndices))
            {
                AddResult(declarationIdWithName.GetPath(), declarationIdWithName, AnalyserResources.UnequalIndices,
                    UnequalIndices);
                return;
            }

            AnalyzeIndex(variableDeclaration, idReference);
        }

        private void AnalyzeIndex(IVariableDeclaration variableDeclaration, IKrlArrayInitialization arrayInitialization)
        {
            // Used indices are taken only when the initialization has exactly as many indices as
            // declared; otherwise every dimension goes to the range check. Example: declared [10]
            // with an initialization index of 3 compares 3 against 10.
            for (int i = 0; i < variableDeclaration.Id.Indices.Count; i++)
            {
                int index = variableDeclaration.Id.Indices[i];

                IKrlAddition usedIndex = null;
                if (arrayInitialization.IdentifierReference.Indices.Count == variableDeclaration.Id.Indices.Count)
                {
                    usedIndex = arrayInitialization.IdentifierReference.Indices.ElementAt(i);
                }

                if (usedIndex == null)
                {
                    CheckArrayWithRange(variableDeclaration, arrayInitialization, i, index);
                }
                else
                {
                    CheckSingleArrayIndices(arrayInitialization, usedIndex, index);
                }
            }
        }

        private void AnalyzeIndex(IVariableDeclaration variableDeclaration, IdReference idReference)
        {
            // Every declared Id with the reference's name, ignoring case, is checked, so duplicate
            // names are checked once each.
            foreach (Id id in variableDeclaration.GetIds())
            {
                if (string.Equals(id.Name, idReference.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    for (int i = 0; i < id.Indices.Count; i++)
                    {
                        int index = id.Indices[i];
                        // A dimension missing from the reference is treated as a left-out index.
                        IKrlAddition usedIndex = i < idReference.Indices.Count ? idReference.Indices[i] : null;

                        if (usedIndex == null)
                        {
                            CheckArrayWithRange(id, idReference, i);
                        }
                        else
                        {
                            CheckSingleArrayIndices(idReference, usedIndex, index);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the declaration is an array of struc elements and the reference has as
        /// many indices as the declaration. The string length is then checked and the caller skips
        /// OnlyCharArrayAllowedInRange.
        /// </summary>
        private bool AnalyzeStrucArray(IKrlNode idReference, IKrlDeclaration krlDeclaration, int index)
        {
            if (krlDeclaration is IVariableDeclaration idDeclaration)
            {
                if (idDeclaration.Type is ArrayOf typeArray && typeArray.ElementType.IsStruc())
                {
                    if (idReference is IdReference identifier &&
                        idDeclaration.Identifier.Indices.Count == identifier.Indices.Count)
                    {
                        CheckValueLength(identifier, index);
                        return true;
                    }
                }
            }

            return false;
        }

        private void AnalyzeSymbolTableEntry(SymbolTableEntry entry, ISet<Aggregate> analyzedAggregates)
        {
            // Each aggregate is marked only after it has been analysed.
            foreach (Id id in entry.References)
            {
                Aggregate outermostAggregate = GetOutermostAggregate(id);
                if (outermostAggregate != null)
                {
                    if (!analyzedAggregates.Contains(outermostAggregate))
                    {
                        AnalyzeAggregate(outermostAggregate, outermostAggregate.GetPath());
                        analyzedAggregates.Add(outermostAggregate);
                    }
                }
                else
                {
                    // Other references are checked as array usages only when
                    // TryGetArrayDeclaration finds an array declaration.
                    if (TryGetArrayDeclaration(entry.Declarations.FirstOrDefault()?.As<Id>(),
                        id,
                        out IVariableDeclaration arrayDeclaration))
                    {
                        AnalyzeIdUsage(arrayDeclaration, id);
                    }
                }
            }
        }

        private void CheckArrayWithRange(IKrlIdentifier id, IKrlNode idReference, int counter)
        {
            int index = id.Indices[counter];
            // Only the last dimension may be left out. For a declaration [5,10], leaving out index
            // 0 reports IndexIsNull, while leaving out index 1 reaches the length checks with 10.
            if (id.Indices.Count - 1 != counter && !IsSuppressed(IndexIsNull))
            {
                AddResult(idReference.GetPath(), idReference, AnalyserResources.IndexIsNull, IndexIsNull);
                return;
            }

            // Tried in order: char array, then struc array, then a report that a range applies
            // only to char arrays.
            IKrlDeclaration krlDeclaration = id.GetDeclaration();
            if (krlDeclaration is IVariableDeclaration variableDeclaration && variableDeclaration.Type.IsCharArray())
            {
                CheckValueLength(idReference, index);
                return;
            }

            if (AnalyzeStrucArray(idReference, krlDeclaration, index))
            {
                return;
            }

            if (!IsSuppressed(OnlyCharArrayAllowedInRange))
            {
                // Outside an assignment the result is placed on the reference itself.
                AddResult(idReference.GetPath(),
                    (IKrlNode)idReference.GetParentNode<Assignment>()?.Expression ?? idReference,
                    AnalyserResources.OnlyCharArrayAllowedInRange, OnlyCharArrayAllowedInRange);
            }
        }

        private void CheckArrayWithRange(IVariableDeclaration variableDeclaration,
            IKrlArrayInitialization arrayInitialization, int counter, int index)
        {
            // Same rule as the reference overload, but a left-out earlier dimension reports
            // UnequalIndices and there is no struc case.
            if (variableDeclaration.Id.Indices.Count - 1 != counter && !IsSuppressed(UnequalIndices))
            {
                AddResult(arrayInitialization.GetPath(), arrayInitialization.IdentifierReference,
                    AnalyserResources.UnequalIndices, UnequalIndices);
                return;
            }

            if (variableDeclaration.Type.IsCharArray())
            {
                CheckValueLength(arrayInitialization, index);
            }
            else if (!IsSuppressed(OnlyCharArrayAllowedInRange))
            {
                AddResult(arrayInitialization.GetPath(), arrayInitialization.Constant,
                    AnalyserResources.OnlyCharArrayAllowedInRange, OnlyCharArrayAllowedInRange);
            }
        }

        private bool CheckForConstantIntegerAndAddResult(IKrlArrayInitialization arrayInitialization)
        {
            // Null indices are skipped. The first index that is not a constant integer returns
            // false and reports NoAdditionInDatFile unless that id is suppressed.
            foreach (IKrlAddition index in arrayInitialization.IdentifierReference.Indices)
            {
                if (index != null)
                {
                    if (!index.TryGetConstantInteger(out int result) && !IsSuppressed(NoAdditionInDatFile))
                    {
                        AddResult(arrayInitialization.GetPath(), index, AnalyserResources.NoAdditionInDatFile,
                            NoAdditionInDatFile);

                        return false;
                    }

                    // Suppressing the id only silences the report; the index still stops checking.
                    if (!index.TryGetConstantInteger(out result))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private void CheckLengthOfArrayIndex(string filePath, IKrlStrucDeclaration declaration,
            AggregateComponent component)
        {
            if (!(component.Constant is ConstantString constant))
            {
                return;
            }

            if (!declaration.TryGetMember(component.Name, out IKrlStrucMember member))
            {
                return;
            }

            // Only struc members typed as arrays of char are measured.
            if (!(member.Type is ArrayOf array) || !Equals(array.ElementType, BaseDataType.Char))
            {
                return;
            }

            // A member without a size counts as 0, so any non-empty string is reported. Example: a
            // member of size 8 given a ten-character string gives 10 > 8.
            if (constant.Value.Length > array.Size.GetValueOrDefault() && !IsSuppressed(IndexOutOfRange))
            {
                AddResult(filePath, constant, AnalyserResources.ArrayValueNotValid, IndexOutOfRange);
            }
        }

        private void CheckSingleArrayIndices(IKrlArrayInitialization arrayInitialization, IKrlAddition usedIndex,
            int index)
        {
            // Non-constant indices are skipped.
            if (!usedIndex.TryGetConstantInteger(out int result))
            {
                return;
            }

            // Used indices of 0 or below report IndexIsZero. Example: declared size 5 accepts 5,
            // and 6 reports IndexBiggerThanArrayLength.
            if (result <= 0 && !IsSuppressed(IndexIsZero))
            {
                AddResult(arrayInitialization.GetPath(), usedIndex, AnalyserResources.KrlStartsWithOne, IndexIsZero);
            }

            if (index < result && !IsSuppressed(IndexBiggerThanArrayLength))
            {
                AddResult(arrayInitialization.GetPath(), usedIndex, AnalyserResources.IndexBiggerThanArrayLength,
                    IndexBiggerThanArrayLength);
            }
        }

        private void CheckSingleArrayIndices(IdReference idReference, IKrlAddition usedIndex, int index)
        {
            // Only declared sizes above 0 are checked. These reports do not consult
            // IsSuppressed(id), only the per-node comment check in AddResult.
            if (index > 0)
            {
                if (!usedIndex.TryGetConstantInteger(out int result))
                {
                    return;
                }

                if (result <= 0)
                {
                    AddResult(idReference.GetPath(), usedIndex, AnalyserResources.KrlStartsWithOne, IndexIsZero);
                }

                if (index < result)
                {
                    AddResult(idReference.GetPath(), usedIndex, AnalyserResources.IndexBiggerThanArrayLength,
                        IndexBiggerThanArrayLength);
                }
            }
        }

        private void CheckValueLength(object arrayInitialization, int allowedLength)
        {
            // Chooses the check by runtime type. Any node that is neither an array initialization
            // nor an IdReference throws InvalidInitalisationException.
            switch (arrayInitialization)
            {
                case IKrlArrayInitialization variableArray:
                    AnalyzeArrayInitialization(variableArray, allowedLength);
                    break;
                case IdReference identifier:
                    AnalyzeIdReference(allowedLength, identifier);
                    break;
                default:
                    throw new InvalidInitalisationException();
            }
        }

        /// <summary>
        /// Returns the first declared Id matching the name without regard to case, or null when
        /// none matches.
        /// </summary>
        private Id GetDeclarationId(IVariableDeclaration declaration, string referenceName)
        {
            return declaration.GetIds()
                .FirstOrDefault(id =>
                    string.Equals(id.Name, referenceName, StringComparison.InvariantCultureIgnoreCase))?.As<Id>();
        }
    }

    /// <summary>
    /// Thrown by CheckValueLength for a node it cannot measure.
    /// </summary>
    internal class InvalidInitalisationException : Exception
    {
        public InvalidInitalisationException()
        {
        }
    }
}
